using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Treats exhibitors with the same PAR_ID as equal, so one company with several stands appears
    /// once.
    /// </summary>
    public class SponsorComparer:IEqualityComparer<Exhibitor>
    {
        #region IEqualityComparer<Exhibitor> Members
        public bool Equals(Exhibitor x, Exhibitor y)
        {
            //Check whether the compared objects reference the same data. 
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;
            return x.PAR_ID ==y.PAR_ID;
        }
        public int GetHashCode(Exhibitor obj)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(obj, null)) return 0;
            int hashProductPar_ID= obj.PAR_ID.GetHashCode();
            return hashProductPar_ID;
        }
        #endregion
    }
}
