// Stand-in for the phone platform (Android or iOS) that hosts Xamarin.Forms on a phone.
// It gives Xamarin.Forms the services a phone's head project would install: the platform
// name (setting ALTELIN_PLATFORM: "iOS", else Android), a real timer, the main thread,
// the screen and the system resources. Opening a link prints "open <uri>" on standard output.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class PhonePlatform : IPlatformServices
    {
        /// <summary>
        /// What a phone does before it creates the application.
        /// </summary>
        public static void Install()
        {
            Device.PlatformServices = new PhonePlatform();
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
        }

        public string RuntimePlatform =>
            Environment.GetEnvironmentVariable("ALTELIN_PLATFORM") == Device.iOS ? Device.iOS : Device.Android;

        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Held by whoever plays the phone's main thread; the actions sent to the main thread
        /// and the timers wait for it.
        /// </summary>
        public static readonly object MainThread = new object();

        public void BeginInvokeOnMainThread(Action action)
        {
            Task.Run(() =>
            {
                lock (MainThread)
                    action();
            });
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (MainThread)
                    if (!callback())
                        timer.Dispose();
            }, null, interval, interval);
        }

        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine("open " + uri);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }

        public Ticker CreateTicker() { throw new NotSupportedException("no animations without a screen"); }
        public string GetHash(string input) { throw new NotSupportedException(); }
        public string GetMD5Hash(string input) { throw new NotSupportedException(); }
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { throw new NotSupportedException(); }
        public IIsolatedStorageFile GetUserStoreForApplication() { return new PhoneStore(); }
        public void QuitApplication() { throw new NotSupportedException(); }
    }

    /// <summary>
    /// The application's own files (Xamarin.Forms keeps its image cache there), in a folder of
    /// the temporary folder.
    /// </summary>
    public class PhoneStore : IIsolatedStorageFile
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "altelin-phone-store");

        private static string Full(string path) { return Path.Combine(Root, path); }

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) { return Task.FromResult(Directory.Exists(Full(path))); }
        public Task<bool> GetFileExistsAsync(string path) { return Task.FromResult(File.Exists(Full(path))); }
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) { return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path)))); }
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) { return Task.FromResult<Stream>(File.Open(Full(path), mode, access)); }
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) { return Task.FromResult<Stream>(File.Open(Full(path), mode, access, share)); }
    }

    public class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    public class PhoneResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
