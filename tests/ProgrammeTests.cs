/*
 * Tests for the programme, rooms, personal calendar and evaluation pages. Each test builds real
 * pages or view models, drives them through their pickers, buttons, list selections, search bars
 * and context actions, and checks the rows and groups they show. The shared helpers below all wait
 * for the view model to stop being busy before reading cells. Tests that change shared state
 * restore it in a finally block: the calendar membership, a rating, or the served program file.
 * This lets the other tests keep seeing the same store.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ALTELIN.DataBase;
using ALTELIN.ViewModels;
using ALTELIN.Views;
using Xamarin.Forms;
using Xunit;
using static ALTELIN.Tests.Congress;

namespace ALTELIN.Tests
{
    public class ProgrammeTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so the blocking Ready call runs before each
        /// test in this class.
        /// </summary>
        public ProgrammeTests()
        {
            Ready().Wait();
        }

        /// <summary>
        /// The cells of the page's list once its view model has loaded.
        /// </summary>
        private static async Task<List<Cell>> Rows(Page page)
        {
            // Reading cells while the view model is still busy would see a partly filled list.
            await Until(() => !page.IsBusy);
            // Single throws unless the page holds exactly one ListView, so a page with a second
            // list fails here rather than being read from the wrong list.
            return Cells(Find<ListView>(page).Single());
        }

        private static List<string> Texts(Cell cell)
        {
            // The order of the texts is the order in which Find returns the labels, and the tests
            // index into it by position.
            return Find<Label>(cell).Select(l => l.Text).ToList();
        }

        /// <summary>
        /// The count includes the leading " - " entry. For example, 9 on the programme page is the
        /// dash plus eight speakers, and 4 on the evaluation page is the dash plus three entries.
        /// </summary>
        private static async Task<List<BindablePicker>> Pickers(Page page, int count)
        {
            var pickers = Find<BindablePicker>(page);
            // The pickers are found before waiting, so the condition keeps re-reading the same
            // picker objects as their items fill in. Requiring more than one item in each picker
            // stops the wait from ending while a picker still holds only the dash.
            await Until(() => pickers.Last().Items.Count == count && pickers.All(p => p.SelectedIndex == 0 && p.Items.Count > 1));
            return pickers;
        }

        private static void Pick(BindablePicker picker, string item)
        {
            // IndexOf gives -1 for an item not in the list, which would leave the picker with no
            // selection rather than fail.
            picker.SelectedIndex = picker.Items.IndexOf(item);
        }

        private static bool InCalendar(double prs_id)
        {
            // Result blocks on the store call, so this helper can be used in synchronous
            // assertions and finally blocks.
            return UCC.INSTANCE.GetMyCalendar().Result.Any(p => p.Prs_id == prs_id);
        }

        [Fact]
        public async Task ProgramShowsSessionsByDayThenPresentationsThenSpeakers()
        {
            // The programme page has three pickers (day, room, speaker) and one search button that
            // pushes the sessions page.
            var navigation = new NavigationPage(new Views.Program());
            var pickers = await Pickers(navigation.CurrentPage, 9);
            Assert.Equal(new[] { " - ", "2016-03-15", "2016-03-16", "2016-03-17" }, pickers[0].Items);
            Assert.Equal(new[] { " - ", "Auditorium", "Room 211", "Room 313" }, pickers[1].Items);
            Assert.Equal(new[] { " - ", "Dubois Sophie", "Garcia Maria", "Larsen Erik", "Novak Olga", "Rossi Nadia", "Smith John", "Tanaka Hiroshi", "Weber Lukas" }, pickers[2].Items);

            Click(Find<Button>(navigation.CurrentPage).Single());
            var sessions = Top(navigation);
            var rows = await Rows(sessions);
            // Sessions are grouped by day, and each group key is the day text.
            Assert.Equal(new[] { "2016-03-15", "2016-03-16", "2016-03-17" }, ((ProgramPresentationVM)sessions.BindingContext).Obsv.Select(g => g.Key));
            Assert.Equal(new[] { "Opening Session", "Auditorium", "09:00 - 10:30" }, Texts(rows[0]));
            Assert.Equal(new[] { "Opening Session", "Airway Management", "Brain Monitoring", "Cardiac Output", "Ventilation", "Closing Session" }, rows.Select(r => Texts(r)[0]));

            // Setting SelectedItem on the list is what pushes the next level, so the test reads
            // the new top page straight after.
            Find<ListView>(sessions).Single().SelectedItem = rows[0].BindingContext;
            var presentations = Top(navigation);
            Assert.IsType<ProgramLvl2>(presentations);
            rows = await Rows(presentations);
            Assert.Equal(new[] { "Welcome and congress overview", "Sepsis in 2016: what has changed", "Fluid therapy revisited" }, rows.Select(r => Texts(r)[0]));
            // The last label is empty because this presentation is not in the calendar. The
            // calendar test shows the same label reading "In my congress" once it is added.
            Assert.Equal(new[] { "Sepsis in 2016: what has changed", "Auditorium", "Tuesday 2016-03-15, 09:20 - 10:00", "Anna Keller, Pierre Martin", "" }, Texts(rows[1]));

            Find<ListView>(presentations).Single().SelectedItem = rows[1].BindingContext;
            var faculty = Top(navigation);
            Assert.IsType<Faculty>(faculty);
            await Until(() => !faculty.IsBusy);
            Assert.Equal(new[] { "Garcia Maria", "Weber Lukas" }, ((SpeakerVM)faculty.BindingContext).Obsv.SelectMany(g => g).Select(p => p.SpeakerLNAndFN));
        }

        [Fact]
        public async Task RoomsShowTheirSessionCountAndOpenAgainAfterComingBack()
        {
            var navigation = new NavigationPage(new ProgrammeSearchPlace("", "", ""));
            var rows = await Rows(navigation.CurrentPage);
            // Each room row holds the room name and its session count, joined here by a space.
            Assert.Equal(new[] { "Auditorium 3", "Room 211 2", "Room 313 1" }, rows.Select(r => string.Join(" ", Texts(r))));

            var list = Find<ListView>(navigation.CurrentPage).Single();
            for (int i = 0; i < 2; i++)
            {
                list.SelectedItem = rows[1].BindingContext;
                // The selection is cleared as soon as the page is pushed. Because of that,
                // selecting the same room again on the second pass still opens the sessions page
                // after PopAsync.
                Assert.Null(list.SelectedItem);
                var sessions = await Rows(Top(navigation));
                Assert.Equal(new[] { "Airway Management", "Ventilation" }, sessions.Select(r => Texts(r)[0]));
                await navigation.PopAsync();
            }
        }

        [Fact]
        public async Task MyCongressTakesAPresentationInAndOutFromEitherPage()
        {
            // The test relies on presentation 108 starting outside the calendar.
            Assert.False(InCalendar(108));
            try
            {
                // The int argument selects the session whose first presentation is 108.
                var cell = (await Rows(new ProgramLvl2("", "", "", 4)))[0];
                Assert.Equal("Add to my congress", cell.ContextActions.Single().Text);
                Activate(cell.ContextActions.Single());
                Assert.Equal("In my congress", Texts(cell).Last());

                var calendar = new Views.Calendar();
                var rows = await Rows(calendar);
                Assert.Equal("2016-03-16", ((CalendarVM)calendar.BindingContext).Obsv.Single(g => g.Any(p => p.PRS_ID == 108)).Key);
                var inCalendar = rows.Single(r => ((ProgramVM)r.BindingContext).PRS_ID == 108);
                Activate(inCalendar.ContextActions.Single());
                Assert.DoesNotContain(((CalendarVM)calendar.BindingContext).Obsv.SelectMany(g => g), p => p.PRS_ID == 108);

                cell = (await Rows(new ProgramLvl2("", "", "", 4)))[0];
                Assert.Equal("", Texts(cell).Last());
                Activate(cell.ContextActions.Single());
                // The context action text switches to the remove wording after adding, and a
                // second activation takes the presentation out again.
                Assert.Equal("Remove to my congress", cell.ContextActions.Single().Text);
                Activate(cell.ContextActions.Single());
                Assert.Equal("", Texts(cell).Last());
                Assert.DoesNotContain(await Rows(new Views.Calendar()), r => ((ProgramVM)r.BindingContext).PRS_ID == 108);
            }
            finally
            {
                // Only toggles back when 108 is still in the calendar, so a test that failed
                // halfway leaves the store as it found it.
                if (InCalendar(108))
                    UCC.INSTANCE.SetIsInCalednar(108);
            }
        }

        [Fact]
        public async Task EvaluationListsSessionsSearchesThemAndKeepsTheStars()
        {
            var navigation = new NavigationPage(new Views.Evaluation());
            var pickers = await Pickers(navigation.CurrentPage, 4);
            Pick(pickers[0], "2016-03-17");
            Click(Find<Button>(navigation.CurrentPage).Single());
            var sessions = Top(navigation);
            // Picking one day leaves two sessions on the evaluation list.
            Assert.Equal(new[] { "Closing Session", "Ventilation" }, (await Rows(sessions)).Select(r => Texts(r)[0]));

            var search = Find<SearchBar>(sessions).Single();
            search.Text = "vEn";
            // Matching ignores case: "vEn" finds only "Ventilation".
            Assert.Equal(new[] { "Ventilation" }, Cells(Find<ListView>(sessions).Single()).Select(r => Texts(r)[0]));
            search.Text = "tion";
            // "Ventilation" contains "tion" yet the list is empty. This shows a search term has to
            // match from the start of the name, not anywhere in it.
            Assert.Empty(Cells(Find<ListView>(sessions).Single()));
            search.Text = "";
            var rows = Cells(Find<ListView>(sessions).Single());
            Assert.Equal(2, rows.Count);
            // Inside this block the session page is built as on iOS, where it has no search bar.
            using (On("iOS"))
                Assert.Empty(Find<SearchBar>(new EvalutationSession("", "")));

            Find<ListView>(sessions).Single().SelectedItem = rows[1].BindingContext;
            rows = await Rows(Top(navigation));
            Assert.Equal(new[] { "Lung protective ventilation", "Weaning strategies" }, rows.Select(r => Texts(r)[2]));
            var viewModel = (ProgramEvaluationVM)rows[0].BindingContext;
            // The new note always differs from the current rating: 2 if the rating is already 4,
            // otherwise 4. This makes the later wait prove that a change was stored.
            int before = viewModel.Rating, note = before == 4 ? 2 : 4;
            try
            {
                // The stars are counted from 1, so the image at index note - 1 gives that many
                // stars.
                Tap(Find<Image>(rows[0])[note - 1]);
                await Until(() => UCC.INSTANCE.GetPresentationFromSession("", "", 5).Result.Single(p => p.Prs_id == 110).Rating == note);
                // A fresh page reads the stored rating back. The second presentation was never
                // rated and shows 0.
                rows = await Rows(new EvaluationPresentation("2016-03-17", "", 5));
                Assert.Equal(note, Find<RatingStars>(rows[0]).Single().Rating);
                Assert.Equal(0, Find<RatingStars>(rows[1]).Single().Rating);
            }
            finally
            {
                // Setting the rating on the view model stores it again, and the wait makes sure
                // the old value is back before the next test.
                viewModel.Rating = before;
                await Until(() => UCC.INSTANCE.GetPresentationFromSession("", "", 5).Result.Single(p => p.Prs_id == 110).Rating == before);
            }
        }

        [Fact]
        public async Task FiltersNarrowTheSessionsAndTheDashEntryMeansAny()
        {
            var navigation = new NavigationPage(new Views.Program());
            var pickers = await Pickers(navigation.CurrentPage, 9);
            var button = Find<Button>(navigation.CurrentPage).Single();
            Pick(pickers[0], "2016-03-16");
            Pick(pickers[1], "Auditorium");
            Click(button);
            // Day and room filters combine: on the middle day only one session is in the
            // auditorium.
            Assert.Equal(new[] { "Cardiac Output" }, (await Rows(Top(navigation))).Select(r => Texts(r)[0]));
            await navigation.PopAsync();

            // Index 0 is the " - " entry, which removes that filter, so only the speaker filter
            // applies below.
            pickers[0].SelectedIndex = 0;
            pickers[1].SelectedIndex = 0;
            Pick(pickers[2], "Weber Lukas");
            Click(button);
            var sessions = Top(navigation);
            Assert.Equal(new[] { "Opening Session", "Brain Monitoring" }, (await Rows(sessions)).Select(r => Texts(r)[0]));
            // Days without a session for that speaker get no group.
            Assert.Equal(new[] { "2016-03-15", "2016-03-16" }, ((ProgramPresentationVM)sessions.BindingContext).Obsv.Select(g => g.Key));

            var rooms = new ProgrammeSearchPlace("2016-03-15", "", "Smith John");
            // Rooms with no matching session still appear, with a count of 0.
            Assert.Equal(new[] { "Auditorium 1", "Room 211 1", "Room 313 0" }, (await Rows(rooms)).Select(r => string.Join(" ", Texts(r))));
            // Null filters give every session, the same as empty ones, all six.
            var all = new ProgramPresentationVM(null, null, null);
            await Until(() => !all.IsBusy);
            Assert.Equal(6, all.Obsv.SelectMany(g => g).Count());

            navigation = new NavigationPage(new Views.Evaluation());
            pickers = await Pickers(navigation.CurrentPage, 4);
            Pick(pickers[1], "Room 211");
            Click(Find<Button>(navigation.CurrentPage).Single());
            Assert.Equal(new[] { "Airway Management", "Ventilation" }, (await Rows(Top(navigation))).Select(r => Texts(r)[0]));
        }

        [Fact]
        public async Task DaysSessionsAndPresentationsComeOnceInTimeOrderWhateverTheServerOrder()
        {
            string file = Path.Combine(ServerData, "program.json");
            string served = File.ReadAllText(file);
            // Only the presentations not already in the calendar are recorded, so the finally
            // block removes just those and keeps any that were there before.
            var added = new[] { 111.0, 102, 101 }.Where(id => !InCalendar(id)).ToList();
            try
            {
                // Reversing the top-level array of the served file makes the server send days,
                // sessions and presentations in the opposite order before the store is reloaded.
                File.WriteAllText(file, JsonSerializer.Serialize(JsonDocument.Parse(served).RootElement.EnumerateArray().Reverse()));
                await Load();
                added.ForEach(UCC.INSTANCE.SetIsInCalednar);

                var sessions = new ProgramPresentationVM("", "", "");
                await Until(() => !sessions.IsBusy);
                Assert.Equal(new[] { "2016-03-15", "2016-03-16", "2016-03-17" }, sessions.Obsv.Select(g => g.Key));
                Assert.Equal(new[] { "Opening Session", "Airway Management", "Brain Monitoring", "Cardiac Output", "Ventilation", "Closing Session" },
                    sessions.Obsv.SelectMany(g => g).Select(p => p.SES_NAME));

                var presentations = new ProgramLVL2VM("", "", "", 1);
                await Until(() => !presentations.IsBusy);
                // Presentations come back in ascending time order even though the server sent them
                // reversed.
                Assert.Equal(new double[] { 101, 102, 103 }, presentations.Obsv.SelectMany(g => g).Select(p => p.PRS_ID));

                var calendar = new CalendarVM();
                await Until(() => !calendar.IsBusy);
                Assert.Equal(new[] { "2016-03-15", "2016-03-17" }, calendar.Obsv.Select(g => g.Key));
                // 112 is left out of the comparison, so whether it is in the calendar does not
                // affect the check.
                Assert.Equal(new double[] { 101, 102, 111 }, calendar.Obsv.SelectMany(g => g).Select(p => p.PRS_ID).Where(id => id != 112));
                Assert.All(calendar.Obsv.SelectMany(g => g), p => Assert.Equal("In my congress", p.IsInCalString));
            }
            finally
            {
                // The original file is written back and reloaded before the added presentations
                // are removed, so the removal works on the restored store.
                File.WriteAllText(file, served);
                await Load();
                added.Where(InCalendar).ToList().ForEach(UCC.INSTANCE.SetIsInCalednar);
            }
        }
    }
}
