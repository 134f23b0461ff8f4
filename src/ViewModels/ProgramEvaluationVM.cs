/*
 * Holds a program's rating; each change saves an evaluation to the local database on a background
 * task, then raises a property-changed notification.
 */
using ALTELIN.Models;
using ALTELIN.DataBase;
using System.Threading.Tasks;
using System;

namespace ALTELIN.ViewModels
{
    public class ProgramEvaluationVM : ProgramVM
    {
        private int _rating;
        
        public ProgramEvaluationVM(ALTELIN.Models.Program program) : base(program) { _rating = program.Rating; }

        public int Rating
        {
            get { return _rating; }
            set
            {
                // Setting the same value returns early, so no database write or notification
                // happens.
                if (Rating == value) return;
                _rating = value;
                // Not awaited, so the notification below can fire before the save finishes.
                UpdateRatingInLocalDB();
                NotifyPropertyChanged("Rating");
            }
        }

        private async void UpdateRatingInLocalDB()
        {
           await Task.Run(() =>
            {
                try
                {
                    // Rating is read when the task runs, so a newer value may be saved.
                    ALTELIN.Models.Evaluation evaluation = new ALTELIN.Models.Evaluation() { note = Rating, PRS_ID = PRS_ID };
                    UCC.INSTANCE.InsertOrReplaceEvaluation(evaluation);
                }
                catch (Exception) { }
                
            });
        }
    }
}
