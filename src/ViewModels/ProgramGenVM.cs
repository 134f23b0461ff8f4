/*
 * Adds a sorted list of speaker names to the filters it inherits, with SpeakerIndex as the
 * selection. Each name is built as last name then first name, from one programme row per speaker.
 */
using ALTELIN.DataBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ALTELIN.ViewModels
{
    /// <summary>
    /// The programme's filters: the days and rooms of EvaluationVM, and the speakers, each list
    /// with the " - " entry meaning "any".
    /// </summary>
    public class ProgramGenVM : EvaluationVM
    {
        public ObservableCollection<String> ObsvSpeaker { get; set; } = new ObservableCollection<String>();

        public ProgramGenVM()
        {
            SpeakerIndex = 0;
            LoadSpeaker();
        }

        private async void LoadSpeaker()
        {
            try
            {
                ObsvSpeaker.Clear();

                List<String> list = (await UCC.INSTANCE.GetSpeakers()).Select(p => new ProgramVM(p).SpeakerLNAndFN).ToList();

                // The entry is added before the sort, so the default string comparison orders it
                // among the names; SpeakerIndex is then reset to 0, which selects whatever sorts
                // first.
                list.Add(" - ");
                list.Sort();
                foreach (String v in list)
                {
                    ObsvSpeaker.Add(v);
                }

                SpeakerIndex = 0;
            }
            catch (Exception e)
            {

            }
        }

        private int _speakerIndex;
        public int SpeakerIndex
        {
            get { return _speakerIndex; }
            set
            {
                _speakerIndex = value;

                NotifyPropertyChanged("SpeakerIndex");
            }
        }
    }
}
