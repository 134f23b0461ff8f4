/*
 * Flat record for one presentation slot. It combines session, room, speaker and moderator fields,
 * plus calendar and rating state. The comparers in ALTELIN.Util each treat two Program records as
 * equal on one key. That key is Prs_name, Ses_name, Cro_name, Prs_date, MOD_ID or SPEAK_ID.
 * ProgramPresentationComparer instead matches date, room and both times, but hashes only Prs_date.
 * Distinct or grouping with one of these comparers collapses rows that share the key.
 */
using System;
using SQLite;

namespace ALTELIN.Models
{
    public class Program
    {
        
        public double Psp_id{get;set;}
        public double Prs_id{get;set;}
        public double Sem_id{get;set;}
        public DateTime Prs_date{get;set;}
        /// <summary>
        /// Prs_fk_Room and Prs_fk_session are doubles, like the other ids here.
        /// </summary>
        public double Prs_fk_Room{get;set;}
        public double Prs_fk_session{get;set;}
        public DateTime Prs_FromTime{get;set;}
        public DateTime Prs_to_Time{get;set;}
        public string Prs_name {get;set;}
        public string Ses_name {get;set;}
        public string Sef_name {get;set;}
        public string Cro_name {get;set;}
        public double SPEAKDOCSPEAKPROF { get; set; }
        public double F14 { get; set; }
        public string SpeakFN { get; set; }
        public string SpeakLN { get; set; }
        public string SPEAKCITYSPEAKCOUNTRY { get; set; }
        public string F18 { get; set; }
        public string MODFN { get; set; }
        public string MODLN { get; set; }
        public string MODCITY { get; set; }
        public string MODCOUNTRY { get; set; }
        public double MOD_DOCMOD_PROF { get; set; }
        public double F24 { get; set; }
        public double SPEAK_ID { get; set; }
        public double MOD_ID { get; set; }
        public double psp_id1 { get; set; }
        public string ListMod{get;set;}
        public bool IsinCalendar {get;set;}
        public int Rating { get; set; }

        public DateTime MaxTime { get; set; }
        public DateTime MinTime { get; set; }

       
    }
}
