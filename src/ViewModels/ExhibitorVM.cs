using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ALTELIN.DataBase;
using ALTELIN.Models;
using Xamarin.Forms;

namespace ALTELIN.ViewModels
{
    /// <summary>
    /// One exhibitor or sponsor as the lists and the profile page show it.
    /// </summary>
    public class ExhibitorVM : INotifyPropertyChanged
    {
        private Exhibitor _model;
        private Rel_Sat_ExhVM _satellite;

        public ExhibitorVM(Exhibitor exhibitor)
        {
            _model = exhibitor;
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

        public string SOCIETE { get { return _model.SOCIETE; } }
        public string URL { get { return _model.URL; } }
        public string F8 { get { return _model.F8; } }
        public string ListStand { get { return _model.LIST_STAND; } }
        public string PAR_ID_String { get { return _model.PAR_ID.ToString(); } }

        public string PathLogo
        {
            get { return String.IsNullOrEmpty(_model.LOGO) ? null : Path.Combine("http://m.congress.example/img/gallery/", _model.LOGO); }
        }

        /// <summary>
        /// Marks the copy of an exhibitor shown in a group of its own at the top of the list.
        /// </summary>
        public bool isSpecial { get; set; }

        /// <summary>
        /// Sort key: the special rows come before all the others.
        /// </summary>
        public string SOCIETEMassimo
        {
            get { return (isSpecial ? "0" : "1") + SOCIETE; }
        }

        /// <summary>
        /// Group key: the company name for a special row, else its first letter upper-cased.
        /// </summary>
        public string NameSortMassimo
        {
            get
            {
                if (isSpecial)
                    return SOCIETE;
                if (String.IsNullOrWhiteSpace(SOCIETE))
                    return "?";
                return SOCIETE[0].ToString().ToUpper();
            }
        }

        private Color _colorCell;
        public Color ColorCell
        {
            get { return _colorCell; }
            set
            {
                _colorCell = value;
                NotifyPropertyChanged("ColorCell");
            }
        }

        #region Satellite
        /// <summary>
        /// Finds the satellite symposium this exhibitor sponsors, if any.
        /// </summary>
        public void LoadSatellite()
        {
            _satellite = UCC.INSTANCE.GetSatellites().Result
                .Where(r => r.Exhibitor.PAR_ID == _model.PAR_ID)
                .Select(r => new Rel_Sat_ExhVM(r)).FirstOrDefault();
            NotifyPropertyChanged("UrlSatellite");
            NotifyPropertyChanged("DateHeure");
        }

        /// <summary>
        /// File name of the satellite's PDF, empty without a satellite.
        /// </summary>
        public string UrlSatellite
        {
            get { return _satellite == null ? String.Empty : _satellite.Mee_chairman; }
        }

        /// <summary>
        /// For example "15/03/2016 12:30 - 13:30, Hall B", empty without a satellite.
        /// </summary>
        public string DateHeure
        {
            get { return _satellite == null ? String.Empty : _satellite.DateLocation; }
        }
        #endregion
    }
}
