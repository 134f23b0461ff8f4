using System;
using System.Linq;
using System.Threading;
using ALTELIN.DataBase;
using ALTELIN.Views;
using Phone;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ALTELIN.Start
{
    /// <summary>
    /// The part a phone's head project plays: it installs the platform, hands the program its
    /// store and its server, starts the app, then shows in text what the phone would show.
    /// </summary>
    public static class Head
    {
        public static void Install(string server)
        {
            PhonePlatform.Install();
            DependencyService.Register<ISQLite, SQLiteStore>();
            UCC.ServerAddress = string.IsNullOrEmpty(server) ? null : new Uri(server);
        }

        public static void Main(string[] args)
        {
            Install(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ALTELIN_SERVER"));
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Head), Page.AlertSignalName,
                (page, alert) => Console.WriteLine("alert: " + alert.Title + ": " + alert.Message));

            var app = new App();
            lock (PhonePlatform.MainThread)
            {
                app.SendStart();
                app.MainPage.IsPlatformEnabled = true;
            }

            // The splash pops itself when its timer ends; the phone then shows the page below.
            while (Pub.IsShow)
                Thread.Sleep(100);
            lock (PhonePlatform.MainThread)
                app.MainPage.SendAppearing();
            Thread.Sleep(500); // Home counts the unread messages in the background

            var stack = app.MainPage.Navigation.NavigationStack;
            Console.WriteLine("pages: " + string.Join(" > ", stack.Select(p => p.Title)));
            var home = (MainPage)stack.First();
            foreach (var tile in ((RelativeLayout)home.Content).Children.OfType<Grid>().Single().Children.OfType<DashWidgetView>())
            {
                var layout = (RelativeLayout)tile.Content;
                string text = layout.Children.OfType<Label>().Single().Text;
                var badge = layout.Children.OfType<Badge>().SingleOrDefault();
                Console.WriteLine("  " + text + (badge == null ? "" : " (" + badge.Text + ")"));
            }
        }
    }
}
