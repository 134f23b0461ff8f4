/*
 * Shows either the form for a confirmation code or the stored attendee profile, depending on
 * whether _profile is null. The constructor reads the stored profile. LoadProfile fetches a
 * profile from the server, which UCC stores, and shows it, so later instances open straight on the
 * badge.
 */
using System;
using System.ComponentModel;
using ALTELIN.DataBase;
using ALTELIN.Models;

namespace ALTELIN.ViewModels
{
	/// <summary>
	/// The attendee's badge: the confirmation code form until a profile is stored, then the
	/// profile.
	/// </summary>
	public class ProfileVM : INotifyPropertyChanged
	{
		public ProfileVM()
		{
			Show(UCC.INSTANCE.GetProfile());
		}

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

		private Profile _profile;

		/// <summary>
		/// These two flags are always opposite, so exactly one of the form and the profile is
		/// visible.
		/// </summary>
		public bool IsShowProfile { get { return _profile != null; } }
		public bool IsShowEntryBarcode { get { return _profile == null; } }

		private bool _showError;
		public bool ShowError
		{
			get { return _showError; }
			set
			{
				_showError = value;
				NotifyPropertyChanged("ShowError");
			}
		}

		/// <summary>
		/// For example "Dr Smith John".
		/// </summary>
		public string ProfileTitleAndLnAndFn
		{
			get { return _profile == null ? String.Empty : _profile.ProfileTitle + " " + _profile.ProfileLname + " " + _profile.ProfileFName; }
		}

		public string ProfileOrga
		{
			get { return _profile == null ? String.Empty : _profile.ProfileOrga; }
		}

		public string ProfileBarcode
		{
			get { return _profile == null ? String.Empty : _profile.ProfileBarcode.ToString(); }
		}

		/// <summary>
		/// Raises a change for every property that reads _profile, so the bound view swaps from the
		/// form to the badge in one step.
		/// </summary>
		private void Show(Profile profile)
		{
			_profile = profile;
			NotifyPropertyChanged("IsShowProfile");
			NotifyPropertyChanged("IsShowEntryBarcode");
			NotifyPropertyChanged("ProfileTitleAndLnAndFn");
			NotifyPropertyChanged("ProfileOrga");
			NotifyPropertyChanged("ProfileBarcode");
		}

		/// <summary>
		/// Asks the server for the profile of the confirmation code; an empty, non-numeric or
		/// unknown code shows the error.
		/// </summary>
		public async void LoadProfile(string code)
		{
			// Ignores a second call while a request is pending.
			if (IsBusy)
				return;
			ShowError = false;
			int barcode;
			// int.TryParse fails on empty text, on letters such as "12a" and on numbers beyond the
			// int range; it accepts surrounding spaces and a leading sign.
			if (!int.TryParse(code, out barcode))
			{
				ShowError = true;
				return;
			}
			IsBusy = true;
			Profile profile = await UCC.INSTANCE.GetProfileFromRemoteDB(barcode);
			IsBusy = false;
			if (profile == null)
				ShowError = true;
			else
				Show(profile);
		}
	}
}
