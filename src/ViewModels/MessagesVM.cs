using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ALTELIN.DataBase;
using ALTELIN.Models;


using Xamarin.Forms;

namespace ALTELIN.ViewModels
{
	public class MessagesVM : INotifyPropertyChanged
	{
		public ObservableCollection<MessageVM> Obsv { get; set; }

		/// <summary>
		/// Initalisation du VM
		/// </summary>
		public MessagesVM ()
		{
			// The collection exists before loading starts. The constructor returns before the
			// local read completes, so the list fills in afterwards.
			Obsv = new ObservableCollection<MessageVM> ();
			PopulateObsv ();
		}

		/// <summary>
		/// Méthode async remplissant l'Observable Collection
		/// </summary>
		async void PopulateObsv()
		{
			List<Message> newsListAll = await UCC.INSTANCE.GetNewsFromLocalDB ();

			// Clearing once the read is back makes each reload replace the list instead of
			// appending to it, even when two reloads overlap.
			Obsv.Clear ();

			// Comparing y to x sorts by DateAdd in descending order, so the newest message comes
			// first.
			newsListAll.Sort ((x, y) => y.DateAdd.CompareTo (x.DateAdd));

			foreach (Message msg in newsListAll) {
				Obsv.Add (new MessageVM (msg));
			}

			UCC.INSTANCE.UpdateNewMsg (newsListAll);
		}

		private bool _isBusy ;
		/// <summary>
		/// Changelent et etat d'utilisation de la boite des messages
		/// </summary>
		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				if (_isBusy == value)
				{
					return;
				}

				_isBusy = value;
				NotifyPropertyChanged("IsBusy");
			}
		}

		private Command _refreshNews;
		/// <summary>
		/// Commande de rafraichissement des messages depuis la base distante
		/// </summary>
		public Command RefreshNews
		{
			get
			{
				// Created once on first access. Its CanExecute follows !IsBusy.
				return _refreshNews ?? (_refreshNews = new Command(() => ExecuteRefreshNews(),
					() => !IsBusy));
			}
		}

		/// <summary>
		/// Méthode de rafraichissement des messages depuis la base distante
		/// </summary>
		async void ExecuteRefreshNews()
		{
			if (IsBusy)
				return;

			IsBusy = true;
			// Bound controls re-query CanExecute here, so refresh stays disabled while busy.
			RefreshNews.ChangeCanExecute();

			List<Message> messages = await UCC.INSTANCE.GetNewsFromRemoteDB ();

			PopulateObsv ();

			IsBusy = false;
			RefreshNews.ChangeCanExecute();
		}

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notification de Property changed
		/// </summary>
		/// <param name="nomPropriete"></param>
		public void NotifyPropertyChanged(string nomPropriete)
		{
			if (PropertyChanged != null) 
			{
                PropertyChanged(this, new PropertyChangedEventArgs(nomPropriete));
			}
		}
		#endregion
	}
}
