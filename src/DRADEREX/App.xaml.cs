/*
 * Builds the app's startup state in the constructor. It registers data services, restores the
 * saved language and login flag from Properties, and then picks the first page. When online, it
 * starts API initialization on a background task kept in the static InitApiTask. A second task
 * awaits it before loading customer info. Offline, it shows only NoInternetPage and skips the API
 * work.
 */
using Draderex.Helper;
using Draderex.Models;
using Draderex.Resources;
using Draderex.Services;
using Draderex.ViewModels;
using Draderex.Views;
using Plugin.Connectivity;
using Plugin.Multilingual;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Draderex
{
    public partial class App : Application
    {
        public static MasterDetailPage masterDetailPage;
        public static Task InitApiTask;

        public App()
        {
            InitializeComponent();
            // These flags enable the experimental carousel, indicator and swipe views before any
            // page that uses them is built.
            Device.SetFlags(new[] { "CarouselView_Experimental", "IndicatorView_Experimental", "SwipeView_Experimental" });
            DependencyService.Register<MockDataStore>();
            DependencyService.Register<DataLanding>();

            //intiallize the app language
            object LanguageId = null;
            Application.Current.Properties.TryGetValue("LanguageId", out LanguageId);
            // A missing key defaults to 1; a stored value is parsed from its string form.
            WebApiServices.LanguageId = LanguageId == null ? 1 : Convert.ToInt32(LanguageId.ToString());
            // 1 selects English; any other stored id, such as 2, falls through to Arabic.
            if (WebApiServices.LanguageId == 1)
            {
                // First throws if no neutral culture's English name contains "English".
                CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.NeutralCultureInfoList.ToList<CultureInfo>().First(element => element.EnglishName.Contains("English"));
                AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
            }
            else
            {
                CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.NeutralCultureInfoList.ToList<CultureInfo>().First(element => element.EnglishName.Contains("Arabic"));
                AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
            }
            object CurrentloggedIn = null;
            Application.Current.Properties.TryGetValue("LoggedIn", out CurrentloggedIn);
            // The stored value is cast directly, so it is expected to be a bool.
            WebApiServices.loggedIn = CurrentloggedIn != null ? (bool)CurrentloggedIn : false;


            //intiallize api
            if (CrossConnectivity.Current.IsConnected)
            {
                InitApiTask = Task.Run(() =>
                {
                    WebApiServices.createUser(WebApiServices.Signature(IniProperties.Api_PublicKey, IniProperties.Api_SecretKey));
                    WebApiServices.initAuthInfo();
                    WebApiServices.initContainer();
                });

                // Awaiting InitApiTask means getCustomerInfo runs only after user creation, auth
                // info and container setup have finished.
                Task.Run(async () =>
                {
                    await InitApiTask;
                    WebApiServices.getCustomerInfo();
                });

                //check last saved state
                object isOpen = null;
                Application.Current.Properties.TryGetValue("IsOpen", out isOpen);

                // Only the key's presence matters, not its value; any stored IsOpen opens the home
                // master-detail page.
                if (isOpen != null)
                    MainPage = IniProperties.createMasterDetailPage(new HomePage(false));
                else
                    MainPage = new NavigationPage(new LandingHomePage());
            }
            else
            {
                MainPage = new NoInternetPage();

            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
