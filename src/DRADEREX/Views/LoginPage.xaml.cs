/*
 * Runs the login screen. Empty entries get a red placeholder; otherwise the login service is
 * called on a background task. On success a separate task refreshes the cart icon on the home and
 * products view models, and the app's main page becomes a master-detail page hosting a new home
 * page. On failure an error toast is shown. The other two taps open the register and
 * password-recovery pages.
 */
using System;
using System.Threading.Tasks;
using Draderex.Views.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Draderex.ViewModels;
using Draderex.Helper;

using Draderex.Views;

using Draderex.CustomControl;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Same instance as the BindingContext, so changing IsBusy here updates whatever the XAML
        /// binds to it.
        /// </summary>
        AccountViewModel viewModel;

        public LoginPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new AccountViewModel();
        }

        
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
           
          
            string username = txtEmail.Text;
            string password = txtpass.Text;
            // A null or empty Text counts as missing, so an entry typed in and then cleared is
            // flagged too.
            if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(password))
            {
                txtEmail.PlaceholderColor = Color.Red;

                txtpass.PlaceholderColor = Color.Red;
            }

            else if (string.IsNullOrEmpty(username))
            {
                txtEmail.PlaceholderColor = Color.Red;
            }

            else if (string.IsNullOrEmpty(password))
            {
                txtpass.PlaceholderColor = Color.Red;
            }

            else
            {
                // Set on the UI thread before the background work starts, and cleared in the
                // finally block whether the login succeeds, is rejected or throws.
                viewModel.IsBusy = true;

                Task.Run(() =>
                {
                    try
                    {
                        // Called synchronously inside Task.Run, which keeps the UI thread free.
                        // Any reply other than the exact string "Logged in!" is shown to the user
                        // unchanged as the error text.
                        string result = WebApiServices.login(username, password);

                        if (result != "Logged in!")
                        {

                            Device.BeginInvokeOnMainThread(() => {
                                Toast.ShowError(result);
                            });
                        }
                        else
                        {
                            // Not awaited, so the main page swap below can run before
                            // cartIconSource is copied. View models that are still null are
                            // skipped.
                            Task.Run(() =>
                            {
                                WebApiServices.setIcon();
                                if (!string.IsNullOrEmpty(IniProperties.cartIconSource))
                                {
                                    if (HomePage.viewModel != null )
                                    {
                                        HomePage.viewModel.cartIconSource = IniProperties.cartIconSource;

                                    }
                                    if (ProductsPage.viewModel != null)
                                    {
                                        ProductsPage.viewModel.cartIconSource = IniProperties.cartIconSource;

                                    }

                                }
                            });
                            // Page replacement and toasts touch UI, so they are marshalled back
                            // from the thread-pool thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Application.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));
                                Toast.ShowInfo(Draderex.Resources.AppResources.loggedin);
                            });
                        }

                    }
                    catch (Exception)
                    {
                        viewModel.IsBusy = false;
                        // Exceptions show a generic localized message instead of the service
                        // reply.
                        Device.BeginInvokeOnMainThread(() => Toast.ShowError(Draderex.Resources.AppResources.happen));
                    }
                    finally
                    {
                        viewModel.IsBusy = false;
                    }

                });

            }
        }

        async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
           

              // Pushes onto the Detail stack of App.masterDetailPage, so that static page must
              // already exist.
              await App.masterDetailPage.Detail.Navigation.PushAsync(new RegisterPage());
            
        }

        async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {

            await App.masterDetailPage.Detail.Navigation.PushAsync(new PasswordRecovery());
        }
    }
}
