using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Treats presentations with the same Prs_name as equal, so Distinct yields one row per talk.
    /// </summary>
    public class EvalutationPresentationComparer : IEqualityComparer<Program>
    {
        #region IEqualityComparer<Program> Members
        public bool Equals(Program x, Program y)
        {
            //Check whether the compared objects reference the same data. 
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;
            // Prs_name must not be null on x, or this throws.
            return x.Prs_name.Equals(y.Prs_name);
        }
        public int GetHashCode(Program obj)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(obj, null)) return 0;
            // A null Prs_name throws here, so rows without a name cannot be hashed.
            int hashProductPrs_name= obj.Prs_name.GetHashCode();
            return hashProductPrs_name;
        }
        #endregion
    }
}
