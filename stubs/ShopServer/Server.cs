// Stands in for the shop server: starts the mobile OData API ("odata/"), the plain-HTTP calls ("api/")
// and the web pages the app opens, all over one in-memory Store, on Kestrel.
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.OData;

namespace ShopServer
{
    public static class Server
    {
        static WebApplication app;

        public static Store Store { get; private set; }

        /// <summary>
        /// Starts the server on 127.0.0.1 with a free port; gives its base URL, ending in "/". With a data file the
        /// store is loaded from it (when it exists) and saved to it after each request, so it lasts between runs.
        /// </summary>
        public static string Start(string dataFile = null) => Start("http://127.0.0.1:0", false, dataFile);

        public static void Stop()
        {
            app?.StopAsync().GetAwaiter().GetResult();
            app = null;
        }

        public static void Main(string[] args)
        {
            string url = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080", true);
            Console.WriteLine("Shop server at " + url);
            app.WaitForShutdown();
        }

        static string Start(string url, bool log, string dataFile = null)
        {
            Store = Store.Load(dataFile);
            // The application name makes the controllers (this assembly's and OData's) found also when
            // another program, whose entry assembly holds none, starts the server in-process.
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
                ApplicationName = typeof(Server).Assembly.GetName().Name
            });
            builder.Logging.ClearProviders();
            if (log)
                builder.Logging.AddConsole().SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            builder.Services.AddControllers()
                .AddOData(o =>
                {
                    o.AddRouteComponents("odata", EdmModel.Build());
                    o.TimeZone = TimeZoneInfo.Utc;
                });
            app = builder.Build();
            if (dataFile != null)
                app.Use(async (context, next) =>
                {
                    await next(context);
                    lock (Store)
                        File.WriteAllText(dataFile, Newtonsoft.Json.JsonConvert.SerializeObject(Store));
                });
            app.UseMiddleware<Auth>();
            app.MapControllers();
            app.Start();
            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return address.TrimEnd('/') + "/";
        }
    }
}
