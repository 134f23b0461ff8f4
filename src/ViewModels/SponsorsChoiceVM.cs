/*
 * Builds the three sponsor tier rows from one fetch of the exhibitors, pairing each fixed name at
 * index i with the count of exhibitors whose PROFILE_ID is i + 1. The load starts asynchronously
 * from the constructor and toggles IsBusy, which raises PropertyChanged for a view.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ALTELIN.DataBase;
using ALTELIN.Util;
using Xamarin.Forms;

namespace ALTELIN.ViewModels
{
    /// <summary>
    /// One sponsor tier and its number of sponsors.
    /// </summary>
    public class CategorieSponsors
    {
        public string NomCategorie { get; set; }
        public int NbSponsors { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>
    /// The sponsor tiers; PROFILE_ID 1, 2 and 3 are Platinum, Gold and Silver.
    /// </summary>
    public class SponsorsChoiceVM : INotifyPropertyChanged
    {
        public ObservableCollection<CategorieSponsors> Obsv { get; set; }
        private bool _isBusy;

        public SponsorsChoiceVM()
        {
            Obsv = new ObservableCollection<CategorieSponsors>();
            PopulateCategories();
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

        private async void PopulateCategories()
        {
            try
            {
                IsBusy = true;
                Obsv.Clear();
                var exhibitors = await UCC.INSTANCE.GetExhibitors();
                string[] names = { "Platinum Sponsors", "Gold Sponsors", "Silver Sponsors" };
                // The index gives both id and colour: i = 0 maps to id 1 and COLOR_PAIR, i = 1 to
                // id 2 and COLOR_IMPAIR, and i = 2 to id 3 and COLOR_PAIR again. Exhibitors with
                // any other PROFILE_ID fall in no row. Count runs at once, so the lambda sees the
                // current i.
                for (int i = 0; i < names.Length; i++)
                {
                    Obsv.Add(new CategorieSponsors
                    {
                        NomCategorie = names[i],
                        NbSponsors = exhibitors.Count(e => e.PROFILE_ID == i + 1),
                        Color = i % 2 == 0 ? StyleApp.COLOR_PAIR : StyleApp.COLOR_IMPAIR
                    });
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
