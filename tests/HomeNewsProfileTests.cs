/*
 * Checks the home page's unread-news badge and its Refresh, the News list and its own refresh, the
 * profile code form and badge, and refreshes against a server serving broken files. Tests edit the
 * json files under ServerData and put them back in a finally. Those that touched the programme,
 * exhibitors or satellites also call Load, so the store matches the served files again.
 * AddServerNews prepends a message so the next remote fetch brings one new item. Pages are driven
 * with SendAppearing, Activate and Click, then polled with Until, since their loads finish in the
 * background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTELIN.DataBase;
using ALTELIN.Views;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using Xunit;
using static ALTELIN.Tests.Congress;

namespace ALTELIN.Tests
{
    public class HomeNewsProfileTests
    {
        private static readonly string NewsFile = Path.Combine(ServerData, "news.json");
        private static readonly string ProgramFile = Path.Combine(ServerData, "program.json");

        public HomeNewsProfileTests()
        {
            Ready().Wait();
        }

        /// <summary>
        /// Puts a message of that March 2016 day at the head of the server's news.
        /// </summary>
        private static void AddServerNews(string msg, int day)
        {
            // Trim lets Substring(1) drop the array's opening bracket, so the new object and a
            // comma go in front of the existing items. A new Guid keeps each added IdMessage
            // distinct.
            string served = File.ReadAllText(NewsFile).Trim();
            File.WriteAllText(NewsFile, "[{\"IdMessage\": \"" + Guid.NewGuid() + "\", \"DateAdd\": \"2016-03-" + day
                + "T09:00:00\", \"Msg\": \"" + msg + "\"}," + served.Substring(1));
        }

        /// <summary>
        /// The News list's rows as the cells show them: date, then message.
        /// </summary>
        private static List<string[]> Rows(ListView list)
        {
            return Cells(list).Select(c => Find<Label>(((ViewCell)c).View).Select(l => l.Text).ToArray()).ToList();
        }

        private static int Count(ListView list)
        {
            // ItemsSource is counted directly, without building any cells.
            return ((ICollection)list.ItemsSource).Count;
        }

        [Fact]
        public async Task HomeBadgeCountsUnreadNewsAndRefreshReloadsAndCountsAgain()
        {
            var served = new[] { "news", "program", "exhibitors", "satellites" }.Select(f => Path.Combine(ServerData, f + ".json")).ToDictionary(f => f, File.ReadAllText);
            try
            {
                // Fetching and then passing the stored news to UpdateNewMsg leaves nothing unread.
                // The one message served and fetched after it is why the badge then reads "1".
                await UCC.INSTANCE.GetNewsFromRemoteDB();
                UCC.INSTANCE.UpdateNewMsg(await UCC.INSTANCE.GetNewsFromLocalDB());
                AddServerNews("Posters are up in the main hall.", 17);
                await UCC.INSTANCE.GetNewsFromRemoteDB();
                MainPage home;
                using (On("iOS"))
                    home = new MainPage();
                var badge = Find<Badge>(home).Single();

                // SendAppearing is what makes the home page count unread news into its badge.
                home.SendAppearing();
                await Until(() => badge.Text == "1");

                AddServerNews("The poster walk starts at 13:00.", 17);
                // Room and exhibitor names change in every served file except news. This shows
                // that Refresh reloads the programme, exhibitors and satellites, not only the
                // news.
                foreach (var file in served.Keys.Where(f => f != NewsFile))
                    File.WriteAllText(file, served[file].Replace("Room 313", "Room 505").Replace("Zenith Imaging", "Zenith Optics"));
                Activate(home.ToolbarItems.Single(t => t.Text == "Refresh"));
                // Result blocks inside the poll. The wait ends only when the badge and the
                // reloaded satellites both show the change.
                await Until(() => badge.Text == "2" && UCC.INSTANCE.GetSatellites().Result.Any(s => s.Satellite.Mee_location == "Room 505"));
                Assert.Contains("Room 505", await UCC.INSTANCE.GetRoomProgram());
                Assert.Contains(await UCC.INSTANCE.GetExhibitors(), e => e.SOCIETE == "Zenith Optics");
                // A second MainPage's Refresh item carries the very same Command instance as the
                // first.
                Assert.Same(home.ToolbarItems.Single().Command, new MainPage().ToolbarItems.Single(t => t.Text == "Refresh").Command);
            }
            finally
            {
                foreach (var file in served)
                    File.WriteAllText(file.Key, file.Value);
                await Load();
            }
        }

        [Fact]
        public async Task NewsListsStoredMessagesNewestFirstMarksThemReadAndRefreshListsNewOnes()
        {
            string news = File.ReadAllText(NewsFile);
            try
            {
                await UCC.INSTANCE.GetNewsFromRemoteDB();
                AddServerNews("Lunch is served in the foyer.", 20);
                await UCC.INSTANCE.GetNewsFromRemoteDB();
                var home = new MainPage();
                var badge = Find<Badge>(home).Single();
                // The expected badge is read from the store rather than fixed, since messages left
                // unread by other tests count too.
                string unread = (await UCC.INSTANCE.GetNbNewMessages()).ToString();
                home.SendAppearing();
                await Until(() => badge.Text == unread);
                home.SendDisappearing();
                int stored = (await UCC.INSTANCE.GetNewsFromLocalDB()).Count;

                var page = new News();
                var navigation = new NavigationPage(page);
                var list = Find<ListView>(page).Single();
                // Opening News marks every stored message read, so the unread count drops to 0,
                // and the home badge follows on its next appearing.
                await Until(() => Count(list) == stored && UCC.INSTANCE.GetNbNewMessages().Result == 0);
                var rows = Rows(list);
                // Dates are parsed back from rows such as "20 Mar 2016" to check that the list
                // runs newest first.
                var dates = rows.Select(r => DateTime.Parse(r[0], System.Globalization.CultureInfo.InvariantCulture)).ToList();
                Assert.Equal(dates.OrderByDescending(d => d), dates);
                Assert.Contains(rows, r => r[0] == "20 Mar 2016" && r[1] == "Lunch is served in the foyer.");
                Assert.Contains(rows, r => r[0] == "16 Mar 2016" && r[1] == "Room 211 is open again after maintenance.");
                home.SendAppearing();
                await Until(() => badge.Text == "0");

                AddServerNews("The closing ceremony moves to 17:00.", 28);
                // The News page's only toolbar item fetches again. The new message comes first and
                // is read at once, so the unread count stays 0.
                Activate(page.ToolbarItems.Single());
                await Until(() => Count(list) == stored + 1 && UCC.INSTANCE.GetNbNewMessages().Result == 0);
                Assert.Equal(new[] { "28 Mar 2016", "The closing ceremony moves to 17:00." }, Rows(list)[0]);
            }
            finally
            {
                File.WriteAllText(NewsFile, news);
            }
        }

        [Fact]
        public async Task ProfileAsksForTheCodeThenShowsAndKeepsTheBadge()
        {
            // No profile is stored at this point. Of the content's first two children, the form is
            // shown and the badge is hidden.
            Assert.Null(UCC.INSTANCE.GetProfile());
            var page = new Profile();
            var form = ((RelativeLayout)page.Content).Children[0];
            var profile = ((RelativeLayout)page.Content).Children[1];
            Assert.True(form.IsVisible);
            Assert.False(profile.IsVisible);

            // A known code hides the form, shows the badge and stores the profile. A second
            // Profile page therefore opens straight on the badge, whose QR code holds the same
            // code.
            Find<Entry>(page).Single().Text = "654321";
            Click(Find<Button>(page).Single());
            await Until(() => profile.IsVisible);

            Assert.False(form.IsVisible);
            foreach (var shown in new[] { page, new Profile() })
            {
                var badge = ((RelativeLayout)shown.Content).Children[1];
                Assert.True(badge.IsVisible);
                Assert.Equal(new[] { "Prof Moreau Claire", "Saint-Luc Hospital Brussels", "654321" }, Find<Label>(badge).Select(l => l.Text));
                var qr = Find<ZXingBarcodeImageView>(badge).Single();
                Assert.Equal("654321", qr.BarcodeValue);
                Assert.Equal(ZXing.BarcodeFormat.QR_CODE, qr.BarcodeFormat);
            }
        }

        [Fact]
        public async Task EmptyNonNumericOrUnknownCodeShowsTheErrorAndStoresNothing()
        {
            int? stored = UCC.INSTANCE.GetProfile()?.ProfileBarcode;
            // Null, empty, non-numeric and unknown codes each show the error and leave the stored
            // profile as it was. The badge shows only if a profile was already stored, which
            // depends on which tests ran before.
            foreach (var code in new[] { null, "", "12a4", "999999" })
            {
                var page = new Profile();
                var error = Find<Label>(page).Single(l => l.Text == "Unknown confirmation code.");
                Assert.False(error.IsVisible);

                Find<Entry>(page).Single().Text = code;
                Click(Find<Button>(page).Single());
                await Until(() => error.IsVisible && !page.IsBusy);

                Assert.Equal(stored, UCC.INSTANCE.GetProfile()?.ProfileBarcode);
                Assert.Equal(stored != null, ((RelativeLayout)page.Content).Children[1].IsVisible);
            }
        }

        [Fact]
        public async Task RefreshesWithAFailingServerKeepWhatIsStoredAndCanRunAgain()
        {
            string news = File.ReadAllText(NewsFile), program = File.ReadAllText(ProgramFile);
            try
            {
                // With news and program both broken, the refresh fails. The stored room programme
                // stays as it was, and the toolbar item is enabled again so a refresh can run once
                // more.
                File.WriteAllText(NewsFile, "not json");
                File.WriteAllText(ProgramFile, "not json");
                var rooms = await UCC.INSTANCE.GetRoomProgram();
                var home = new MainPage();

                Activate(home.ToolbarItems.Single());
                // IsBusy is already true right after Activate, before the failing load has
                // finished.
                Assert.True(home.IsBusy);
                await Until(() => !home.IsBusy);
                Assert.Equal(rooms, await UCC.INSTANCE.GetRoomProgram());
                Assert.True(home.ToolbarItems.Single().IsEnabled);

                var page = new News();
                var list = Find<ListView>(page).Single();
                int stored = (await UCC.INSTANCE.GetNewsFromLocalDB()).Count;
                await Until(() => Count(list) == stored);
                // The News refresh also fails. It keeps the stored count and ends with its toolbar
                // item enabled.
                Activate(page.ToolbarItems.Single());
                Assert.True(page.IsBusy);
                await Until(() => !page.IsBusy && Count(list) == stored);
                Assert.True(page.ToolbarItems.Single().IsEnabled);
            }
            finally
            {
                File.WriteAllText(NewsFile, news);
                File.WriteAllText(ProgramFile, program);
                await Load();
            }
        }
    }
}
