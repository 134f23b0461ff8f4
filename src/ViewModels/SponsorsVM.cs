/*
 * Fills one of three grouped sponsor lists, chosen by cat, from a single fetch of the exhibitors,
 * while the other two stay empty. Exhibitors whose PROFILE_ID equals cat are wrapped in
 * ExhibitorVM, ordered by SOCIETEMassimo and grouped by NameSortMassimo, with row colours
 * alternating across the whole list. The load runs asynchronously from the constructor and sets
 * IsBusy while it lasts.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ALTELIN.DataBase;
using ALTELIN.Util;

namespace ALTELIN.ViewModels
{
    /// <summary>
    /// The sponsors of one tier (1 Platinum, 2 Gold, 3 Silver), grouped by initial in the list of
    /// that tier.
    /// </summary>
    public class SponsorsVM : INotifyPropertyChanged
    {
        public ObservableCollection<Grouping<string, ExhibitorVM>> ObsvPlat { get; set; }
        public ObservableCollection<Grouping<string, ExhibitorVM>> ObsvGold { get; set; }
        public ObservableCollection<Grouping<string, ExhibitorVM>> ObsvSilver { get; set; }
        private bool _isBusy;

        public SponsorsVM(int cat)
        {
            ObsvPlat = new ObservableCollection<Grouping<string, ExhibitorVM>>();
            ObsvGold = new ObservableCollection<Grouping<string, ExhibitorVM>>();
            ObsvSilver = new ObservableCollection<Grouping<string, ExhibitorVM>>();
            PopulateSponsors(cat);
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

        private async void PopulateSponsors(int cat)
        {
            try
            {
                IsBusy = true;
                // A cat of 1 picks ObsvPlat and 2 picks ObsvGold, while any other value, such as 0
                // or 4, falls to ObsvSilver. The query below still filters on cat itself, so cat 4
                // fills the silver list with PROFILE_ID 4 exhibitors.
                var obsv = cat == 1 ? ObsvPlat : cat == 2 ? ObsvGold : ObsvSilver;
                obsv.Clear();
                var exhibitors = await UCC.INSTANCE.GetExhibitors();

                // Sorting precedes grouping, so groups appear in the order of their first
                // sponsor's SOCIETEMassimo and each group keeps that order.
                var sorted = from sponsor in exhibitors
                             where sponsor.PROFILE_ID == cat
                             let vm = new ExhibitorVM(sponsor)
                             orderby vm.SOCIETEMassimo
                             group vm by vm.NameSortMassimo into sponsorGroup
                             select new Grouping<string, ExhibitorVM>(sponsorGroup.Key, sponsorGroup);
                // b is not reset per group: two sponsors under A and one under B get pair, odd,
                // pair.
                var b = true;

                foreach (var value in sorted)
                {
                    foreach (var sponsor in value.List)
                    {
                        sponsor.ColorCell = b ? StyleApp.COLOR_PAIR : StyleApp.COLOR_IMPAIR;
                        b = !b;
                    }
                    obsv.Add(value);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
