/*
 * Builds the app's side-drawer menu and sends each menu tap to a page or an action. The
 * constructor fills the menu entries, sets the sign-in label from WebApiServices.loggedIn, and
 * attaches one ItemSelected handler that switches on the entry's MenuItemType. Most entries push a
 * page onto the current detail navigation stack. Home (away from the home page), Account when
 * signed out, a language change and logout instead replace Application.Current.MainPage with a new
 * shell from IniProperties.createMasterDetailPage. Language change and logout update
 * Application.Current.Properties and static WebApiServices state before that rebuild.
 */
using Draderex.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draderex.Models;
using Draderex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HamburgerPage : ContentPage
    {
        /// <summary>
        /// Menu entries in display order; each Id is cast to int and matched against the case
        /// labels in the ItemSelected handler.
        /// </summary>
        List<HomeMenuItem> menuItems;
        public HamburgerPage()
        {
            InitializeComponent();
            // The call is not awaited, so the constructor goes on before saving finishes.
            Application.Current.SavePropertiesAsync();

            menuItems = new List<HomeMenuItem>
            {
                new HomeMenuItem { Id = MenuItemType.Home,Title=AppResources.home,ImageUrl="homeicon.png",LineVisible = false},
                new HomeMenuItem { Id = MenuItemType.Wishlist,Title=AppResources.Favourie,ImageUrl="Favourite.png",LineVisible = false },
                new HomeMenuItem { Id = MenuItemType.categories,Title=AppResources.Catagories,ImageUrl="categories.png",LineVisible = false },
               new HomeMenuItem { Id = MenuItemType.newProduct,Title=AppResources.newproduct,ImageUrl="newProduct.png",LineVisible = false },
               new HomeMenuItem { Id = MenuItemType.bestseller,Title=AppResources.bestseller,ImageUrl="bestProduct.png",LineVisible = false },
               new HomeMenuItem { Id = MenuItemType.Language,Title=AppResources.Language,ImageUrl="Languages.png",LineVisible = false },
               new HomeMenuItem { Id = MenuItemType.account,Title=AppResources.Account,ImageUrl="myaccount.png",LineVisible = false },
                new HomeMenuItem { Id = MenuItemType.Settings,Title=AppResources.Settings,ImageUrl="setting.png",LineVisible = false },
                new HomeMenuItem { Id = MenuItemType.call,Title=AppResources.callNow,ImageUrl="wwhatsapp.png",LineVisible = false },
                new HomeMenuItem { Id = MenuItemType.storeLocation,Title=AppResources.storesLocation,ImageUrl="store.png",LineVisible = false },

                
            };
           
               

           

            // The label is set once, here, and does not follow later changes to loggedIn while
            // this page instance lives.
            if (Helper.WebApiServices.loggedIn)
            {

                lblSign.Text = AppResources.Logout;
               
            }
            else
            {
                lblSign.Text = AppResources.signin;
            }

            ListViewMenu.ItemsSource = menuItems;

            ListViewMenu.ItemSelected += async (sender, e) =>
            {
                // Setting SelectedItem to null below raises ItemSelected again with a null item;
                // this return ends that second call.
                if (e.SelectedItem == null)
                    return;

                var id = (int)((HomeMenuItem)e.SelectedItem).Id;
                // The drawer is closed and the selection cleared before navigating, so the same
                // entry fires ItemSelected again the next time it is tapped.
                App.masterDetailPage.IsPresented = false;
                ListViewMenu.SelectedItem = null;
                switch (id)
                {
                    case ((int)MenuItemType.Home):
                        
                            // On the home page itself, Home only closes the drawer and keeps it.
                            if (App.masterDetailPage.Detail.Navigation.NavigationStack.Last() is HomePage)
                            {
                                // The close is queued to the main thread from a background task,
                                // so it runs after this handler has returned.
                                Task.Run(() =>
                                {

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        App.masterDetailPage.IsPresented = false;
                                    });
                                });


                            }
                            else
                            {
                                // Assigning a new shell discards the whole current detail stack
                                // instead of popping back to an existing home page.
                                Application.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));
                            }
                        
                        
                        break;
                    case ((int)MenuItemType.Settings):
                        // Pages go onto Detail.Navigation, so going back returns to whatever page
                        // was shown before the drawer opened.
                        await App.masterDetailPage.Detail.Navigation.PushAsync(new Settingpage { });
                        break;
                    case ((int)MenuItemType.categories):
                        await App.masterDetailPage.Detail.Navigation.PushAsync(new CategoriesPage("", "0"));
                        break;
                    case ((int)MenuItemType.newProduct):
                        // New-products and bestseller lists share the first arguments and a
                        // category model with empty Id titled by the localized menu text; only the
                        // boolean set true differs, the sixth argument here and the tenth for
                        // bestsellers.
                        await App.masterDetailPage.Detail.Navigation.PushAsync(new ProductsPage(1, new Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel() { Name = AppResources.newproduct, Id = "" }, 20, 0, "", true,false));
                        break;
                    case ((int)MenuItemType.bestseller):
                        await App.masterDetailPage.Detail.Navigation.PushAsync(new ProductsPage(1, new Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel() { Name = AppResources.bestseller, Id = "" }, 20, 0, "", false, false, null, null, true));
                        break;
                    case ((int)MenuItemType.storeLocation):
                        await App.masterDetailPage.Detail.Navigation.PushAsync(new StoreLocationsPage { });
                        break;
                    case ((int)MenuItemType.Wishlist):
                        await App.masterDetailPage.Detail.Navigation.PushAsync(new WishlistPage { });
                        break;
                    case ((int)MenuItemType.call):
                        // Any exception from opening the chat is shown in an alert so the handler
                        // keeps running.
                        try
                        {
                            Xamarin.Forms.OpenWhatsApp.Chat.Open("+20 1000000000", AppResources
.Sendthismessage);

                        }
                        catch(Exception ex)
                        {
                            await DisplayAlert("Erro", ex.Message ,"OK");
                        }
  

                        break;
                    case ((int)MenuItemType.account):
                        // A signed-in user gets the account page pushed; a signed-out user gets a
                        // new shell whose root is the login page.
                        if (WebApiServices.loggedIn)
                        {
                            await App.masterDetailPage.Detail.Navigation.PushAsync(new MyAccountPage { });

                        }
                        else
                        {
                            Application.Current.MainPage = IniProperties.createMasterDetailPage(new LoginPage());

                        }

                        break;
                    case ((int)MenuItemType.Language):
 

                        // DisplayAlert returns true for the accept button, Arabic, and false for
                        // the cancel button, English.
                        if (await DisplayAlert("", AppResources.ChooseLanguage, AppResources.Arabic, AppResources.english))
                        {

                            changeLang("2");
                        }
                        else
                        {

                            changeLang("1");
                        }

                        break;
                     
                }
            };
        }

        /// <summary>
        /// Unlike the Home menu entry, this always rebuilds the shell with a new HomePage, even
        /// when the home page is already showing.
        /// </summary>
        public void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {

           Application.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));

        }

        /// <summary>
        /// Runs on a background thread, sets the culture and the stored language id, then rebuilds
        /// the shell on the main thread so every page is created again with the new strings.
        /// </summary>
        static void changeLang(string langId)
        {
            Task.Run(() =>
            {

                // Any id other than "2" takes the English branch, and langId is then reset to "1".
                if (langId == "2")
                {

                    // Picks the first neutral culture whose English name contains the word; First
                    // throws if the list holds no such culture.
                    Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo = Plugin.Multilingual.CrossMultilingual.Current.NeutralCultureInfoList.ToList().First(element => element.EnglishName.Contains("Arabic"));

                    langId = "2";

                    // AppResources lookups use this culture, so the HomePage built below reads its
                    // text in the chosen language.
                    Draderex.Resources.AppResources.Culture = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;

                }
                else
                {
                    Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo = Plugin.Multilingual.CrossMultilingual.Current.NeutralCultureInfoList.ToList().First(element => element.EnglishName.Contains("English"));

                    langId = "1";

                    Draderex.Resources.AppResources.Culture = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
                }
                // The same id goes to the web helper, to the persisted "LanguageId" property and
                // to the static int LanguageId.
                Helper.WebApiServices.setLanguage(langId);

                Application.Current.Properties["LanguageId"] = langId;
                Helper.WebApiServices.LanguageId = int.Parse(langId);

                Application.Current.SavePropertiesAsync();
                // MainPage is a UI object, so it is replaced on the main thread rather than inside
                // Task.Run.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));
                });
               
            });
        }

          /// <summary>
          /// Handles taps on the sign-in/logout label; the branch follows loggedIn at the time of
          /// the tap, not the label text.
          /// </summary>
          async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (!WebApiServices.loggedIn)
            {
                // Signed-out users get LoginPage pushed onto the detail stack, while the Account
                // menu entry replaces the whole shell.
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        App.masterDetailPage.IsPresented = false;
                        await App.masterDetailPage.Detail.Navigation.PushAsync(new LoginPage());

                    });
                });
                

            }
            else
            {
                Task.Run(() =>
                {
                    try
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {


                            // Removes the four stored keys and records LoggedIn as false, so the
                            // persisted properties no longer hold the signed-in session.
                            Application.Current.Properties.Remove("PrivateKey");
                            Application.Current.Properties.Remove("PublicKey");
                            Application.Current.Properties.Remove("CustomerGuid");
                          Application.Current.Properties.Remove("XD");
                           
                            Application.Current.Properties["LoggedIn"] = false;
                            



                            WebApiServices.loggedIn = false;
                            Application.Current.SavePropertiesAsync();
                            // A new user is created with a signature from the API public and
                            // secret keys, and auth info is initialized again, so later calls use
                            // that user.
                            WebApiServices.createUser(WebApiServices.Signature(IniProperties.Api_PublicKey, IniProperties.Api_SecretKey));
                            WebApiServices.initAuthInfo();
                           

                            // The shell is rebuilt last, after the session state has changed.
                            Application.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));




                        });
                        
                    }
                    catch (Exception)
                    {
                        
                    }
                });
            }
        }

        /// <summary>
        /// Each social tap handler opens one fixed external profile in the device's browser through
        /// Device.OpenUri.
        /// </summary>
        void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://www.facebook.com/examplestore"));

        }

         void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://twitter.com/examplestore"));

        }

         void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID"));

        }

        /// <summary>
        /// Same pattern as the other social handlers, with its own fixed address.
        /// </summary>
        void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://www.instagram.com/examplestore/"));

        }
    }
}
