using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Same equality as ProgramEvalComparer, but == accepts a null Ses_name on either side.
    /// </summary>
    public class ProgramSesNameComparer : IEqualityComparer<Program>
    {
        #region IEqualityComparer<Program> Members
        public bool Equals(Program x, Program y)
        {
            //Check whether the compared objects reference the same data. 
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;
            return x.Ses_name== y.Ses_name;
        }
        public int GetHashCode(Program obj)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(obj, null)) return 0;
            // A null Ses_name still throws here.
            int hashProductSesName = obj.Ses_name.GetHashCode();
            return hashProductSesName;
        }
        #endregion
    }
}
