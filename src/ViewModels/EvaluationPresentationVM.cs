/*
 * Loads the presentations of one session, selected by date, room and session number, into
 * date-keyed groups of ProgramEvaluationVM rows. The constructor stores the three filters and
 * starts PopulatePresentation without awaiting it, so Obsv fills after construction returns.
 * IsBusy both drives the view and guards the loader, so a second call made while one is running
 * returns at once. Rows get their alternating colours before they are grouped.
 */
using ALTELIN.DataBase;
using ALTELIN.Models;
using ALTELIN.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ALTELIN.ViewModels
{
    public class EvaluationPresentationVM : INotifyPropertyChanged
    {
        public ObservableCollection<Grouping<String, ProgramVM>> Obsv { get; set; }

        private string _date; 
        private string _room; 
        /// <summary>
        /// Session number passed to GetPresentationFromSession together with the date and room.
        /// </summary>
        private double _prs_fk_session;
        private bool _isBusy;



        public EvaluationPresentationVM(string date, string room, double _prs_fk_session)
        {
            Obsv = new ObservableCollection<Grouping<String, ProgramVM>>();
            this._date = date;
            this._room = room;
            this._prs_fk_session = _prs_fk_session;
            PopulatePresentation();
        }
        #region Populate
        private async void PopulatePresentation()
        {
            // Checked before it is set, so an overlapping call is dropped rather than clearing
            // Obsv in the middle of a load.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                Obsv.Clear();
                // Récupérer les infos & remplir l'objet avec toutes les données
                var programListFromDB = await UCC.INSTANCE.GetPresentationFromSession(_date, _room, _prs_fk_session);
                // Liste de programme ordonnée
                List<Program> programList = programListFromDB.OrderBy(p => p.Prs_FromTime).ToList();

                List<ProgramVM> oneList = new List<ProgramVM>();
                // Colours alternate over the whole list in Prs_FromTime order, not per group: four
                // rows get COLOR_PAIR, COLOR_IMPAIR, COLOR_PAIR, COLOR_IMPAIR.
                bool DesignPair = true;
                foreach (Program p in programList)
                {
                    // Each row is a ProgramEvaluationVM, held in the list as a ProgramVM for
                    // grouping.
                    var pvm = new ProgramEvaluationVM(p);
                    if (DesignPair)
                    {
                        pvm.ColorCell = StyleApp.COLOR_PAIR;
                    }
                    else {
                        pvm.ColorCell = StyleApp.COLOR_IMPAIR;
                    }
                    DesignPair = !DesignPair;
                    oneList.Add(pvm);
                }


                // Groups by PRS_DATE_SORT after a second sort on PRS_FROMTIME, so groups appear in
                // the order of their earliest row.
                IEnumerable<Grouping<string, ProgramVM>> query = oneList.OrderBy(prs => prs.PRS_FROMTIME).GroupBy(prs => prs.PRS_DATE_SORT).Select(presentationGroup => new Grouping<string, ProgramVM>(presentationGroup.Key, presentationGroup));

                foreach (Grouping<string, ProgramVM> g in query)
                {
                    Obsv.Add(g);
                }
            }

            catch (Exception e)
            {
            }
            finally
            {
                // Cleared in finally, so a failed fetch still releases the guard checked at the
                // top.
                IsBusy = false;
            }
        }
        #endregion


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
            get { return this._isBusy; }
            set
            {
                if (_isBusy == value)
                    return;
                _isBusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }
        #endregion
    }
}
