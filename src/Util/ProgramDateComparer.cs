using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Groups or de-duplicates rows by Prs_date alone, giving one entry per day.
    /// </summary>
    public class ProgramDateComparer : IEqualityComparer<Program>
    {
        #region IEqualityComparer<Program> Members
        public bool Equals(Program x, Program y)
        {
            //Check whether the compared objects reference the same data. 
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;

            //Check whether the programs' properties are equal. 
            return x.Prs_date == y.Prs_date;
        }


        // If Equals() returns true for a pair of objects,
        // GetHashCode must return the same value for these objects.

        public int GetHashCode(Program obj)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(obj, null)) return 0;
            // Consistent with Equals, which compares the same value.
            int hashProductPrs_date = obj.Prs_date.GetHashCode();
            return hashProductPrs_date;
        }

        #endregion
    }
}
