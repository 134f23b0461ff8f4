using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ALTELIN.DataBase;
using ALTELIN.Start;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly)]

namespace ALTELIN.Tests
{
    /// <summary>
    /// One congress for the whole run: a fresh store, the server stand-in on a free port serving a
    /// copy of its data, and the phone stand-in installed as the start installs it. The tests run
    /// one at a time (one collection) on one thread (xunit.runner.json), which plays the phone's
    /// main thread: what the view models load comes back to it, as on a phone.
    /// </summary>
    public static class Congress
    {
        public static readonly string ServerData = Path.Combine(Path.GetTempPath(), "altelin-tests-" + Guid.NewGuid(), "server");
        private static readonly Task Loaded;

        static Congress()
        {
            Directory.CreateDirectory(ServerData);
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
                File.Copy(file, Path.Combine(ServerData, Path.GetFileName(file)));
            Environment.SetEnvironmentVariable("ALTELIN_DATA", Path.GetDirectoryName(ServerData));
            int port = FreePort();
            new CongressServer.Server(port, ServerData);
            Head.Install("http://127.0.0.1:" + port + "/");
            UCC.INSTANCE.CreateTable();
            Loaded = Task.Run(Load);
        }

        /// <summary>
        /// Loads the programme, the exhibitors and the satellites, as the app does at start.
        /// </summary>
        public static async Task Load()
        {
            await UCC.INSTANCE.LoadProgramFromRemoteDB();
            await UCC.INSTANCE.LoadExhibitorsFromRemoteDB();
            await UCC.INSTANCE.LoadSatelliteFromRemoteDB();
        }

        /// <summary>
        /// Waits for the first load of the run.
        /// </summary>
        public static Task Ready()
        {
            return Loaded;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Waits for what a view model loads in the background.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(25);
            Assert.True(condition());
        }

        /// <summary>
        /// The page's elements of type T, in the order the page holds them.
        /// </summary>
        public static List<T> Find<T>(Element root)
        {
            var found = new List<T>();
            foreach (Element child in ((IElementController)root).LogicalChildren)
            {
                if (child is T t)
                    found.Add(t);
                found.AddRange(Find<T>(child));
            }
            return found;
        }

        public static void Click(Button button)
        {
            ((IButtonController)button).SendClicked();
        }

        public static void Tap(View view)
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        }

        public static void Activate(MenuItem item)
        {
            ((IMenuItemController)item).Activate();
        }

        /// <summary>
        /// The cells of a list, group by group when it is grouped.
        /// </summary>
        public static List<Cell> Cells(ListView list)
        {
            var items = list.TemplatedItems;
            if (!list.IsGroupingEnabled)
                return Enumerable.Range(0, items.Count).Select(i => items[i]).ToList();
            var groups = (ITemplatedItemsList<Cell>)items;
            return Enumerable.Range(0, items.Count).SelectMany(g => groups.GetGroup(g)).ToList();
        }

        /// <summary>
        /// The addresses the phone was asked to open while the action ran.
        /// </summary>
        public static List<string> Opened(Action action)
        {
            var output = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(output);
            }
            return writer.ToString().Split('\n').Where(l => l.StartsWith("open ")).Select(l => l.Substring(5).Trim()).ToList();
        }

        /// <summary>
        /// Builds what follows as for the given platform, until disposed.
        /// </summary>
        public static IDisposable On(string platform)
        {
            Environment.SetEnvironmentVariable("ALTELIN_PLATFORM", platform);
            return new Restore();
        }

        private class Restore : IDisposable
        {
            public void Dispose()
            {
                Environment.SetEnvironmentVariable("ALTELIN_PLATFORM", null);
            }
        }

        /// <summary>
        /// The page on top of the navigation stack.
        /// </summary>
        public static Page Top(NavigationPage navigation)
        {
            return navigation.Navigation.NavigationStack.Last();
        }
    }
}
