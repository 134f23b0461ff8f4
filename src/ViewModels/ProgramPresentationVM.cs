/*
 * Fetches the sessions that match a day, room and person, wraps each in a ProgramVM, groups them
 * by day and adds the groups to Obsv for a grouped list. The constructor starts PopulateSession
 * without waiting, so Obsv fills after the query returns, and IsBusy is true until then.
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
    /// The sessions matching the programme's filters, grouped by day; an empty filter means all.
    /// </summary>
    public class ProgramPresentationVM : INotifyPropertyChanged
    {
        public ObservableCollection<Grouping<string, ProgramVM>> Obsv { get; set; }
        private bool _isBusy;

        public ProgramPresentationVM(string date, string room, string lnAndfnSpeaker)
        {
            Obsv = new ObservableCollection<Grouping<string, ProgramVM>>();
            PopulateSession(date, room, lnAndfnSpeaker);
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

        #region Populate
        private async void PopulateSession(string date, string room, string lnAndfnSpeaker)
        {
            try
            {
                IsBusy = true;
                Obsv.Clear();

                List<Program> sessions = await UCC.INSTANCE.GetSessions(date, room, lnAndfnSpeaker);

                // Sessions in order of their start, so days and sessions both come in time order.
                IEnumerable<Grouping<string, ProgramVM>> query = sessions.OrderBy(p => p.MinTime).Select(p => new ProgramVM(p)).GroupBy(p => p.PRS_DATE_SORT).Select(sessionGroup => new Grouping<string, ProgramVM>(sessionGroup.Key, sessionGroup));

                // The stripe flag is not reset for each group, so stripes run on across days: a
                // first day of three sessions ends on COLOR_PAIR, and the next day starts on
                // COLOR_IMPAIR.
                bool DesignPair = true;

                // GroupBy keeps the groups in the order their first item appears and keeps the
                // items in their sorted order; the query runs only here, after the await.
                foreach (Grouping<string, ProgramVM> g in query)
                {
                    foreach (var p in g.List)
                    {
                        p.ColorCell = DesignPair ? StyleApp.COLOR_PAIR : StyleApp.COLOR_IMPAIR;
                        DesignPair = !DesignPair;
                    }

                    // Each group is added only after its rows are coloured, so the view receives
                    // finished rows.
                    Obsv.Add(g);
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
