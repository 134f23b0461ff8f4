using System;
using System.ComponentModel;
using System.Globalization;
using ALTELIN.DataBase;
using Xamarin.Forms;

namespace ALTELIN.ViewModels
{
    /// <summary>
    /// One programme row as the pages show it: a session, a presentation or a speaker.
    /// </summary>
    public class ProgramVM : INotifyPropertyChanged
    {
        private ALTELIN.Models.Program _model;

        public ProgramVM(ALTELIN.Models.Program program)
        {
            _model = program;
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

        public double PRS_ID { get { return _model.Prs_id; } }
        public double PSP_ID { get { return _model.Psp_id; } }
        public double PRS_FK_SESSION { get { return _model.Prs_fk_session; } }
        public string PRS_NAME { get { return _model.Prs_name; } }
        public string SES_NAME { get { return _model.Ses_name; } }
        public string SEF_NAME { get { return _model.Sef_name; } }
        public string CRO_NAME { get { return _model.Cro_name; } }
        public string ListMod { get { return _model.ListMod; } }
        public string SpeakFN { get { return _model.SpeakFN; } }
        public string SpeakLN { get { return _model.SpeakLN; } }
        public string CountryAndCity { get { return _model.SPEAKCITYSPEAKCOUNTRY; } }

        /// <summary>
        /// Last name then first name, e.g. "Smith John", as the speaker filters take it.
        /// </summary>
        public string SpeakerLNAndFN { get { return SpeakLN + " " + SpeakFN; } }

        /// <summary>
        /// Sort key: the start of the presentation, date included.
        /// </summary>
        public DateTime PRS_FROMTIME { get { return _model.Prs_FromTime; } }

        /// <summary>
        /// Group key: the day, in the form the day filters take.
        /// </summary>
        public string PRS_DATE_SORT
        {
            get { return _model.Prs_date.ToString(UCC.DAY_FORMAT, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// For example "Tuesday 2016-03-15, 09:00 - 09:20".
        /// </summary>
        public string DATE_PRS
        {
            get { return _model.Prs_date.ToString("dddd ", CultureInfo.InvariantCulture) + PRS_DATE_SORT + ", " + Hours(_model.Prs_FromTime, _model.Prs_to_Time); }
        }

        /// <summary>
        /// The session's time span, for example "09:00 - 10:30".
        /// </summary>
        public string DateMinMax
        {
            get { return Hours(_model.MinTime, _model.MaxTime); }
        }

        public string DateMinMaxWithDay
        {
            get { return PRS_DATE_SORT + ", " + DateMinMax; }
        }

        private static string Hours(DateTime from, DateTime to)
        {
            return from.ToString("HH:mm", CultureInfo.InvariantCulture) + " - " + to.ToString("HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// First letter of the session name upper-cased, "?" without a name.
        /// </summary>
        public string SesNameSort
        {
            get
            {
                if (String.IsNullOrWhiteSpace(SES_NAME))
                {
                    return "?";
                }
                return SES_NAME[0].ToString().ToUpper();
            }
        }

        public bool IsInCal
        {
            get { return _model.IsinCalendar; }
            set
            {
                _model.IsinCalendar = value;
                NotifyPropertyChanged("IsInCal");
                NotifyPropertyChanged("IsInCalString");
            }
        }

        public string IsInCalString
        {
            get { return IsInCal ? "In my congress" : String.Empty; }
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
    }
}
