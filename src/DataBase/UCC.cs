using System;
using System.Collections.Generic;
using CultureInfo = System.Globalization.CultureInfo;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ALTELIN.Models;
using ALTELIN.Util;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;

namespace ALTELIN.DataBase
{
    /// <summary>
    /// The data layer: the local store on the platform's SQLite connection, filled from the
    /// congress web server.
    /// </summary>
    public class UCC
    {
        public static readonly UCC INSTANCE = new UCC();

        /// <summary>
        /// Base address of the congress web server, set by the platform before the app starts.
        /// </summary>
        public static Uri ServerAddress { get; set; }

        /// <summary>
        /// One string per day: the day lists, the filters and the group keys all use it.
        /// </summary>
        public const string DAY_FORMAT = "yyyy-MM-dd";

        private SQLiteConnection _db;

        private SQLiteConnection Db
        {
            get { return _db ?? (_db = DependencyService.Get<ISQLite>().GetConnection()); }
        }

        public void CreateTable()
        {
            Db.CreateTable<Program>();
            Db.CreateTable<Exhibitor>();
            Db.CreateTable<Satellite>();
            Db.CreateTable<Calendar>();
            Db.CreateTable<Evaluation>();
            Db.CreateTable<Message>();
            Db.CreateTable<Profile>();
        }

        public bool DataIsPresent()
        {
            return Db.Table<Program>().Count() > 0;
        }

        #region Remote
        private async Task<T> GetFromServer<T>(string path)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var json = await client.GetStringAsync(new Uri(ServerAddress, path));
                    var data = JsonConvert.DeserializeObject<T>(json);
                    if (data == null)
                        throw new JsonException("No data in the answer.");
                    return data;
                }
            }
            catch (Exception)
            {
                throw new DataLoadFromRemoteServerException("The congress data could not be loaded. Please check your internet connection and try again.");
            }
        }

        private void Replace<T>(List<T> rows)
        {
            Db.RunInTransaction(() =>
            {
                Db.DeleteAll<T>();
                Db.InsertAll(rows, false);
            });
        }

        public async Task LoadProgramFromRemoteDB()
        {
            Replace(await GetFromServer<List<Program>>("program"));
        }

        public async Task LoadExhibitorsFromRemoteDB()
        {
            Replace(await GetFromServer<List<Exhibitor>>("exhibitors"));
        }

        public async Task LoadSatelliteFromRemoteDB()
        {
            Replace(await GetFromServer<List<Satellite>>("satellites"));
        }
        #endregion

        #region Program
        private static string Day(DateTime date)
        {
            return date.ToString(DAY_FORMAT, CultureInfo.InvariantCulture);
        }

        private static bool Matches(Program p, string date, string room)
        {
            return (string.IsNullOrEmpty(date) || Day(p.Prs_date) == date)
                && (string.IsNullOrEmpty(room) || p.Cro_name == room);
        }

        private static bool IsSpeaker(Program p, string lnAndfn)
        {
            return p.SpeakLN + " " + p.SpeakFN == lnAndfn;
        }

        /// <summary>
        /// Runs a query on every programme row, then fills in what the rows do not carry: the
        /// session's time span and moderators, the calendar mark and the stored rating.
        /// </summary>
        private Task<List<Program>> QueryProgram(Func<List<Program>, IEnumerable<Program>> query)
        {
            return Task.Run(() =>
            {
                var all = Db.Table<Program>().ToList();
                var calendar = new HashSet<double>(Db.Table<Calendar>().ToList().Select(c => c.Psp_id));
                foreach (var p in all)
                    p.IsinCalendar = calendar.Contains(p.Prs_id);
                var evaluations = Db.Table<Evaluation>().ToList();
                var rows = query(all).ToList();
                foreach (var p in rows)
                {
                    var session = all.Where(s => s.Prs_fk_session == p.Prs_fk_session).ToList();
                    p.MinTime = session.Min(s => s.Prs_FromTime);
                    p.MaxTime = session.Max(s => s.Prs_to_Time);
                    p.ListMod = string.Join(", ", session.Distinct(new ModComparer()).Select(m => m.MODFN + " " + m.MODLN));
                    p.Rating = evaluations.Where(e => e.PRS_ID == p.Prs_id).Select(e => e.note).FirstOrDefault();
                }
                return rows;
            });
        }

        public Task<List<string>> GetDateProgram()
        {
            return Task.Run(() => Db.Table<Program>().ToList().Distinct(new ProgramDateComparer()).Select(p => Day(p.Prs_date)).ToList());
        }

        public Task<List<string>> GetRoomProgram()
        {
            return Task.Run(() => Db.Table<Program>().ToList().Distinct(new RoomComparer()).Select(p => p.Cro_name).ToList());
        }

        /// <summary>
        /// One row per session; with a person ("LN FN"), only the sessions where that person
        /// speaks or moderates.
        /// </summary>
        public Task<List<Program>> GetSessions(string date, string room, string lnAndfnPerson = null)
        {
            return QueryProgram(all => all
                .Where(p => Matches(p, date, room) && (string.IsNullOrEmpty(lnAndfnPerson)
                    || IsSpeaker(p, lnAndfnPerson) || p.MODLN + " " + p.MODFN == lnAndfnPerson))
                .Distinct(new ProgramSesNameComparer()));
        }

        public Task<List<Program>> GetPresentationFromSession(string date, string room, double session)
        {
            return QueryProgram(all => all
                .Where(p => Matches(p, date, room) && p.Prs_fk_session == session)
                .Distinct(new EvalutationPresentationComparer()));
        }

        public Task<List<Program>> GetPresentationsOfSpeaker(string date, string room, string lnAndfnSpeaker)
        {
            return QueryProgram(all => all
                .Where(p => Matches(p, date, room) && IsSpeaker(p, lnAndfnSpeaker))
                .Distinct(new EvalutationPresentationComparer()));
        }

        /// <summary>
        /// One row per speaker; with a psp_id, only the speakers of that presentation.
        /// </summary>
        public Task<List<Program>> GetSpeakers(double? psp_id = null)
        {
            return Task.Run(() => Db.Table<Program>().ToList()
                .Where(p => !string.IsNullOrEmpty(p.SpeakLN) && (psp_id == null || p.Psp_id == psp_id))
                .Distinct(new SpeakerComparer()).ToList());
        }
        #endregion

        #region My congress and evaluation
        /// <summary>
        /// Adds the presentation to "My congress", or takes it out when it is there.
        /// </summary>
        public void SetIsInCalednar(double id)
        {
            if (Db.Find<Calendar>(id) == null)
                Db.Insert(new Calendar { Psp_id = id });
            else
                Db.Delete<Calendar>(id);
        }

        public Task<List<Program>> GetMyCalendar()
        {
            return QueryProgram(all => all
                .Where(p => p.IsinCalendar)
                .Distinct(new EvalutationPresentationComparer()));
        }

        public void InsertOrReplaceEvaluation(Evaluation evaluation)
        {
            evaluation.IsSync = false;
            Db.InsertOrReplace(evaluation);
        }
        #endregion

        #region Exhibitors and satellites
        public Task<List<Exhibitor>> GetExhibitors()
        {
            return Task.Run(() => Db.Table<Exhibitor>().ToList().Distinct(new SponsorComparer()).ToList());
        }

        /// <summary>
        /// Each satellite with the exhibitor that sponsors it, one pair per meeting.
        /// </summary>
        public Task<List<Rel_Sat_Exh>> GetSatellites()
        {
            return Task.Run(() => Db.Table<Satellite>().ToList()
                .Join(Db.Table<Exhibitor>().ToList(), s => s.Mee_sponsr, e => e.PAR_ID,
                    (s, e) => new Rel_Sat_Exh { Satellite = s, Exhibitor = e })
                .Distinct(new SatelliteComparer()).ToList());
        }
        #endregion

        #region News
        public Task<List<Message>> GetNewsFromLocalDB()
        {
            return Task.Run(() => Db.Table<Message>().ToList());
        }

        public Task<int> GetNbNewMessages()
        {
            return Task.Run(() => Db.Table<Message>().Count(m => m.IsNew));
        }

        public void UpdateNewMsg(List<Message> messages)
        {
            foreach (var message in messages)
                message.IsNew = false;
            Db.UpdateAll(messages);
        }

        /// <summary>
        /// Stores the server's messages not stored yet, as new, and returns them; none when the
        /// server cannot be reached.
        /// </summary>
        public async Task<List<Message>> GetNewsFromRemoteDB()
        {
            List<Message> messages;
            try
            {
                messages = await GetFromServer<List<Message>>("news");
            }
            catch (DataLoadFromRemoteServerException)
            {
                return new List<Message>();
            }
            var added = messages.Where(m => Db.Find<Message>(m.IdMessage) == null).ToList();
            foreach (var message in added)
                message.IsNew = true;
            Db.InsertAll(added);
            return added;
        }
        #endregion

        #region Profile
        public Profile GetProfile()
        {
            return Db.Table<Profile>().FirstOrDefault();
        }

        /// <summary>
        /// Asks the server for the profile of a confirmation code and stores it; null when the
        /// code is unknown or the server cannot be reached.
        /// </summary>
        public async Task<Profile> GetProfileFromRemoteDB(int code)
        {
            try
            {
                var profile = await GetFromServer<Profile>("profile/" + code);
                Db.InsertOrReplace(profile);
                return profile;
            }
            catch (DataLoadFromRemoteServerException)
            {
                return null;
            }
        }
        #endregion
    }
}
