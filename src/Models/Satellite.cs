/*
 * Holds one satellite meeting's fields and formats them as text.
 */
using System;

namespace ALTELIN.Models
{
    public class Satellite
    {
        public double Mee_id { get; set; }
        public string Mee_name {get;set;}
        public string Mee_subtitile { get; set; }
        public string Mee_location { get; set; }
        public string Mee_chairman { get; set; }
        /// <summary>
        /// Dates and times are separate DateTime fields.
        /// </summary>
        public DateTime Mee_fromDate { get; set; }
        public DateTime Mee_toDate { get; set; }
        public DateTime Mee_fromTime { get; set; }
        public DateTime Mee_toTime { get; set; }
        public double Mee_sponsr { get; set; }

        /// <summary>
        /// Joins each field with "\n" and appends the type name. The DateTime and double values use
        /// the current culture's format.
        /// </summary>
        public override string ToString()
        {
            return Mee_id + "\n" +
            Mee_name + "\n" +
             Mee_subtitile + "\n" +
             Mee_location + "\n" +
             Mee_chairman + "\n" +
             Mee_fromDate + "\n" +
             Mee_toDate + "\n" +
             Mee_fromTime + "\n" +
             Mee_toTime + "\n" +
             Mee_sponsr + "\n" +
             base.ToString();
        }

    }
}
