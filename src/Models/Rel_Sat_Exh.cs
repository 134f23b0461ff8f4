/*
 * Pairs one Satellite with one Exhibitor. SatelliteComparer compares pairs only by
 * Satellite.Mee_id.
 */
namespace ALTELIN.Models
{
    public class Rel_Sat_Exh
    {
        public Satellite Satellite { get; set; }
        public Exhibitor Exhibitor { get; set; }
    }
}
