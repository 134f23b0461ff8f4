/*
 * Builds the list of rooms for a program search. The constructor starts an asynchronous load that
 * fetches the matching sessions and the room list from UCC.INSTANCE. The load keeps either every
 * room or only the one named by room, sorts the names and counts each room's sessions. Rows
 * alternate between StyleApp.COLOR_PAIR and COLOR_IMPAIR. IsBusy is true while the load runs and
 * raises PropertyChanged, and the constructor returns before Obsv is filled.
 */
using ALTELIN.DataBase;
using ALTELIN.Util;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace ALTELIN.ViewModels
{
    /// <summary>
    /// One room and its number of matching sessions.
    /// </summary>
    public class CategorieRooms
    {
        public string NomRooms { get; set; }
        public int NbResult { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>
    /// The rooms, each with its number of sessions matching the filters; an empty filter means
    /// all.
    /// </summary>
    public class RoomsChoiceVM : INotifyPropertyChanged
    {
        public ObservableCollection<CategorieRooms> Obsv { get; set; }
        private bool _isBusy;

        public RoomsChoiceVM(string date, string room, string lnAndfnSpeaker)
        {
            Obsv = new ObservableCollection<CategorieRooms>();
            PopulateRooms(date, room, lnAndfnSpeaker);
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
        /// Being async void, this cannot be awaited by the constructor; an exception ends the load
        /// with whatever rows were already added, and finally still resets IsBusy.
        /// </summary>
        private async void PopulateRooms(string date, string room, string lnAndfnSpeaker)
        {
            try
            {
                IsBusy = true;
                Obsv.Clear();

                var sessions = await UCC.INSTANCE.GetSessions(date, room, lnAndfnSpeaker);
                // An empty or null room keeps every room; otherwise only an exact, case-sensitive
                // match stays, so a room name absent from GetRoomProgram yields no row at all.
                var rooms = (await UCC.INSTANCE.GetRoomProgram()).Where(r => string.IsNullOrEmpty(room) || r == room).OrderBy(r => r);
                bool DesignPair = true;
                foreach (var r in rooms)
                {
                    // NbResult counts the sessions whose Cro_name equals the room name exactly:
                    // three sessions in room A give A a count of 3, and a room with none still
                    // gets a row showing 0.
                    Obsv.Add(new CategorieRooms
                    {
                        NomRooms = r,
                        NbResult = sessions.Count(s => s.Cro_name == r),
                        Color = DesignPair ? StyleApp.COLOR_PAIR : StyleApp.COLOR_IMPAIR
                    });
                    DesignPair = !DesignPair;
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
    }
}
