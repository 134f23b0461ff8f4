using ALTELIN.DataBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ALTELIN.ViewModels
{
    /// <summary>
    /// View model for choosing a day and a room; each list gets an extra " - " entry besides the
    /// loaded values.
    /// </summary>
    public class EvaluationVM:INotifyPropertyChanged
    {
        /// <summary>
        /// Element lier à la PageQRCode
        /// </summary>
        public ObservableCollection<String> ObsvDate
        {
            get;
            set;
        }

        /// <summary>
        /// Element lier à la PageQRCode
        /// </summary>
        public ObservableCollection<String> ObsvRoom
        {
            get;
            set;
        }

        public EvaluationVM()
        {
            ObsvDate = new ObservableCollection<string>();
            ObsvRoom = new ObservableCollection<string>();
            // The indices are set before the lists are filled; PopulatePage is not awaited, so the
            // constructor returns before the lists are loaded.
            RoomIndex = 0;
            DateIndex = 0;
            // On peuple la page
            PopulatePage();
        }

        #region Interface INotifyPropertyChanged

        /// <summary>
        /// Interface d'evenement pour la liaison de données à la page
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Méthode permettant la notification du changement d'une propriete liée
        /// </summary>
        /// <param name="nomPropriete"></param>
        public void NotifyPropertyChanged(string nomPropriete)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(nomPropriete));
            }
        }

        #endregion

        #region Propriete
        private bool _isBusy;
        /// <summary>
        /// boolean à vrai si des taches de fond tourne.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Notifies only when the value actually changes.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    NotifyPropertyChanged("IsBusy");
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Méthode permettant de remplir la page
        /// </summary>
        private async void PopulatePage()
        {
            // Prevents a second load from starting while one is running; the finally block resets
            // the flag even when loading throws.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                try
                {
                    // Dates and rooms are loaded one after the other, dates first.
                    await LoadDate();
                    await LoadRoom();
                }
                catch (Exception e)
                {

                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Méthode permettant de récuperer les jour de présence d'un intervenant
        /// </summary>
        /// <returns></returns>
        private async Task LoadDate()
        {
            try
            {
                //On nettoie les anciennes valeurs
                ObsvDate.Clear();

                //On recupere les dates sur lesquelles l'intervenant intervien
                List<String> list = await UCC.INSTANCE.GetDateProgram();

                //On place dans le DataBinding
                list.Add(" - ");
                // The " - " entry is sorted with the loaded values, so its position depends on
                // string comparison rather than on being added last.
                list.Sort();
                foreach (String v in list)
                {
                    ObsvDate.Add(v);
                }

                // Once the list is refilled, index 0 points at the first sorted entry.
                DateIndex = 0;
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Méthode permettant de récuperer les salles dans lesquels un intervenant intervien le jour selectionner
        /// </summary>
        /// <returns></returns>
        private async Task LoadRoom()
        {
            try
            {
                ObsvRoom.Clear();

                //On recupere les salles lier a se jour et a l'intervenant
                List<String> list = await UCC.INSTANCE.GetRoomProgram();

                //On place dans le DataBinding
                list.Add(" - ");
                list.Sort();
                foreach (String v in list)
                {
                    ObsvRoom.Add(v);
                }

                RoomIndex = 0;
            }
            catch (Exception e)
            {
                
            }
        }
        #endregion

        #region Gestion Selecteur

        private int _dateIndex;
        public int DateIndex
        {
            get { return _dateIndex; }
            set
            {
                // Unlike IsBusy, this setter notifies on every assignment, even when the value is
                // unchanged.
                _dateIndex = value;
                
                NotifyPropertyChanged("DateIndex");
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
        #endregion
    }
}
