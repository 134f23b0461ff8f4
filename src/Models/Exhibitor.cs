/*
 * Holds one exhibitor's fields, which are plain strings and doubles.
 */
namespace ALTELIN.Models
{
    /// <summary>
    /// SponsorComparer treats two exhibitors as equal when their PAR_ID values match, whatever the
    /// other fields hold.
    /// </summary>
    public class Exhibitor
    {
        public string STAND_NUM { get; set; }
        public double PAR_ID{get;set;}
        public string SOCIETE {get;set;}
        public double PROFILE_ID {get;set;}
        public string PROFILE {get;set;}
        public string LOGO {get;set;}
        public string URL {get;set;}
        public string F8 { get; set; }
        public string DESCRIPTION { get; set; }
        public string LIST_STAND { get; set; }

        /// <summary>
        /// Joins every field with "\n" and ends with object.ToString(), which is the full type
        /// name. A null string field adds an empty line. Doubles are formatted with the current
        /// culture, so PAR_ID 12.5 may print as "12,5".
        /// </summary>
        public override string ToString()
        {
            return STAND_NUM + "\n" +
             PAR_ID + "\n" +
             SOCIETE + "\n" +
             PROFILE_ID + "\n" +
             PROFILE + "\n" +
             LOGO + "\n" +
             URL + "\n" +
             F8 + "\n" +
             DESCRIPTION + "\n" +
             LIST_STAND + "\n" +
             base.ToString();
        }
    }
}
