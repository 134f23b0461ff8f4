using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Treats rows with the same moderator id as equal, giving one row per moderator.
    /// </summary>
    public class ModComparer : IEqualityComparer<Program>
    {
        #region IEqualityComparer<Program> Members
        public bool Equals(Program x, Program y)
        {
            //Check whether the compared objects reference the same data. 
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;
            // Rows without a moderator all share the same MOD_ID value and collapse into one
            // entry.
            return x.MOD_ID == y.MOD_ID;
        }
        public int GetHashCode(Program obj)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(obj, null)) return 0;
            int hashProductMod_ID = obj.MOD_ID.GetHashCode();
            return hashProductMod_ID;
        }
        #endregion
    }
}
