// Stands in for the Xamarin.Forms platform of a phone (what Forms.Init sets up on Android): the
// platform services, the animation ticker, the device info, the system styles, and the store that
// keeps Application.Properties in a file between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    class PhonePlatform : IPlatformServices
    {
        readonly MainLoop loop;
        readonly Action<Uri> openUri;
        public LoopTicker Ticker;

        public PhonePlatform(MainLoop loop, Action<Uri> openUri)
        {
            this.loop = loop;
            this.openUri = openUri;
        }

        public bool IsInvokeRequired => !loop.IsMainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light here, whatever the device setting; on Android, Forms reports the system's
        /// light or dark theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);
        public Ticker CreateTicker() => Ticker = new LoopTicker(loop);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public void OpenUriAction(Uri uri) => openUri(uri);
        public void QuitApplication() => loop.Stop();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                case NamedSize.Large: case NamedSize.Header: return 20;
                case NamedSize.Title: return 22;
                default: return 14;
            }
        }

        /// <summary>
        /// Every view measures 100 by 20 here, whatever its content and constraints; on a phone,
        /// the native renderer measures the real control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 20));

        /// <summary>
        /// Every name gives Color.Default here, whereas the Android platform maps its named
        /// platform colours to real colours.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var client = new HttpClient();
            var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => Storage;

        public AppStorage Storage;
    }

    /// <summary>The app's own storage (the image cache keeps its files there): a folder.</summary>
    class AppStorage : IIsolatedStorageFile
    {
        readonly string root;

        public AppStorage(string root) => this.root = root;

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    /// <summary>Drives animations: while enabled it sends a signal on the main loop every 16 ms.</summary>
    class LoopTicker : Ticker
    {
        readonly MainLoop loop;
        Timer timer;

        public LoopTicker(MainLoop loop) => this.loop = loop;

        public bool Running => timer != null;

        protected override void EnableTimer() =>
            timer = new Timer(_ => loop.Post(() => { if (timer != null) SendSignals(); }), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>A 360 x 640 phone screen at three pixels to the point, held upright.</summary>
    class PhoneInfo : DeviceInfo
    {
        public PhoneInfo() => CurrentOrientation = DeviceOrientation.Portrait;
        /// <summary>
        /// Fixed at 1080 x 1920 pixels, scale 3 and upright for the whole run; a phone's DeviceInfo
        /// reads the real display and follows rotation.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var styles = new ResourceDictionary();
            // Each system style here is an empty Label style with no setters, so text keeps its
            // default size and colour; on Android these styles carry the theme's font sizes and
            // colours.
            foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey,
                Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                styles[key] = new Style(typeof(Label));
            return styles;
        }
    }

    /// <summary>Keeps Application.Properties in an XML file. Its tasks are finished when returned, so
    /// the app's blocking reads on the main thread never wait on the main loop.</summary>
    class PropertiesFile : IDeserializer
    {
        readonly string path;
        readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

        public PropertiesFile(string path) => this.path = path;

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            lock (serializer)
            {
                if (!File.Exists(path))
                    return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
                using (var stream = File.OpenRead(path))
                    return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)serializer.ReadObject(stream));
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (serializer)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (var stream = File.Create(path))
                    serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            }
            return Task.CompletedTask;
        }
    }
}
