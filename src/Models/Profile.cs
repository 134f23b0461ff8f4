/*
 * SQLite row describing one profile, keyed by its integer barcode.
 */
using SQLite;

namespace ALTELIN.Models
{
    public class Profile
    {
        [PrimaryKey]
        public int ProfileBarcode { get; set; }
        public string ProfileTitle { get; set; }
        public string ProfileLname { get; set; }
        public string ProfileFName { get; set; }
        public string ProfileOrga { get; set; }

    }
}
