/*
 * Drives the exhibitor, sponsor, satellite and room-map pages as a user would, and checks what
 * they show and open. Each test builds a page, waits with Until for its view model to stop being
 * busy, then reads the page tree through Find and Cells. Texts and Block pick label texts and
 * tappable layouts out of that tree. Opened captures the addresses a tap or click asks the phone
 * to open. The one test that edits the served exhibitors file reloads it, and restores and reloads
 * the original in a finally, so the later tests see the same data.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTELIN.ViewModels;
using ALTELIN.Views;
using Xamarin.Forms;
using Xunit;
using static ALTELIN.Tests.Congress;

namespace ALTELIN.Tests
{
    public class ExhibitorTests
    {
        public ExhibitorTests()
        {
            // Blocks until the run's first load has finished, so the store already holds the
            // programme, exhibitors and satellites when a test builds its page.
            Ready().Wait();
        }

        private static string[] Texts(Element root)
        {
            // Null and empty texts are dropped, so index 0 is the first label that shows
            // something, which the tests take as a cell's name.
            return Find<Label>(root).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
        }

        private static StackLayout Block(Page page, string text)
        {
            // Only layouts with a gesture recognizer count. Find lists a layout before the layouts
            // nested in it, so Last takes the last match in page order, the innermost when
            // matching layouts nest.
            return Find<StackLayout>(page).Last(s => s.GestureRecognizers.Any() && Texts(s).Contains(text));
        }

        [Fact]
        public async Task ExhibitorsAreGroupedByInitialWithMasimoAlsoInAGroupOfItsOwnFirst()
        {
            var page = new Exhibitors();
            var vm = (ExhibitorsVM)page.BindingContext;
            await Until(() => !vm.IsBusy);
            var list = Find<ListView>(page).Single();

            // Masimo heads the groups and appears again in its M group, so eight groups give eight
            // cells for seven distinct exhibitors.
            Assert.Equal(new[] { "Masimo", "A", "B", "C", "H", "M", "N", "Z" }, vm.Obsv.Select(g => g.Key));
            Assert.Equal(new[] { "Masimo", "Airway Solutions", "Biotronic Devices", "Cardio Systems", "Helix Pharma", "Masimo", "Nordic Medical", "Zenith Imaging" },
                Cells(list).Select(c => Texts(c)[0]).ToArray());
            // With no platform set, the exhibitor page is built without a search bar; the iOS test
            // below gets one.
            Assert.Empty(Find<SearchBar>(page));
        }

        [Fact]
        public async Task OnIosTheExhibitorSearchKeepsTheNamesStartingWithTheText()
        {
            Exhibitors page;
            // The platform is read while the page is built, so it only needs to be set around the
            // constructor; disposing clears it for the tests that follow.
            using (On("iOS")) { page = new Exhibitors(); }
            var vm = (ExhibitorsVM)page.BindingContext;
            await Until(() => !vm.IsBusy);
            var search = Find<SearchBar>(page).Single();
            var list = Find<ListView>(page).Single();

            // The lower-case "m" still keeps Masimo, which sits in two groups, hence Distinct. An
            // empty text brings back all seven names.
            search.Text = "m";
            Assert.Equal(new[] { "Masimo" }, Cells(list).Select(c => Texts(c)[0]).Distinct());
            search.Text = "";
            Assert.Equal(7, Cells(list).Select(c => Texts(c)[0]).Distinct().Count());
        }

        [Fact]
        public async Task AnExhibitorOpensItsProfileWithItsSatelliteWebsiteAndStandMap()
        {
            var page = new Exhibitors();
            var navigation = new NavigationPage(page);
            var vm = (ExhibitorsVM)page.BindingContext;
            await Until(() => !vm.IsBusy);

            // Last picks the M group rather than the Masimo group at the head. Setting
            // SelectedItem is what pushes the profile onto the navigation stack.
            Find<ListView>(page).Single().SelectedItem = vm.Obsv.Last(g => g.Key == "M").Single();
            var profile = Assert.IsType<ExhibitorProfile>(Top(navigation));

            Assert.Equal("Masimo", profile.Title);
            Assert.Equal("http://m.congress.example/img/gallery/masimo.jpg", ((UriImageSource)Find<Image>(profile)[0].Source).Uri.ToString());
            var texts = Texts(profile);
            Assert.Contains("A1, A2", texts);
            Assert.Contains("Non-invasive patient monitoring.", texts);
            Assert.Contains("15/03/2016 12:30 - 13:30, Room 313", texts);
            // The website button asks to open exactly one address; Opened keeps only the console
            // lines that begin with "open ".
            Assert.Equal(new[] { "http://www.masimo.example/" }, Opened(() => Click(Find<Button>(profile).Single())));
            Assert.Equal(new[] { "http://www.symposium.example/satellite_logo/pdf/masimo_symposium.pdf" },
                Opened(() => Tap(Block(profile, "Satellite symposium"))));

            // Tapping the map line pushes MapExhibitor, titled with the exhibitor's name.
            Tap(Block(profile, "Click here to see on the map."));
            var map = Assert.IsType<MapExhibitor>(Top(navigation));
            Assert.Equal("Masimo", map.Title);
            Assert.Equal("1", Find<MapZoom>(map).Single().MapPath);
        }

        [Fact]
        public async Task AProfileWithoutSatelliteOrWebsiteShowsNoTimeAndOpensNothing()
        {
            // The profile is built straight from a stored exhibitor, with no list or navigation,
            // since Click and Tap only need its view tree.
            var airway = new ExhibitorVM((await DataBase.UCC.INSTANCE.GetExhibitors()).Single(e => e.SOCIETE == "Airway Solutions"));
            var profile = new ExhibitorProfile(airway);

            // Without a satellite, DateHeure is empty. Neither the website button nor the
            // satellite block asks to open anything.
            Assert.Equal("", airway.DateHeure);
            Assert.Empty(Opened(() =>
            {
                Click(Find<Button>(profile).Single());
                Tap(Block(profile, "Satellite symposium"));
            }));
        }

        [Fact]
        public async Task SponsorTiersShowTheirCountsAndOpenTheirSponsors()
        {
            var page = new SponsorsChoice();
            var navigation = new NavigationPage(page);
            await Until(() => !((SponsorsChoiceVM)page.BindingContext).IsBusy);
            var tiers = Find<ListView>(page).Single();

            // A tier cell's label texts are joined, giving the tier name followed by its sponsor
            // count.
            Assert.Equal(new[] { "Platinum Sponsors 2", "Gold Sponsors 2", "Silver Sponsors 1" },
                Cells(tiers).Select(c => string.Join(" ", Texts(c))).ToArray());

            var expected = new[] { new[] { "Biotronic Devices", "Masimo" }, new[] { "Cardio Systems", "Helix Pharma" }, new[] { "Nordic Medical" } };
            for (int i = 0; i < 3; i++)
            {
                // Selecting a tier pushes a Sponsors page titled with its NomCategorie. Selecting
                // that page's first sponsor pushes the sponsor's profile. PopToRootAsync then
                // returns to the tiers before the next pass.
                tiers.SelectedItem = ((SponsorsChoiceVM)page.BindingContext).Obsv[i];
                var sponsors = Assert.IsType<Sponsors>(Top(navigation));
                Assert.Equal(((SponsorsChoiceVM)page.BindingContext).Obsv[i].NomCategorie, sponsors.Title);
                await Until(() => !((SponsorsVM)sponsors.BindingContext).IsBusy);
                var list = Find<ListView>(sponsors).Single();
                Assert.Equal(expected[i], Cells(list).Select(c => Texts(c)[0]).ToArray());

                list.SelectedItem = Cells(list)[0].BindingContext;
                Assert.Equal(expected[i][0], Assert.IsType<ExhibitorProfile>(Top(navigation)).Title);
                await navigation.PopToRootAsync();
            }
        }

        [Fact]
        public async Task SatellitesAreGroupedByDayWithTheirSponsorAndOpenTheirPdf()
        {
            var page = new Satellite();
            var navigation = new NavigationPage(page);
            await Until(() => !((SatellitesVM)page.BindingContext).IsBusy);
            var list = Find<ListView>(page).Single();

            // Groups are keyed by the satellite's day, written day/month/year.
            Assert.Equal(new[] { "15/03/2016", "16/03/2016" }, ((SatellitesVM)page.BindingContext).Obsv.Select(g => g.Key));
            Assert.Equal(new[]
            {
                "Non-invasive monitoring in practice|Sponsored by Masimo|15/03/2016 12:30 - 13:30, Room 313",
                "New horizons in cardiac care|Sponsored by Cardio Systems|16/03/2016 12:30 - 13:30, Auditorium",
                "Modern sedation|Sponsored by Helix Pharma|16/03/2016 17:00 - 18:00, Room 211"
            }, Cells(list).Select(c => string.Join("|", Texts(c))).ToArray());
            // Segments.Last is the file name at the end of each logo address.
            Assert.Equal(new[] { "masimo.jpg", "cardio.jpg", "helix.jpg" },
                Cells(list).Select(c => ((UriImageSource)Find<Image>(c).Single().Source).Uri.Segments.Last()).ToArray());

            // Selecting the second satellite opens its PDF, and the page then clears the
            // selection.
            Assert.Equal(new[] { "http://www.congress.example/satellite_logo/pdf/cardio_symposium.pdf" },
                Opened(() => list.SelectedItem = Cells(list)[1].BindingContext));
            Assert.Null(list.SelectedItem);
        }

        [Fact]
        public async Task AnExhibitorWithoutLogoShowsNoImageOnItsSatelliteOrItsProfile()
        {
            string file = Path.Combine(ServerData, "exhibitors.json");
            string served = File.ReadAllText(file);
            try
            {
                // Replacing the quoted file name with null leaves Helix Pharma without a logo.
                // Load stores that change, and the finally serves and reloads the original file.
                File.WriteAllText(file, served.Replace("\"helix.jpg\"", "null"));
                await Load();
                var page = new Satellite();
                await Until(() => !((SatellitesVM)page.BindingContext).IsBusy);
                // Helix Pharma's satellite is the last cell, on the second day; its one image has
                // no source.
                Assert.Null(Find<Image>(Cells(Find<ListView>(page).Single()).Last()).Single().Source);
                var helix = new ExhibitorVM((await DataBase.UCC.INSTANCE.GetExhibitors()).Single(e => e.SOCIETE == "Helix Pharma"));
                Assert.Null(Find<Image>(new ExhibitorProfile(helix))[0].Source);
            }
            finally
            {
                File.WriteAllText(file, served);
                await Load();
            }
        }

        [Fact]
        public async Task OnAndroidTheSatelliteSearchKeepsTheNamesStartingWithTheText()
        {
            // No platform is set here, and the satellite page is built with a search bar; built
            // under iOS below, it has none.
            var page = new Satellite();
            await Until(() => !((SatellitesVM)page.BindingContext).IsBusy);
            var list = Find<ListView>(page).Single();
            var search = Find<SearchBar>(page).Single();

            // The search keeps titles that start with the text. "N" keeps two titles. "sedation"
            // keeps none, though it occurs inside "Modern sedation". A blank text keeps all three.
            search.Text = "N";
            Assert.Equal(new[] { "Non-invasive monitoring in practice", "New horizons in cardiac care" }, Cells(list).Select(c => Texts(c)[0]).ToArray());
            search.Text = "sedation";
            Assert.Empty(Cells(list));
            search.Text = " ";
            Assert.Equal(3, Cells(list).Count);

            using (On("iOS")) { page = new Satellite(); }
            Assert.Empty(Find<SearchBar>(page));
        }

        [Fact]
        public async Task MapSquareShowsTheProgramOfTheChosenRoom()
        {
            var page = new MapSquare();
            var navigation = new NavigationPage(page);
            var picker = Find<BindablePicker>(page).Single();
            // The room picker fills in the background, so the wait is on its three items rather
            // than on a busy flag.
            await Until(() => picker.Items.Count == 3);
            var button = Find<Button>(page).Single();

            Assert.Equal(new[] { "Auditorium", "Room 211", "Room 313" }, picker.Items.ToArray());
            Assert.Equal(0, picker.SelectedIndex);
            // For the first two rooms, the button pushes a ProgramPresentation whose sessions all
            // take place in the chosen room.
            foreach (var room in new[] { 0, 1 })
            {
                picker.SelectedIndex = room;
                Click(button);
                var sessions = (ProgramPresentationVM)Assert.IsType<ProgramPresentation>(Top(navigation)).BindingContext;
                await Until(() => !sessions.IsBusy);
                var rooms = sessions.Obsv.SelectMany(g => g).Select(p => p.CRO_NAME).ToList();
                Assert.NotEmpty(rooms);
                Assert.All(rooms, r => Assert.Equal(picker.Items[room], r));
            }

            // Once ItemsSource is replaced, adding to the old collection no longer changes Items,
            // while clearing the new one empties them.
            var bound = (ObservableCollection<string>)picker.ItemsSource;
            var replaced = new ObservableCollection<string>(bound);
            picker.ItemsSource = replaced;
            bound.Add("Hall B");
            Assert.Equal(replaced, picker.Items);
            replaced.Clear();
            Assert.Empty(picker.Items);
        }
    }
}
