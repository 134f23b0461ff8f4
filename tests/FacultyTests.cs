/*
 * Checks the faculty pages: the speaker list grouped by initial and its search, a speaker's
 * sessions and presentations, and the links to them from the programme. OpenFaculty builds the
 * page under a platform inside a NavigationPage and waits until it stops being busy. Rows, Items
 * and Keys read a list as shown, as its bound items, and as its group keys. WithProgram serves an
 * edited program.json, reloads, runs the test, then serves and reloads the original in a finally,
 * so a failing assertion still leaves the programme as the other tests expect it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTELIN.Util;
using ALTELIN.ViewModels;
using ALTELIN.Views;
using Xamarin.Forms;
using Xunit;
using static ALTELIN.Tests.Congress;

namespace ALTELIN.Tests
{
    public class FacultyTests
    {
        public FacultyTests()
        {
            Ready().Wait();
        }

        /// <summary>
        /// The texts of each row's labels, as the page shows them.
        /// </summary>
        private static List<string> Rows(ListView list)
        {
            // Each row is a ViewCell, and its label texts are joined with " | ", for example
            // "Smith John | London, United Kingdom".
            return Cells(list).Select(c => string.Join(" | ", Find<Label>(((ViewCell)c).View).Select(l => l.Text))).ToList();
        }

        private static List<ProgramVM> Items(ListView list)
        {
            // A grouped list binds groups of ProgramVM, flattened here in group order; an
            // ungrouped list binds ProgramVM directly.
            return list.IsGroupingEnabled
                ? ((IEnumerable<Grouping<string, ProgramVM>>)list.ItemsSource).SelectMany(g => g).ToList()
                : ((IEnumerable<ProgramVM>)list.ItemsSource).ToList();
        }

        private static List<string> Keys(ListView list)
        {
            // The cast holds only for grouped lists, so Keys is used on the speaker list only.
            return ((IEnumerable<Grouping<string, ProgramVM>>)list.ItemsSource).Select(g => g.Key).ToList();
        }

        /// <summary>
        /// Runs the test on the server's programme changed by change, then serves and loads the
        /// programme as it was.
        /// </summary>
        private static async Task WithProgram(Func<string, string> change, Func<Task> test)
        {
            string program = Path.Combine(ServerData, "program.json");
            string served = File.ReadAllText(program);
            File.WriteAllText(program, change(served));
            try
            {
                await Load();
                await test();
            }
            finally
            {
                File.WriteAllText(program, served);
                await Load();
            }
        }

        private static async Task<Faculty> OpenFaculty(string platform = "Android")
        {
            Faculty page;
            using (On(platform))
            {
                page = new Faculty();
            }
            // The wrapper gives the page a navigation stack to push speakers onto; a test reads it
            // back as the page's Parent.
            new NavigationPage(page);
            await Until(() => !page.IsBusy);
            return page;
        }

        [Fact]
        public async Task FacultyListsEverySpeakerOnceByInitialWithCityAndSearchesOnIOS()
        {
            var page = await OpenFaculty("iOS");
            var list = Find<ListView>(page).Single();

            // Eight initials and eight rows: each speaker is listed once, and here each initial
            // holds one speaker.
            Assert.Equal(new[] { "D", "G", "L", "N", "R", "S", "T", "W" }, Keys(list));
            Assert.Equal(8, Rows(list).Count);
            Assert.Contains("Smith John | London, United Kingdom", Rows(list));
            var search = Find<SearchBar>(page).Single();
            // The lower-case "we" keeps Weber, so the last-name match ignores case.
            search.Text = "we";
            Assert.Equal(new[] { "Weber Lukas | Berlin, Germany" }, Rows(list));
            search.Text = "";
            Assert.Equal(8, Rows(list).Count);
        }

        [Fact]
        public async Task APresentationOpensTheFacultyOfItsSpeakersOnly()
        {
            var navigation = new NavigationPage(new ProgramLvl2(string.Empty, string.Empty, string.Empty, 1));
            await Until(() => !navigation.CurrentPage.IsBusy);
            var presentations = Find<ListView>(navigation.CurrentPage).Single();

            // Selecting a presentation pushes a Faculty page limited to that presentation's
            // speakers, here two.
            presentations.SelectedItem = Items(presentations).Single(p => p.PRS_NAME == "Sepsis in 2016: what has changed");

            var faculty = Assert.IsType<Faculty>(Top(navigation));
            await Until(() => !faculty.IsBusy);
            Assert.Equal(new[] { "Garcia Maria | Madrid, Spain", "Weber Lukas | Berlin, Germany" }, Rows(Find<ListView>(faculty).Single()));
        }

        [Fact]
        public async Task ASpeakerShowsSessionsAndPresentationsAndASessionOpensItsPresentations()
        {
            var faculty = await OpenFaculty();
            var navigation = (NavigationPage)faculty.Parent;
            var list = Find<ListView>(faculty).Single();

            // Selecting a speaker pushes FacultySpeaker, titled with the last name followed by the
            // first name.
            list.SelectedItem = Items(list).Single(p => p.SpeakLN == "Smith");

            var speaker = Assert.IsType<FacultySpeaker>(Top(navigation));
            Assert.Equal("Smith John", speaker.Title);
            await Until(() => !speaker.IsBusy);
            var lists = Find<ListView>(speaker);
            // The first list holds the speaker's sessions with room and date. The second holds the
            // speaker's presentations, whose date also carries the weekday.
            Assert.Equal(new[]
            {
                "Opening Session | Auditorium | 2016-03-15, 09:00 - 10:30",
                "Airway Management | Room 211 | 2016-03-15, 11:00 - 12:00",
                "Closing Session | Auditorium | 2016-03-17, 15:00 - 15:30"
            }, Rows(lists[0]));
            Assert.Equal(new[]
            {
                "Welcome and congress overview | Auditorium | Tuesday 2016-03-15, 09:00 - 09:20",
                "Video laryngoscopy | Room 211 | Tuesday 2016-03-15, 11:30 - 12:00",
                "Awards and farewell | Auditorium | Thursday 2016-03-17, 15:00 - 15:30"
            }, Rows(lists[1]));

            // Selecting the second session, Airway Management, pushes ProgramLvl2. The wait covers
            // both the push and its load; the page then lists that session's two presentations.
            lists[0].SelectedItem = Items(lists[0])[1];

            await Until(() => Top(navigation) is ProgramLvl2 && !Top(navigation).IsBusy);
            Assert.Equal(new[] { "Difficult airway algorithms", "Video laryngoscopy" },
                Items(Find<ListView>(Top(navigation)).Single()).Select(p => p.PRS_NAME));
        }

        /// <summary>
        /// A programme row without a speaker (a discussion), a lower-case last name and two
        /// names under one initial.
        /// </summary>
        [Fact]
        public Task SpeakersGroupByTheUpperInitialInNameOrderAndSearchKeepsTheLastNamePrefix()
        {
            // The first Replace adds a "Discussion" row with no speaker fields, which must add no
            // speaker and no group. "van Dijk" is a lower-case name, expected under V. Rossi
            // becomes Schmidt, so R goes away and S holds two names in name order.
            return WithProgram(p => p.Replace("[", "[{\"Psp_id\": 5013, \"Prs_id\": 113, \"Prs_fk_session\": 4, \"Prs_name\": \"Discussion\", \"Ses_name\": \"Cardiac Output\", \"MOD_ID\": 2},")
                .Replace("\"SpeakLN\": \"Tanaka\"", "\"SpeakLN\": \"van Dijk\"")
                .Replace("\"SpeakLN\": \"Rossi\"", "\"SpeakLN\": \"Schmidt\""), async () =>
            {
                var page = await OpenFaculty("iOS");
                var list = Find<ListView>(page).Single();
                var search = Find<SearchBar>(page).Single();

                Assert.Equal(new[] { "D", "G", "L", "N", "S", "V", "W" }, Keys(list));
                Assert.Equal(new[] { "Schmidt", "Smith" }, Items(list).Where(s => s.SpeakLN.StartsWith("S")).Select(s => s.SpeakLN));
                // Row colours alternate over the flattened list, COLOR_PAIR at even positions and
                // COLOR_IMPAIR at odd ones, so the eight rows give four of each.
                var colors = Items(list).Select(s => s.ColorCell).ToList();
                Assert.Equal(Enumerable.Range(0, 8).Select(i => i % 2 == 0 ? StyleApp.COLOR_PAIR : StyleApp.COLOR_IMPAIR), colors);

                // "s" keeps Schmidt and Smith. "V" keeps only the V group. "mith" occurs in Smith
                // but is not a prefix, so nothing is left. A blank text restores all eight
                // speakers.
                search.Text = "s";
                Assert.Equal(new[] { "Schmidt Nadia", "Smith John" }, Items(list).Select(s => s.SpeakerLNAndFN));
                search.Text = "V";
                Assert.Equal(new[] { "V" }, Keys(list));
                search.Text = "mith";
                Assert.Empty(Items(list));
                search.Text = "  ";
                Assert.Equal(8, Items(list).Count);
            });
        }

        [Fact]
        public Task ASpeakerWhoAlsoModeratesHasThoseSessionsButOnlyOwnPresentations()
        {
            // The session's moderator is replaced by a speaker who already presents. That
            // speaker's sessions then include the moderated session, while the presentations list
            // keeps only the one he speaks in.
            return WithProgram(p => p.Replace("\"MODFN\": \"Tom\", \"MODLN\": \"Jansen\"", "\"MODFN\": \"Erik\", \"MODLN\": \"Larsen\""), async () =>
            {
                var navigation = new NavigationPage(new FacultySpeaker(string.Empty, string.Empty, "Larsen Erik"));
                await Until(() => !navigation.CurrentPage.IsBusy);
                var lists = Find<ListView>(navigation.CurrentPage);

                Assert.Equal(new[] { "Airway Management", "Ventilation" }, Items(lists[0]).Select(s => s.SES_NAME));
                Assert.Equal(new[] { "Difficult airway algorithms" }, Items(lists[1]).Select(p => p.PRS_NAME));
            });
        }
    }
}
