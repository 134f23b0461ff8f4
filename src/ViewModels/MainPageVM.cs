using System.ComponentModel;
using ALTELIN.DataBase;
using Xamarin.Forms;

namespace ALTELIN.ViewModels
{
	/// <summary>
	/// Home page: the number of unread messages and the reload from the server.
	/// </summary>
	public class MainPageVM : INotifyPropertyChanged
	{
		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged(string nomPropriete)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(nomPropriete));
			}
		}
		#endregion

		private bool _isBusy;
		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				if (_isBusy == value)
					return;
				_isBusy = value;
				NotifyPropertyChanged("IsBusy");
			}
		}

		private int _nbNews;
		/// <summary>
		/// Messages not read yet, shown on the News tile's badge.
		/// </summary>
		public int NbNews
		{
			get { return _nbNews; }
			set
			{
				_nbNews = value;
				NotifyPropertyChanged("NbNews");
			}
		}

		public async void GetNbNews()
		{
			NbNews = await UCC.INSTANCE.GetNbNewMessages();
		}

		private Command _refreshData;
		/// <summary>
		/// Fetches the news and reloads the programme, the exhibitors and the satellites from the server.
		/// </summary>
		public Command RefreshData
		{
			get
			{
				return _refreshData ?? (_refreshData = new Command(ExecuteRefreshData, () => !IsBusy));
			}
		}

		async void ExecuteRefreshData()
		{
			if (IsBusy)
				return;

			IsBusy = true;
			RefreshData.ChangeCanExecute();
			try
			{
				await UCC.INSTANCE.GetNewsFromRemoteDB();
				await UCC.INSTANCE.LoadProgramFromRemoteDB();
				await UCC.INSTANCE.LoadExhibitorsFromRemoteDB();
				await UCC.INSTANCE.LoadSatelliteFromRemoteDB();
			}
			catch (DataLoadFromRemoteServerException ex)
			{
				Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert("Alert", ex.Message, "ok"));
			}
			finally
			{
				IsBusy = false;
				RefreshData.ChangeCanExecute();
			}
			GetNbNews();
		}
	}
}
