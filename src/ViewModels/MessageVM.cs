/*
 * Wraps a Message for data binding, exposing its text unchanged and its add date as a formatted
 * string; both properties are read-only and read through to the model on each access.
 */
using System.ComponentModel;
using System.Globalization;


using ALTELIN.Models;

namespace ALTELIN.ViewModels
{
	public class MessageVM : INotifyPropertyChanged
	{
		private Message _model;
		/// <summary>
		/// Initalisation Modele Vue du message
		/// </summary>
		/// <param name="msg"></param>
		public MessageVM(Message msg)
		{
			// Msg and Date dereference this model, so a null msg only fails when they are read.
			_model = msg;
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

		public string Msg{
			get {
				return _model.Msg;
			}
		}
		public string Date{
			get {
                CultureInfo usCulture = new CultureInfo("en-US");
                // The en-US culture keeps the MMM month abbreviation in English whatever the
                // device locale.
                return _model.DateAdd.ToString("dd MMM yyyy", usCulture);
			}
		}

	}
}
