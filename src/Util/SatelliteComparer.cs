using System;
using System.Collections.Generic;
using ALTELIN.Models;

namespace ALTELIN.Util
{
    /// <summary>
    /// Two pairs are equal when their satellites share Mee_id, so Distinct keeps one pair per
    /// meeting whatever the exhibitor.
    /// </summary>
    public class SatelliteComparer : IEqualityComparer<Rel_Sat_Exh>
    {
        #region IEqualityComparer<Rel_Sat_Exh> Members
        public bool Equals(Rel_Sat_Exh x, Rel_Sat_Exh y)
        {
            //Check whether the compared objects reference the same data. 
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;
            // Both pairs must carry a Satellite, or this throws.
            return x.Satellite.Mee_id == y.Satellite.Mee_id;
        }
        public int GetHashCode(Rel_Sat_Exh rel)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(rel, null)) return 0;
            int hashSatellitee_id = rel.Satellite.Mee_id.GetHashCode();
            return hashSatellitee_id;
        }
        #endregion

    }
}
