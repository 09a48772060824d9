/*
 * Drives a customer account screen with four tabs (customer info, orders, addresses, logout) that
 * share one static AccountViewModel; OnAppearing and the tab handlers run its load commands, while
 * each tab handler recolours all four tab frames and shows one content stack. Logout removes the
 * stored customer keys, rebuilds the WebApiServices user from the app's API key pair and refreshes
 * the cart icon on the home and products view models. The language handler switches between
 * language ids 1 and 2 and rebuilds the main page. Address and order item handlers find their ids
 * by reading Labels at fixed child positions of the item template's Grid, so they depend on that
 * template's layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draderex.Helper;
using Draderex.Models;
using Draderex.Resources;
using Draderex.Views.Controls;
using Nop.Web.Models.Common;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountPage : ContentPage
    {
        List<HomeMenuItem> menuItems = null;
        /// <summary>
        /// Static, so each new MyAccountPage replaces the references the previous instance left
        /// here; code elsewhere can reach the current page and its view model through them.
        /// </summary>
        public static Page page;
        public static ViewModels.AccountViewModel viewModel;
        public MyAccountPage()
        {
            this.InitializeComponent();

            page = this;
            // The binding context and the static viewModel are one instance, so commands run
            // through viewModel update the bound UI.
            BindingContext = viewModel = new ViewModels.AccountViewModel();
            addressesList.ItemTemplate = new DataTemplate(LoadDataTemplate);
            ordersList.ItemTemplate = new DataTemplate(new OrderTemplate { root = this }.LoadDataTemplate);
            // Start state: the customer info tab is highlighted and the addresses and orders
            // stacks are hidden, the same state TapGestureRecognizer_Tapped restores.
            stkAddresses.IsVisible = false;
            stkOrders.IsVisible = false;
            CustomerInfoFrame.BackgroundColor = Color.FromHex("#f58220");
            CustomerInfoLbl.TextColor = Color.White;
            stkFooter.Children.Add(new Footer("MyProfile",this));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads on every appearance, so returning from the address, order or profile pages
            // shows current data.
            viewModel.LoadPrepareOrdersCommand.Execute(null);
            viewModel.LoadCustomerAddressesCommand.Execute(null);
            viewModel.LoadCustomerInfoCommand.Execute(null);
        }
        async void TapGestureRecognizer_Tapped_Login(System.Object sender, System.EventArgs e)
        {
            // Pops this page before pushing LoginPage, so the login page takes this page's place
            // on the stack rather than sitting above it.
            await Navigation.PopAsync();
            await Navigation.PushAsync(new LoginPage());
        }
        void TapGestureRecognizer_Tapped_Logout(System.Object sender, System.EventArgs e)
        {
            // Set on the UI thread before the background work starts; the finally block below
            // clears it whether or not logout succeeds.
            viewModel.IsBusy = true;
            Task.Run(() =>
            {
                try
                {
                    // Removing the stored keys and setting LoggedIn to false make the saved
                    // properties describe a logged-out customer.
                    Application.Current.Properties.Remove("PrivateKey");
                    Application.Current.Properties.Remove("PublicKey");
                    Application.Current.Properties.Remove("CustomerGuid");
                    Application.Current.Properties.Remove("XD");
                    Application.Current.Properties["LoggedIn"] = false;
                    WebApiServices.loggedIn = false;
                    // Not awaited, so the steps below do not wait for the properties to be
                    // written.
                    Application.Current.SavePropertiesAsync();
                    // Rebuilds the service user from a signature of the app's API public and
                    // secret keys, then reinitialises auth info, so later calls do not use the
                    // removed customer keys.
                    WebApiServices.createUser(WebApiServices.Signature(IniProperties.Api_PublicKey, IniProperties.Api_SecretKey));
                    WebApiServices.initAuthInfo();
                    // With loggedIn now false, HideLogin becomes true and ShowUserInfo false.
                    viewModel.HideLogin = !WebApiServices.loggedIn;
                    viewModel.ShowUserInfo = WebApiServices.loggedIn;

                    // Runs as a separate task, so navigation does not wait for the icon refresh;
                    // the cart icon goes only to view models that already exist, and an empty
                    // source leaves them as they were.
                    Task.Run(() =>
                    {
                        WebApiServices.setIcon();

                        if (!String.IsNullOrEmpty(IniProperties.cartIconSource))
                        {
                            if (HomePage.viewModel != null)
                            {
                                HomePage.viewModel.cartIconSource = IniProperties.cartIconSource;
                            }
                            if (ProductsPage.viewModel != null)
                            {
                                ProductsPage.viewModel.cartIconSource = IniProperties.cartIconSource;
                            }

                        }
                    });
                    // This code runs on a worker thread, so the pop is marshalled to the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() => Navigation.PopAsync());
                }
                catch (Exception)
                {
                    viewModel.IsBusy = false;
                    Device.BeginInvokeOnMainThread(() => Toast.ShowError(AppResources.happen));
                }
                finally
                {
                    viewModel.IsBusy = false;
                }
            });


        }

        void TapGestureRecognizer_Tapped_ChangLanguage(System.Object sender, System.EventArgs e)
        {
            // Toggles the language: if LanguageId is 1, the Arabic neutral culture and id "2" are
            // chosen; any other value selects English and "1". For example, LanguageId 2 gives
            // English and "1". First throws if no neutral culture's English name contains the
            // word.
            Task.Run(() =>
            {
                string languageId = "";
                if (WebApiServices.LanguageId == 1)
                {
                    CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.NeutralCultureInfoList.ToList().First(element => element.EnglishName.Contains("Arabic") == true);
                    languageId = "2";
                }
                else
                {
                    CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.NeutralCultureInfoList.ToList().First(element => element.EnglishName.Contains("English") == true);
                    languageId = "1";
                }
                // Setting the resource culture makes AppResources strings resolve in the new
                // language.
                AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                WebApiServices.setLanguage(languageId);
                Application.Current.Properties["LanguageId"] = languageId;
                // languageId is always "1" or "2" here, so int.Parse cannot fail.
                WebApiServices.LanguageId = int.Parse(languageId);
                Application.Current.SavePropertiesAsync();
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Replacing MainPage with a new master-detail page on the main thread rebuilds
                    // the pages, so they load their text in the new culture.
                    Application.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));
                });
            });
        }

        /// <summary>
        /// Customer info tab: like every tab handler, it recolours all four frames so that only the
        /// chosen tab carries the highlight colour.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            CustomerInfoFrame.BackgroundColor = Color.FromHex("#f58220");
            CustomerInfoLbl.TextColor = Color.White;

            LogoutFrame.BackgroundColor = Color.White;
            LogoutLbl.TextColor = Color.Black;

            orderFrame.BackgroundColor = Color.White;
            orderLbl.TextColor = Color.Black;

            Addressframe.BackgroundColor = Color.White;
            Addresslbl.TextColor = Color.Black;

            stkAddresses.IsVisible = false;
            stkInfo.IsVisible = true;
            stkOrders.IsVisible = false;

            viewModel.LoadPrepareOrdersCommand.Execute(null);
        }

        /// <summary>
        /// Logout tab: it is highlighted before the confirmation dialog, and the else branch
        /// restores the customer info tab if the user declines.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            LogoutFrame.BackgroundColor = Color.FromHex("#f58220");
            LogoutLbl.TextColor = Color.White;

            orderFrame.BackgroundColor = Color.White;
            orderLbl.TextColor = Color.Black;

            CustomerInfoFrame.BackgroundColor = Color.White;
            CustomerInfoLbl.TextColor = Color.Black;

            Addressframe.BackgroundColor = Color.White;
            Addresslbl.TextColor = Color.Black;

            stkAddresses.IsVisible = false;
            stkOrders.IsVisible = false;
            stkOrders.IsVisible = false;

            // DisplayAlert returns true when the Yes button is chosen.
            if (await DisplayAlert(AppResources.Logout, AppResources.areyousurelogout, AppResources.Yes, AppResources.No))
            {
                viewModel.IsBusy = true;
                Task.Run(() =>
                {
                    // The whole sequence is marshalled back to the main thread because it replaces
                    // MainPage and sets view model properties; this path also clears
                    // currentCustomerInfo.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            Application.Current.Properties.Remove("PrivateKey");
                            Application.Current.Properties.Remove("PublicKey");
                            Application.Current.Properties.Remove("CustomerGuid");
                            Application.Current.Properties.Remove("XD");
                            Application.Current.Properties["LoggedIn"] = false;
                            WebApiServices.loggedIn = false;
                            WebApiServices.currentCustomerInfo = null;

                            Application.Current.SavePropertiesAsync();
                            WebApiServices.createUser(WebApiServices.Signature(IniProperties.Api_PublicKey, IniProperties.Api_SecretKey));
                            WebApiServices.initAuthInfo();
                            // Replaces the whole navigation root with a new home page, which
                            // leaves this page's stack.
                            Application.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));

                            viewModel.HideLogin = !WebApiServices.loggedIn;
                            viewModel.ShowUserInfo = WebApiServices.loggedIn;

                            Task.Run(() =>
                            {
                                WebApiServices.setIcon();

                                if (!String.IsNullOrEmpty(IniProperties.cartIconSource))
                                {
                                    if (HomePage.viewModel != null)
                                    {
                                        HomePage.viewModel.cartIconSource = IniProperties.cartIconSource;
                                    }
                                    if (ProductsPage.viewModel != null)
                                    {
                                        ProductsPage.viewModel.cartIconSource = IniProperties.cartIconSource;
                                    }

                                }
                            });

                        }
                        catch (Exception)
                        {
                            viewModel.IsBusy = false;
                            Toast.ShowError(AppResources.happen);
                        }
                        finally
                        {
                            viewModel.IsBusy = false;
                        }
                    });
                });
            }
            else
            {
                // Declined: show the info stack again and move the highlight back from logout to
                // customer info.
                stkInfo.IsVisible = true;
                stkAddresses.IsVisible = false;
                stkOrders.IsVisible = false;

                LogoutFrame.BackgroundColor = Color.White;
                LogoutLbl.TextColor = Color.Black;
                CustomerInfoFrame.BackgroundColor = Color.FromHex("#f58220");
                CustomerInfoLbl.TextColor = Color.White;

            }

        }

        /// <summary>
        /// Orders tab: shows only the orders stack and reloads orders each time it is chosen.
        /// </summary>
        private void TapGestureRecognizer_Tapped_Orders(object sender, EventArgs e)
        {
            orderFrame.BackgroundColor = Color.FromHex("#f58220");
            orderLbl.TextColor = Color.White;

            LogoutFrame.BackgroundColor = Color.White;
            LogoutLbl.TextColor = Color.Black;

            CustomerInfoFrame.BackgroundColor = Color.White;
            CustomerInfoLbl.TextColor = Color.Black;

            Addressframe.BackgroundColor = Color.White;
            Addresslbl.TextColor = Color.Black;


            stkAddresses.IsVisible = false;
            stkInfo.IsVisible = false;
            stkOrders.IsVisible = true;
            viewModel.LoadPrepareOrdersCommand.Execute(null);

        }

        /// <summary>
        /// Addresses tab: shows only the addresses stack and reloads addresses each time it is
        /// chosen.
        /// </summary>
        private void TapGestureRecognizer_Tapped_Address(object sender, EventArgs e)
        {

            Addressframe.BackgroundColor = Color.FromHex("#f58220");
            Addresslbl.TextColor = Color.White;

            CustomerInfoFrame.BackgroundColor = Color.White;
            CustomerInfoLbl.TextColor = Color.Black;

            orderFrame.BackgroundColor = Color.White;
            orderLbl.TextColor = Color.Black;

            LogoutFrame.BackgroundColor = Color.White;
            LogoutLbl.TextColor = Color.Black;


            stkAddresses.IsVisible = true;
            stkInfo.IsVisible = false;
            stkOrders.IsVisible = false;
            viewModel.LoadCustomerAddressesCommand.Execute(null);

        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The button sits in the address item Grid, whose first child is a Label holding the
            // address id as text.
            var g = (Grid)((Button)sender).Parent;
            var addressLabel = (Label)g.Children.ElementAt(0);
            // Convert.ToInt32 throws on non-numeric text and returns 0 for null; for example, the
            // text "15" gives 15.
            var addressId = Convert.ToInt32(addressLabel.Text);


            // FirstOrDefault yields null when no loaded address has that id, and that null is
            // passed to AddEditAddressPage.
            var addressInfo = viewModel.CustomerAddressModel.Addresses.Where(g2 => g2.Id == addressId).FirstOrDefault();
            await Navigation.PushAsync(new AddEditAddressPage(addressInfo, true));


        }

        /// <summary>
        /// Here the sender is the order item Grid itself; child 0 holds the order id and child 1
        /// the order number.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            var g = (Grid)sender;
            var idLabel = (Label)g.Children.ElementAt(0);
            var orderNumberLabel = (Label)g.Children.ElementAt(1);


            // Pushed on the master-detail Detail stack rather than this page's Navigation.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new OrderPage(idLabel.Text, orderNumberLabel.Text));

        }

        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {

            var img = (Image)sender;
            var g = (Grid)img.Parent;
            // The tapped Image's parent Grid holds the address id in its first child Label.
            var idHoleder = (Label)g.Children.ElementAt(0);

            var deleteConfirm = await DisplayAlert(AppResources.deleteaddress, AppResources.areyousuredeleteaddress, AppResources.Yes, AppResources.No);

            if (deleteConfirm)
            {

                // Runs the delete call on a worker thread without awaiting it, so the handler
                // returns once the task starts.
                Task.Run(() =>
                {


                    var deleteAddressResult = WebApiServices.deleteAddress(idHoleder.Text);
                    // An empty result string means success and triggers an address reload on the
                    // main thread; any other string is shown as the error text.
                    if (deleteAddressResult == "")
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            viewModel.LoadCustomerAddressesCommand.Execute(null);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Toast.ShowError(deleteAddressResult);
                        });
                    }
                });


            }
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new ChangePasswordPage());

        }

        private async void Button_Clicked_2(object sender, EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new EditMyInfoPage());
        }

        private async void Button_Clicked_3(object sender, EventArgs e)
        {
            // A null address with false opens the page to add a new address rather than edit one.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new AddEditAddressPage(null, false));
        }

        private async void Button_Clicked_4(object sender, EventArgs e)
        {

            // This depends on the order template. Child 0 of the button's parent is the order id
            // label. Child 1 is an inner Grid whose third child is the order number label.
            var g = (Grid)((Button)sender).Parent;
            var idLabel = (Label)g.Children.ElementAt(0);
            var grid = (Grid)g.Children.ElementAt(1);
            var orderNumberLabel = (Label)grid.Children.ElementAt(2);

            // Opens the same OrderPage as TapGestureRecognizer_Tapped_2, but reads the order
            // number from the nested Grid layout.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new OrderPage(idLabel.Text, orderNumberLabel.Text));
        }

        private async void Button_Clicked_5(object sender, EventArgs e)
        {

            // Same child lookup as Button_Clicked_4, so it depends on the same order template
            // layout.
            var g = (Grid)((Button)sender).Parent;
            var idLabel = (Label)g.Children.ElementAt(0);
            var grid = (Grid)g.Children.ElementAt(1);
            var orderNumberLabel = (Label)grid.Children.ElementAt(2);

            // Opens ReturnItem for the order with the id and order number read above.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new ReturnItem(idLabel.Text, orderNumberLabel.Text));
        }
    }
}
