using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Treats rows with the same room name as equal, giving one row per room.
    /// </summary>
    public class RoomComparer : IEqualityComparer<Program>
    {
        #region IEqualityComparer<Program> Members
        public bool Equals(Program x, Program y)
        {
            //Check whether the compared objects reference the same data. 
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;
            return x.Cro_name == y.Cro_name;
        }
        public int GetHashCode(Program obj)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(obj, null)) return 0;
            // A row with a null Cro_name throws here.
            int hashProductCro_name = obj.Cro_name.GetHashCode();
            return hashProductCro_name;
        }
        #endregion
    }
}
