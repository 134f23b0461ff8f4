/*
 * Tests for app start-up, the home dashboard, navigation root replacement, the social, info and
 * map pages, and pinch zoom. All start-up tests share one App started once through a lazy task.
 * Start serves a changed program file and waits for the store to take it in and for the splash to
 * leave. It then puts the file back before any test uses the app, so tests that change the main
 * page must restore it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTELIN.DataBase;
using ALTELIN.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;
using static ALTELIN.Tests.Congress;

namespace ALTELIN.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Lazy runs Start only once for all tests in this class, so every test awaits the same App
        /// and shares its navigation state.
        /// </summary>
        private static readonly Lazy<Task<App>> Started = new Lazy<Task<App>>(Start);

        public StartTests()
        {
            Ready().Wait();
        }

        /// <summary>
        /// Starts the app against a server that holds one room more than the store, and waits for
        /// the room to be loaded and the splash to go.
        /// </summary>
        private static async Task<App> Start()
        {
            await Ready();
            string program = Path.Combine(ServerData, "program.json");
            string served = File.ReadAllText(program);
            // Renaming one room makes a name that exists only on the server. Seeing it in the
            // store proves start-up loaded the server data rather than keeping the old store.
            File.WriteAllText(program, served.Replace("\"Cro_name\": \"Room 313\"", "\"Cro_name\": \"Room 404\""));
            try
            {
                var app = new App();
                app.SendStart();
                await Until(() => UCC.INSTANCE.GetRoomProgram().Result.Contains("Room 404"));
                // The splash page Pub sits on top of the stack until start-up moves on.
                await Until(() => !(app.MainPage.Navigation.NavigationStack.Last() is Pub));
                return app;
            }
            finally
            {
                // This runs before the caller gets the app, so later tests read the original
                // program data.
                File.WriteAllText(program, served);
                await Load();
            }
        }

        [Fact]
        public async Task StartLoadsTheServerDataAndShowsHomeAfterTheSplash()
        {
            var app = await Started.Value;

            Assert.True(UCC.INSTANCE.DataIsPresent());
            var stack = app.MainPage.Navigation.NavigationStack;
            Assert.IsType<MainPage>(Assert.Single(stack));
            Assert.Equal("Home", stack[0].Title);
            Assert.False(Pub.IsShow);
        }

        [Fact]
        public async Task EachHomeTileOpensItsPageAndPostersItsAddress()
        {
            var app = await Started.Value;
            var navigation = app.MainPage.Navigation;
            var tiles = Find<DashWidgetView>(navigation.NavigationStack[0]);
            var squares = DataBase.DashData.GetDashData();
            // The tiles are matched by index to the dashboard data, so both must keep the same
            // order and count.
            Assert.Equal(16, tiles.Count);

            for (int i = 0; i < tiles.Count; i++)
            {
                if (squares[i].Text == "Posters")
                {
                    // The posters tile opens an address instead of pushing a page, so the stack
                    // keeps its single home page.
                    Assert.Equal(new[] { "http://posters.congress.example/" }, Opened(() => Tap((View)tiles[i].Content)));
                    Assert.Single(navigation.NavigationStack);
                    continue;
                }
                Tap((View)tiles[i].Content);
                Assert.Equal(2, navigation.NavigationStack.Count);
                Assert.IsType(squares[i].NavigateType, navigation.NavigationStack[1]);
                // Popping after each tile returns the shared app to the home page for the next
                // tile and the next test.
                await navigation.PopAsync();
            }
        }

        [Fact]
        public async Task RestartNavigationRootMakesThePageTheNewRoot()
        {
            var app = await Started.Value;
            var home = app.MainPage;
            var info = new Info();

            App.RestartNavigationRoot(info);

            Assert.Same(info, app.MainPage.Navigation.NavigationStack.Single());
            // The shared app gets its home page back, because other tests in this class use the
            // same App.
            app.MainPage = home;
        }

        [Fact]
        public void SocialMediaButtonsOpenTheirAddresses()
        {
            var buttons = Find<Button>(new SocialMedia());

            Assert.Equal(new[] { "https://www.facebook.com/ExampleCongress-000000000000000/", "https://twitter.com/examplecongress" },
                Opened(() => buttons.ForEach(Click)));
        }

        [Fact]
        public void InfoShowsItsSectionsAndTheVenueOnTheMap()
        {
            var page = new Info();

            // Section titles are the trimmed first span of every label that has formatted text.
            var sections = Find<Label>(page).Where(l => l.FormattedText != null).Select(l => l.FormattedText.Spans[0].Text.Trim()).ToList();
            Assert.Equal(new[] { "Dates :", "Location :", "Congress bag :", "Press :", "Emergency calls :", "Scientific Program :", "Scientific Exhibition :", "Internet Access :", "Coffee Breaks :" }, sections);
            var map = Find<Map>(page).Single();
            Assert.Equal(50.843997, map.VisibleRegion.Center.Latitude);
            Assert.Equal("rue Mont des Arts, 1000 Brussels", map.Pins.Single().Address);
        }

        [Fact]
        public void MapCarousselButtonsOpenTheTwoMaps()
        {
            var navigation = new NavigationPage(new MapCaroussel());
            var buttons = Find<Button>(navigation.CurrentPage);

            Click(buttons[0]);
            Assert.IsType<MapSquare>(Top(navigation));
            // The second button is clicked on the first page even though the map page is now on
            // top, and it pushes a second page.
            Click(buttons[1]);
            Assert.IsType<Maps>(Top(navigation));
        }

        [Fact]
        public void PinchZoomsTheContentAndNeverBelowItsSize()
        {
            var content = new BoxView();
            var container = new PinchToZoomContainer { Content = content };
            container.Layout(new Rectangle(0, 0, 300, 300));
            content.Layout(new Rectangle(0, 0, 300, 300));
            var pinch = container.GestureRecognizers.OfType<PinchGestureRecognizer>().Single();

            // Pinching at the centre point (0.5, 0.5) of a 300 by 300 container.
            pinch.SendPinchStarted(container, new Point(0.5, 0.5));
            pinch.SendPinch(container, 2, new Point(0.5, 0.5));
            Assert.Equal(2, content.Scale);
            // At scale 2 the content is 600 wide. Keeping the pinch point at the centre moves it
            // left by (2 - 1) × 300 × 0.5 = 150.
            Assert.Equal(-150, content.TranslationX);

            pinch.SendPinch(container, 0.1, new Point(0.5, 0.5));
            // Two pinches of 0.1 would bring the scale from 2 to 0.2. The scale is held at 1
            // instead, and the translation goes back to 0.
            pinch.SendPinch(container, 0.1, new Point(0.5, 0.5));
            Assert.Equal(1, content.Scale);
            Assert.Equal(0, content.TranslationX);
            pinch.SendPinchEnded(container);
        }
    }
}
