/*
 * SQLite row with only a primary-key id, so each Psp_id is stored once.
 */
using SQLite;

namespace ALTELIN.Models
{
    public class Calendar
    {
        [PrimaryKey]
        public double Psp_id { get; set; }
    }
}
