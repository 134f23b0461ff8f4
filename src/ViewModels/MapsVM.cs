/*
 * Lists the programme's room names in sorted order for a picker on the map page, with RoomIndex as
 * the picker's selection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ALTELIN.DataBase;

namespace ALTELIN.ViewModels
{
    /// <summary>
    /// The rooms of the map of Square, to open the programme of one of them.
    /// </summary>
    public class MapsVM : INotifyPropertyChanged
    {
        public ObservableCollection<String> ObsvRoom { get; set; }

        public MapsVM()
        {
            ObsvRoom = new ObservableCollection<String>();
            // The selection is set before the rooms load, so bindings start at the first entry;
            // LoadRoom sets it again after filling.
            RoomIndex = 0;
            LoadRoom();
        }

        #region Interface INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string nomPropriete)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(nomPropriete));
            }
        }
        #endregion

        /// <summary>
        /// The list is cleared before the await. The rooms from GetRoomProgram are then sorted by
        /// the default string order and added one by one, so each add notifies the bound view.
        /// </summary>
        private async void LoadRoom()
        {
            try
            {
                ObsvRoom.Clear();
                foreach (String v in (await UCC.INSTANCE.GetRoomProgram()).OrderBy(r => r))
                {
                    ObsvRoom.Add(v);
                }
                RoomIndex = 0;
            }
            catch (Exception e)
            {

            }
        }

        private int _roomIndex;
        public int RoomIndex
        {
            get { return _roomIndex; }
            set
            {
                _roomIndex = value;
                NotifyPropertyChanged("RoomIndex");
            }
        }
    }
}
