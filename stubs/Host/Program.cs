// Stands in for the phone's platform project (an Android MainActivity): it sets the screen size and
// the shop server's address as a device build would, starts the app on the phone stand-in and lets
// a person (or a pipe) work it from standard input.
using System;
using System.IO;
using Draderex.Helper;

namespace Host
{
    public static class Program
    {
        static string serverUrl;

        /// <summary>
        /// Starts the app on the phone stand-in, pointed at the given server, or DRADEREX_API_URL, or
        /// the shop server stand-in (started in-process once, then kept for later starts).
        /// </summary>
        public static Phone StartApp(string propertiesPath = null, string apiUrl = null)
        {
            IniProperties.screenWidth = 360;
            IniProperties.screenHeigth = 640;
            var url = apiUrl ?? Environment.GetEnvironmentVariable("DRADEREX_API_URL");
            // The shop's data lasts between runs beside the phone's properties, as a real shop's would.
            var properties = propertiesPath ?? Environment.GetEnvironmentVariable("DRADEREX_PROPERTIES");
            var shopData = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(string.IsNullOrEmpty(properties) ? Path.Combine(".draderex", "properties.xml") : properties)), "shop.json");
            url = string.IsNullOrEmpty(url) ? serverUrl ?? (serverUrl = ShopServer.Server.Start(shopData)) : url;
            IniProperties.Api_URL = url.EndsWith("/") ? url : url + "/";
            return Phone.Start(() => new Draderex.App(), propertiesPath);
        }

        public static void Main()
        {
            var phone = StartApp();
            Console.Write(phone.Screen());
            string line;
            while (!phone.Closed && (line = Console.ReadLine()) != null)
            {
                phone.Do(line);
                if (!phone.Closed)
                    Console.Write(phone.Screen());
            }
            phone.Dispose();
        }
    }
}
