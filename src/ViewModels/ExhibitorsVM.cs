/*
 * Loads exhibitors, turns them into alphabetically grouped view models with alternating row colors
 * in Obsv, and filters that list by company-name prefix. The constructor starts
 * ExecuteRefreshExhibitor, which uses IsBusy to block overlapping runs and awaits
 * PopulateExhibitor. PopulateExhibitor fills both Obsv and SearchExhibitor from one fetch. Search
 * later rebuilds Obsv from SearchExhibitor alone, without fetching again. Both builders discard
 * any exception, leaving Obsv with whatever groups were added before the failure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

using System.Threading.Tasks;
using ALTELIN.Util;
using ALTELIN.DataBase;
using ALTELIN.Models;

namespace ALTELIN.ViewModels
{
	public class ExhibitorsVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Raw models from the last fetch, kept as the source for Search; PopulateExhibitor clears
        /// and refills it on each refresh.
        /// </summary>
        public List<Exhibitor> SearchExhibitor = new List<Exhibitor>();

        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string nomPropriete)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(nomPropriete));
        }
        #endregion

        #region FIELDS
        private bool _isBusy;
        #endregion

        #region CONSTRUCTOR
        public ExhibitorsVM()
        {
            Obsv = new ObservableCollection<Grouping<string, ExhibitorVM>>();
            // The method is async void, so the constructor returns before loading ends and Obsv
            // fills in afterwards.
            ExecuteRefreshExhibitor();
        }
        #endregion

        #region PROPERTIES FROM VIEWMODEL.
        public ObservableCollection<Grouping<string, ExhibitorVM>> Obsv { get; set; }
        public bool IsBusy
        {
            get { return this._isBusy; }
            set
            {
                if (this._isBusy == value)
                    return;

                this._isBusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }

        Command _refreshExhibitor;
        public Command RefreshExhibitor
        {
            get
            {
                // Created on first access; CanExecute is false while IsBusy is true, so bound
                // controls stay disabled during a load.
                return _refreshExhibitor ??
                       (_refreshExhibitor = new Command(ExecuteRefreshExhibitor, () => !IsBusy));
            }
        }

        async void ExecuteRefreshExhibitor()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // The command does not watch IsBusy itself, so ChangeCanExecute must follow each
            // change for bound controls to re-query it.
            RefreshExhibitor.ChangeCanExecute();

            // PopulateExhibitor catches every exception, so this await does not throw and IsBusy
            // is always reset below.
            await PopulateExhibitor();

            IsBusy = false;
            RefreshExhibitor.ChangeCanExecute();

        }
        #endregion

        #region METHODS
        public async Task PopulateExhibitor()
        {
            try
            {
                // Both lists are emptied before the fetch, so a failed fetch leaves them empty
                // rather than stale.
                Obsv.Clear();
                SearchExhibitor.Clear();
                var exhibitor = await UCC.INSTANCE.GetExhibitors();
                List<ExhibitorVM> ex = new List<ExhibitorVM>();
                foreach (Exhibitor m in exhibitor)
                {
                    // A company containing "MASIMO" in any case gets two entries: a copy flagged
                    // isSpecial, plus the ordinary one added below.
                    if (m.SOCIETE.ToUpper().Contains("MASIMO"))
                    {
                        var ev = new ExhibitorVM(m);
                        ev.isSpecial = true;
                        ex.Add(ev);
                    }
                    
                    ex.Add(new ExhibitorVM(m));
                    SearchExhibitor.Add(m);
                }

                var sorted = from contact in ex
                             orderby contact.SOCIETEMassimo
                             group contact by contact.NameSortMassimo into sponsorGroup
                             select new Grouping<string, ExhibitorVM>(sponsorGroup.Key, sponsorGroup);

                // The toggle is not reset between groups, so colors alternate across the whole
                // list. With groups of 3 and 2, group one gets PAIR, IMPAIR, PAIR and group two
                // starts with IMPAIR.
                var b = true;

                foreach(var value in sorted)
                {
                    foreach(var ex2 in value.List)
                    {
                        if (b)
                            ex2.ColorCell = StyleApp.COLOR_PAIR;
                        else
                            ex2.ColorCell = StyleApp.COLOR_IMPAIR;
                        b = !b;
                    }
                    Obsv.Add(value);
                }
            }
            catch (Exception)
            {
            }
        }



        #region SEARCH
        public void Search(string p)
        {
            try
            {
                Obsv.Clear();
                List<Exhibitor> exhibitors = new List<Exhibitor>();
                // A null, empty or whitespace p matches every exhibitor. Otherwise both sides are
                // lowercased, so "ab" matches "Abbott".
                var filteredContacts = SearchExhibitor.Where(e => (string.IsNullOrWhiteSpace(p) || e.SOCIETE.ToLower().StartsWith(p.ToLower())));
                exhibitors = filteredContacts.ToList();

                List<ExhibitorVM> ex = new List<ExhibitorVM>();
                // Unlike PopulateExhibitor, no isSpecial copies are added here, so filtered
                // results hold one entry per exhibitor.
                foreach (Exhibitor m in exhibitors)
                {
                    ex.Add(new ExhibitorVM(m));
                }

                var sorted = from contact in ex
                             orderby contact.SOCIETEMassimo
                             group contact by contact.NameSortMassimo into sponsorGroup
                             select new Grouping<string, ExhibitorVM>(sponsorGroup.Key, sponsorGroup);
                var b = true;

                foreach (var value in sorted)
                {
                    foreach (var ex2 in value.List)
                    {
                        if (b)
                            ex2.ColorCell = StyleApp.COLOR_PAIR;
                        else
                            ex2.ColorCell = StyleApp.COLOR_IMPAIR;
                        b = !b;
                    }
                    Obsv.Add(value);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion



        #endregion
    }
}
