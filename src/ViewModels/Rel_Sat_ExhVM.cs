using System;
using System.ComponentModel;
using System.IO;
using Xamarin.Forms;
using ALTELIN.Models;

namespace ALTELIN.ViewModels
{
	public class Rel_Sat_ExhVM : INotifyPropertyChanged
	{
		private Rel_Sat_Exh _rel_sat_exh;
		/// <summary>
		/// Modèle vue Social Event
		/// </summary>
		/// <param name="rel_sat_exh"></param>
		public Rel_Sat_ExhVM(Rel_Sat_Exh rel_sat_exh)
		{
			// Satellite and Exhibitor must be set on the model, because most properties read
			// through them.
			_rel_sat_exh = rel_sat_exh;
		}

		/// <summary>
		/// Nom du social event
		/// </summary>
		public string Mee_name
		{
			get { return _rel_sat_exh.Satellite.Mee_name; }
			set {
				_rel_sat_exh.Satellite.Mee_name = value;
				NotifyPropertyChanged ("Mee_name");
			}
		}

		/// <summary>
		/// Date de l'event sous forme de string au format (dd/MM/yyyy)
		/// </summary>
		public string Mee_DateFrom
		{
			// In a custom format "/" is the culture's date separator, so 5 March 2016 shows as
			// "05/03/2016" only where that separator is a slash.
			get{ return _rel_sat_exh.Satellite.Mee_fromTime.ToString ("dd/MM/yyyy");}
		}

		/// <summary>
		/// Date de l'event sous forme de string au format uppercase pour le plugin
		/// </summary>
		public string Mee_DateFromSort
		{
			// Upper-casing leaves the numeric date unchanged. The string serves as a per-day sort
			// key.
			get{ return Mee_DateFrom.ToUpper ();}
		}

		/// <summary>
		/// Nom de la société
		/// </summary>
		public string ExhibitorName
		{
			get{ return _rel_sat_exh.Exhibitor.SOCIETE;}
			set {
				_rel_sat_exh.Exhibitor.SOCIETE = value;
				NotifyPropertyChanged ("ExhibitorName");
			}
		}

		/// <summary>
		/// Date & Time de début du satellite event
		/// </summary>
		public DateTime SatFromTime
		{
			get { return _rel_sat_exh.Satellite.Mee_fromTime; }
			set {
				_rel_sat_exh.Satellite.Mee_fromTime = value;
				NotifyPropertyChanged ("SatFromTime");
			}
		}

		/// <summary>
		/// Chairman du SE = PDF
		/// </summary>
		public string Mee_chairman
		{
			get { return _rel_sat_exh.Satellite.Mee_chairman; }
			set {
				_rel_sat_exh.Satellite.Mee_chairman = value;
				NotifyPropertyChanged ("Mee_chairman");
			}
		}

		/// <summary>
		/// Subtitle du SE
		/// </summary>
		public string Mee_subtitile
		{
			get { return _rel_sat_exh.Satellite.Mee_subtitile; }
			set {
				_rel_sat_exh.Satellite.Mee_subtitile = value;
				NotifyPropertyChanged ("Mee_subtitile");
			}
		}

		/// <summary>
		/// Date et location du SE
		/// </summary>
		public string DateLocation
		{
			// For example "05/03/2016 12:30 - 13:30, Hall B". Only the start carries a date.
			get{ return _rel_sat_exh.Satellite.Mee_fromTime.ToString ("dd/MM/yyyy HH:mm")+" - "+ _rel_sat_exh.Satellite.Mee_toTime.ToString ("HH:mm")+ ", "+_rel_sat_exh.Satellite.Mee_location;}
		}

		/// <summary>
		/// Utile pour le trie alphabétique 
		/// </summary>
		public string NameSort
		{
			get
			{
				// Empty or whitespace-only names sort under "?". Others sort under their first
				// letter upper-cased, so "alpha" gives "A".
				if (String.IsNullOrWhiteSpace (Mee_name) || Mee_name.Length == 0) {
					return "?";
				}
				return Mee_name [0].ToString ().ToUpper ();
			}
		}

		/// <summary>
		/// This is held only here, not on the model, so it is lost when the view model is rebuilt.
		/// </summary>
		private Color _colorCell;
		/// <summary>
		/// Couleur utile lors du partage d'event
		/// </summary>
		public Color ColorCell
		{
			get{ return _colorCell;}
			set{ 
				_colorCell = value;
				NotifyPropertyChanged ("ColorCell");
			}
		}

		/// <summary>
		/// Chemin du logo du SE
		/// </summary>
		public string PathLogo
		{
            get{
                if(string.IsNullOrEmpty(_rel_sat_exh.Exhibitor.LOGO))
                {
                    // Without an exhibitor logo, a sponsor name in the subtitle picks a fixed
                    // gallery image, else there is no image. Contains is case-sensitive.
                    if ((_rel_sat_exh.Satellite.Mee_subtitile ?? "").Contains("Asahi Kasei"))
                    {
                        return Path.Combine("http://m.congress.example/img/gallery/", "asahiKasei.jpg");
                    }
                    else if ((_rel_sat_exh.Satellite.Mee_subtitile ?? "").Contains("Merck"))
                    {
                        return Path.Combine("http://m.congress.example/img/gallery/", "merck.jpg");
                    }
                    return null;
                }

                return Path.Combine("http://m.congress.example/img/gallery/", _rel_sat_exh.Exhibitor.LOGO);
            } 
		}

		/// <summary>
		/// Chemin du pdf du SE
		/// </summary>
		public string PathPdf
		{
			get
			{
				// No file name yields an empty string rather than a bare folder link.
				if (String.IsNullOrWhiteSpace (_rel_sat_exh.Satellite.Mee_chairman)) {
					return String.Empty;
				}
				return Path.Combine ("http://www.congress.example/satellite_logo/pdf/", _rel_sat_exh.Satellite.Mee_chairman);
			}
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
