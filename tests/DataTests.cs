using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTELIN.DataBase;
using ALTELIN.Models;
using Xunit;
using static ALTELIN.Tests.Congress;

namespace ALTELIN.Tests
{
    public class DataTests
    {
        public DataTests()
        {
            Ready().Wait();
        }

        [Fact]
        public async Task SessionsAndPresentationsComeOnceWithTheirSpanAndModerators()
        {
            var sessions = await UCC.INSTANCE.GetSessions(null, null);
            Assert.Equal(new[] { "Opening Session", "Airway Management", "Brain Monitoring", "Cardiac Output", "Ventilation", "Closing Session" },
                sessions.Select(s => s.Ses_name));

            var opening = sessions[0];
            Assert.Equal(new DateTime(2016, 3, 15, 9, 0, 0), opening.MinTime);
            Assert.Equal(new DateTime(2016, 3, 15, 10, 30, 0), opening.MaxTime);
            Assert.Equal("Anna Keller, Pierre Martin", opening.ListMod);

            var presentations = await UCC.INSTANCE.GetPresentationFromSession("", "", opening.Prs_fk_session);
            Assert.Equal(new[] { 101.0, 102, 103 }, presentations.Select(p => p.Prs_id));
        }

        [Fact]
        public async Task FiltersNarrowByDayRoomAndPersonAndEmptyOnesKeepAll()
        {
            var days = await UCC.INSTANCE.GetDateProgram();
            Assert.Equal(new[] { "2016-03-15", "2016-03-16", "2016-03-17" }, days);
            Assert.Equal(new[] { "Auditorium", "Room 211", "Room 313" }, (await UCC.INSTANCE.GetRoomProgram()).OrderBy(r => r));

            Assert.Equal(2, (await UCC.INSTANCE.GetSessions(days[0], "")).Count);
            Assert.Equal("Opening Session", (await UCC.INSTANCE.GetSessions(days[0], "Auditorium")).Single().Ses_name);
            Assert.Empty(await UCC.INSTANCE.GetSessions(days[0], "Room 313"));
            Assert.Equal(new[] { "Opening Session", "Airway Management", "Closing Session" },
                (await UCC.INSTANCE.GetSessions("", "", "Smith John")).Select(s => s.Ses_name));
            Assert.Equal(new[] { "Opening Session", "Brain Monitoring", "Closing Session" },
                (await UCC.INSTANCE.GetSessions("", "", "Keller Anna")).Select(s => s.Ses_name));
            Assert.Empty(await UCC.INSTANCE.GetPresentationFromSession(days[1], "", 1));
        }

        [Fact]
        public async Task MyCongressTogglesAndMarksTheProgramme()
        {
            UCC.INSTANCE.SetIsInCalednar(112);
            var mine = await UCC.INSTANCE.GetMyCalendar();
            Assert.True(mine.Single(p => p.Prs_id == 112).IsinCalendar);
            Assert.True((await UCC.INSTANCE.GetPresentationFromSession("", "", 6)).Single().IsinCalendar);

            UCC.INSTANCE.SetIsInCalednar(112);
            Assert.DoesNotContain(await UCC.INSTANCE.GetMyCalendar(), p => p.Prs_id == 112);
            Assert.False((await UCC.INSTANCE.GetPresentationFromSession("", "", 6)).Single().IsinCalendar);
        }

        [Fact]
        public async Task AStoredRatingComesBackWithThePresentation()
        {
            UCC.INSTANCE.InsertOrReplaceEvaluation(new Evaluation { PRS_ID = 112, note = 4 });
            UCC.INSTANCE.InsertOrReplaceEvaluation(new Evaluation { PRS_ID = 112, note = 2 });

            Assert.Equal(2, (await UCC.INSTANCE.GetPresentationFromSession("", "", 6)).Single().Rating);
        }

        [Fact]
        public async Task ANewsRefreshStoresOnlyTheMessagesNotStoredYet()
        {
            string news = Path.Combine(ServerData, "news.json");
            string served = File.ReadAllText(news);
            await UCC.INSTANCE.GetNewsFromRemoteDB();
            var id = Guid.NewGuid();
            File.WriteAllText(news, served.Replace("[", "[{\"IdMessage\": \"" + id + "\", \"DateAdd\": \"2016-03-17T08:00:00\", \"Msg\": \"Last day\"},"));
            try
            {
                var added = await UCC.INSTANCE.GetNewsFromRemoteDB();

                Assert.Equal(id, added.Single().IdMessage);
                Assert.True((await UCC.INSTANCE.GetNewsFromLocalDB()).Single(m => m.IdMessage == id).IsNew);
                Assert.Empty(await UCC.INSTANCE.GetNewsFromRemoteDB());
            }
            finally
            {
                File.WriteAllText(news, served);
            }
        }

        [Fact]
        public async Task AnUnknownProfileCodeFindsNothing()
        {
            Assert.Null(await UCC.INSTANCE.GetProfileFromRemoteDB(1));
        }

        [Fact]
        public async Task AFailedLoadThrowsAndKeepsTheStoredData()
        {
            var address = UCC.ServerAddress;
            UCC.ServerAddress = new Uri("http://127.0.0.1:" + FreePort() + "/");
            try
            {
                await Assert.ThrowsAsync<DataLoadFromRemoteServerException>(UCC.INSTANCE.LoadProgramFromRemoteDB);
                await Assert.ThrowsAsync<DataLoadFromRemoteServerException>(UCC.INSTANCE.LoadExhibitorsFromRemoteDB);
                await Assert.ThrowsAsync<DataLoadFromRemoteServerException>(UCC.INSTANCE.LoadSatelliteFromRemoteDB);
            }
            finally
            {
                UCC.ServerAddress = address;
            }
            Assert.True(UCC.INSTANCE.DataIsPresent());

            string satellites = Path.Combine(ServerData, "satellites.json");
            string served = File.ReadAllText(satellites);
            File.WriteAllText(satellites, "null");
            try
            {
                await Assert.ThrowsAsync<DataLoadFromRemoteServerException>(UCC.INSTANCE.LoadSatelliteFromRemoteDB);
            }
            finally
            {
                File.WriteAllText(satellites, served);
            }
            Assert.Equal(3, (await UCC.INSTANCE.GetSatellites()).Count);
        }
    }
}
