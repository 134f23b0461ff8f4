using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Two rows are the same slot when date, room and start and end times all match, whatever the
    /// speaker.
    /// </summary>
    public class ProgramPresentationComparer : IEqualityComparer<Program>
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
            return DateTime.Compare(x.Prs_date, y.Prs_date) == 0 &&
                   x.Cro_name == y.Cro_name &&
                   DateTime.Compare(x.Prs_FromTime, y.Prs_FromTime) == 0 &&
                   DateTime.Compare(x.Prs_to_Time, y.Prs_to_Time) == 0;
        }


        // If Equals() returns true for a pair of objects
        // then GetHashCode() must return the same value for these objects.

        public int GetHashCode(Program obj)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(obj, null)) return 0;
            // Hashes only the date, a subset of what Equals compares, so equal rows always share a
            // hash; slots on the same day share one hash bucket.
            int hashProductPrsFromTime = obj.Prs_date.GetHashCode();
            return hashProductPrsFromTime;
        }

        #endregion
    }
}
