using System.IO;
using System.Linq;
using Host;
using Plugin.Connectivity;
using Xunit;
using Xamarin.Forms;

// The app's state lives in statics (Xamarin.Forms, IniProperties, WebApiServices): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Draderex.Tests
{
    /// <summary>
    /// Starts the app on the phone stand-in against a fresh shop server stand-in, with a properties file of its own.
    /// </summary>
    static class TestPhone
    {
        static string shopUrl;

        public static string NewFolder() => Directory.CreateTempSubdirectory("draderex-").FullName;

        /// <summary>Starts the app; the same folder again is a later run on the same phone.</summary>
        public static Phone Start(string folder = null, bool online = true, bool freshShop = true)
        {
            // Earlier apps' pages still listen to the connectivity (a process holds one app on a phone): what they
            // start when it changes must not count as this test's own unfinished work.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            CrossConnectivity.Current.Override = online;
            if (freshShop || shopUrl == null)
            {
                ShopServer.Server.Stop();
                shopUrl = ShopServer.Server.Start();
            }
            return Program.StartApp(Path.Combine(folder ?? NewFolder(), "properties.xml"), shopUrl);
        }

        /// <summary>Starts the app past the landing slides, in the home shell.</summary>
        public static Phone StartHome(string folder = null)
        {
            var phone = Start(folder);
            if (phone.Screen().Contains("landing1"))
                phone.Tap("landing1");
            return phone;
        }

        /// <summary>The element and all its logical descendants.</summary>
        public static System.Collections.Generic.IEnumerable<Element> Descendants(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Descendants));

        public static void Tap(this Phone phone, string text) => phone.Do("tap " + phone.NumberOf(text));

        /// <summary>Taps the first element showing the text below the one showing <paramref name="below"/>.</summary>
        public static void Tap(this Phone phone, string text, string below)
        {
            var line = phone.Screen().Split('\n').SkipWhile(l => !l.Contains(below)).First(l => l.Contains(text));
            phone.Do("tap " + line.Trim().Split('.')[0]);
        }
    }
}
