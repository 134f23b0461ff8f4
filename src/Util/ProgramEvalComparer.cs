using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Treats rows with the same Ses_name as equal, giving one row per session.
    /// </summary>
    public class ProgramEvalComparer : IEqualityComparer<Program>
    {
        #region IEqualityComparer<Program> Members
        public bool Equals(Program x, Program y)
        {
            //Check whether the compared objects reference the same data. 
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;
            // Ses_name must not be null on x, or this throws.
            return x.Ses_name.Equals(y.Ses_name);
        }
        public int GetHashCode(Program obj)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(obj, null)) return 0;
            int hashProductSes_name = obj.Ses_name.GetHashCode();
            return hashProductSes_name;
        }
        #endregion
    }
}
