using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Treats rows with the same SPEAK_ID as equal, giving one row per speaker.
    /// </summary>
    public class SpeakerComparer:IEqualityComparer<Program>
    {
        #region IEqualityComparer<Program> Members
        public bool Equals(Program x, Program y)
        {
            //Check whether the compared objects reference the same data. 
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;
            return x.SPEAK_ID== y.SPEAK_ID;
        }
        public int GetHashCode(Program obj)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(obj, null)) return 0;
            int hashProductSPEAK_ID = obj.SPEAK_ID.GetHashCode();
            return hashProductSPEAK_ID;
        }
        #endregion

    }
}
