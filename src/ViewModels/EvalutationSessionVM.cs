/*
 * Loads the sessions for a given date and room into a grouped, bindable collection and lets the
 * page filter them by name prefix. The constructor starts PopulatePage, which fetches programs
 * through UCC.INSTANCE.GetSessions, keeps the raw list in SearchProgram, wraps each one in a
 * ProgramVM with an alternating color, then sorts and groups the rows into Session. Search later
 * rebuilds Session from SearchProgram the same way, without fetching again. IsBusy guards the
 * load, and errors in loading or searching are caught and dropped.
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
    public class EvalutationSessionVM : INotifyPropertyChanged
    {
        #region Element lier à la PageQRCode

        /// <summary>
        /// Each group key is a SesNameSort value, and its items are the ProgramVM rows bound to the
        /// page.
        /// </summary>
        public ObservableCollection<Grouping<String, ProgramVM>> Session { get; set; }
        /// <summary>
        /// Holds the raw programs from the last load so that Search can filter them locally.
        /// </summary>
        public List<Program> SearchProgram;
        #endregion


        public EvalutationSessionVM(String date, String room)
        {
            SearchProgram = new List<Program>();
            Session = new ObservableCollection<Grouping<String, ProgramVM>>();
            // PopulatePage is async void, so the constructor returns before the sessions arrive;
            // Session fills in later and the caller never sees its errors.
            PopulatePage(date, room);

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
        /// <param name="room"></param>
        /// <param name="date"></param>
        private async void PopulatePage(string date, String room)
        {
            // A call made while a load is already running is dropped, not queued.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                try { 
                //Nettoyage des précédentes valeurs
                Session.Clear();
                SearchProgram.Clear();
                //On recupere les sessions lier a la date et a la salle selectionner
                List<Program> listSession = await UCC.INSTANCE.GetSessions(date, room);


                //On place les sessions dans le data binding
                List<ProgramVM> listProgram = new List<ProgramVM>();
                // Colors alternate in fetched order: the first program gets COLOR_PAIR, the second
                // COLOR_IMPAIR, the third COLOR_PAIR. The sort below can reorder the rows, so on
                // screen the alternation follows source order.
                bool flipFlop = true;
                foreach (Program program in listSession)
                {
                    ProgramVM pr = new ProgramVM(program);
                    SearchProgram.Add(program);
                    if (flipFlop)
                        pr.ColorCell = StyleApp.COLOR_PAIR;
                    else
                        pr.ColorCell = StyleApp.COLOR_IMPAIR;
                    flipFlop = !flipFlop;
                    listProgram.Add(pr);
                }

                // Rows are ordered by SES_NAME and then grouped by SesNameSort. Groups appear in
                // the order of their first row in that sorted sequence, and each group keeps its
                // rows sorted.
                var sorted = from program in listProgram
                             orderby program.SES_NAME
                             group program by program.SesNameSort into programGroup
                             select new Grouping<string, ProgramVM>(programGroup.Key, programGroup);


                foreach (var v in sorted)
                {
                    Session.Add(v);
                }
                }
                catch (Exception e)
                {

                }
            }
            finally
            {
                // This runs even when the fetch throws, so IsBusy cannot stay true and block later
                // loads.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Rebuilds Session from the cached SearchProgram list, keeping only the programs whose
        /// name starts with mot.
        /// </summary>
        public void Search(String mot)
        {
            try
            {
                Session.Clear();
                List<Program> session = new List<Program>();
                // Matching ignores case and checks only the start of the name: "ab" keeps "Abc"
                // and "ABD" but not "Cab". A term made only of whitespace keeps every program.
                IEnumerable<Program> q = SearchProgram.Where(pr => pr.Ses_name.ToLower().StartsWith(mot.ToLower()) || string.IsNullOrWhiteSpace(mot));
                session = q.ToList();
                List<ProgramVM> listProgram = new List<ProgramVM>();
                // The color alternation restarts for the filtered list, so the first match is
                // always COLOR_PAIR.
                bool flipFlop = true;
                foreach (Program program in session)
                {
                    ProgramVM pr = new ProgramVM(program);
                    if (flipFlop)
                        pr.ColorCell = StyleApp.COLOR_PAIR;
                    else
                        pr.ColorCell = StyleApp.COLOR_IMPAIR;
                    flipFlop = !flipFlop;
                    listProgram.Add(pr);
                }

                var sorted = from program in listProgram
                             orderby program.SES_NAME
                             group program by program.SesNameSort into programGroup
                             select new Grouping<string, ProgramVM>(programGroup.Key, programGroup);


                foreach (var v in sorted)
                {
                    Session.Add(v);
                }
            }
            catch (Exception e)
            {

            }
        }
        #endregion

    }
}
