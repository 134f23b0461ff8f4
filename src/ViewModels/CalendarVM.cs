/*
 * Loads the programs returned by GetMyCalendar into date-keyed groups for binding, and lets
 * callers remove an entry from its group. The constructor starts PopulateCalendar without awaiting
 * it, so Obsv fills after construction returns. IsBusy stays true while the load runs and raises
 * PropertyChanged for the view. Cell colours alternate across the whole sorted sequence rather
 * than restarting in each group.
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
    public class CalendarVM : INotifyPropertyChanged
    {
        public ObservableCollection<Grouping<string, ProgramVM>> Obsv { get; set; }
        /// <summary>
        /// Backs IsBusy, which is set for the duration of each PopulateCalendar run.
        /// </summary>
        private bool _isBusy;

        public CalendarVM()
        {
            Obsv = new ObservableCollection<Grouping<string, ProgramVM>>();
            PopulateCalendar();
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
            get { return _isBusy;}
            set
            {
                // Skips the notification when the value is unchanged, so bound views only see real
                // transitions.
                if (_isBusy == value)
                    return;
                _isBusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }
        #endregion




        #region Populate
        public async void PopulateCalendar()
        {
            try
            {
                IsBusy = true;

                Obsv.Clear();

                // Récupérer les infos & remplir l'objet avec toutes les données
                List<Program> programListFromDB = await UCC.INSTANCE.GetMyCalendar();

                List<ProgramVM> oneList = new List<ProgramVM>();

                foreach (Program p in programListFromDB)
                {
                    oneList.Add(new ProgramVM(p));
                }


                // Sorting by PRS_FROMTIME before GroupBy keeps each group's items in start-time
                // order. Groups come out in the order of their earliest item, because GroupBy
                // preserves the order in which keys first appear.
                IEnumerable<Grouping<string, ProgramVM>> query = oneList.OrderBy(p => p.PRS_FROMTIME).GroupBy(p => p.PRS_DATE_SORT).Select(programGroup => new Grouping<string, ProgramVM>(programGroup.Key, programGroup));

                // Not reset per group: a first group of three rows gets COLOR_PAIR, COLOR_IMPAIR,
                // COLOR_PAIR, so the next group starts with COLOR_IMPAIR.
                bool DesignPair = true;

                foreach (Grouping<string, ProgramVM> g in query)
                {
                    foreach (var p in g.List)
                    {
                        if (DesignPair)
                        {
                            p.ColorCell = StyleApp.COLOR_PAIR;
                        }
                        else {
                            p.ColorCell = StyleApp.COLOR_IMPAIR;
                        }
                        DesignPair = !DesignPair;
                    }

                    Obsv.Add(g);
                }
            }

            catch (Exception e)
            {
            }
            finally
            {
                // Runs whether the fetch succeeds or throws, so IsBusy is cleared once a load
                // ends.
                IsBusy = false;
            }
        }
        #endregion






        public void DeletePresentationInCal(ProgramVM viewModel)
        {
            foreach (var programGroup in Obsv)
            {
                {
                    // Only the group whose key equals the item's PRS_DATE_SORT is asked to remove
                    // it, and that group stays in Obsv even if it ends up empty.
                    if (programGroup.Key == viewModel.PRS_DATE_SORT)
                        programGroup.Remove(viewModel);
                }
            }
        }

    }
}
