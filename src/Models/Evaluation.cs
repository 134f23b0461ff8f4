/*
 * SQLite row holding an integer note per PRS_ID, plus a flag for whether it has been synced.
 */
using SQLite;

namespace ALTELIN.Models
{
    public class Evaluation
    {
        [PrimaryKey]
        public double PRS_ID { get; set; }
        public int note { get; set; }

        public bool IsSync { get; set; }
    }
}
