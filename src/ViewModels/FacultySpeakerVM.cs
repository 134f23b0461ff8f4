/*
 * For one person and the chosen day and room, loads the sessions the person speaks in or moderates
 * and the presentations the person gives, into two lists the page binds to. The constructor starts
 * PopulatePage without waiting, so both collections are empty at first and fill once the queries
 * return, each sorted by time and striped by Fill.
 */
using ALTELIN.DataBase;
using ALTELIN.Models;
using ALTELIN.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ALTELIN.ViewModels
{
    /// <summary>
    /// One person of the faculty: the sessions the person takes part in, and the person's
    /// presentations.
    /// </summary>
    public class FacultySpeakerVM : INotifyPropertyChanged
    {
        public ObservableCollection<ProgramVM> ObsvSession { get; set; }
        public ObservableCollection<ProgramVM> ObsvPresentation { get; set; }
        private bool _isBusy;

        public FacultySpeakerVM(string date, string room, string lnAndfnSpeaker)
        {
            ObsvSession = new ObservableCollection<ProgramVM>();
            ObsvPresentation = new ObservableCollection<ProgramVM>();
            PopulatePage(date, room, lnAndfnSpeaker);
        }

        #region ProprietyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string nomPropriete)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(nomPropriete));
            }
        }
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
        #endregion

        /// <summary>
        /// This is async void, so the constructor cannot wait for it. The queries run one after the
        /// other: if the first throws, the presentation list stays empty, and finally still clears
        /// IsBusy.
        /// </summary>
        private async void PopulatePage(string date, string room, string lnAndfnSpeaker)
        {
            try
            {
                IsBusy = true;
                Fill(ObsvSession, (await UCC.INSTANCE.GetSessions(date, room, lnAndfnSpeaker)).OrderBy(p => p.MinTime));
                Fill(ObsvPresentation, (await UCC.INSTANCE.GetPresentationsOfSpeaker(date, room, lnAndfnSpeaker)).OrderBy(p => p.Prs_FromTime));
            }
            catch (Exception e)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Clears the list, then gives the rows alternating backgrounds starting with COLOR_PAIR,
        /// so three rows get pair, impair, pair; each call starts again from COLOR_PAIR.
        /// </summary>
        private static void Fill(ObservableCollection<ProgramVM> obsv, IEnumerable<Program> programs)
        {
            obsv.Clear();
            bool DesignPair = true;
            foreach (Program p in programs)
            {
                obsv.Add(new ProgramVM(p) { ColorCell = DesignPair ? StyleApp.COLOR_PAIR : StyleApp.COLOR_IMPAIR });
                DesignPair = !DesignPair;
            }
        }
    }
}
