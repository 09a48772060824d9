/*
 * Runs a password-change form: the button checks that the old, new and confirmation entries are
 * non-empty, then sends them to the web API on a background task while the view model's busy flag
 * is set. Result code 0 shows a success toast and pushes the account page onto the master-detail
 * detail stack; -1 shows the returned message as an error. Cancel pops this page.
 */
using System;
using Draderex.Helper;
using Draderex.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Draderex.Resources;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        /// <summary>
        /// Also the binding context, so IsBusy changes reach whatever the page binds to it.
        /// </summary>
        private AccountViewModel viewModel;
        public ChangePasswordPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new AccountViewModel();
        }

        void TapGestureRecognizer_Tapped_Cancel(System.Object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // Checks stop at the first empty field: only that entry's placeholder turns red,
            // nothing is sent, and colours are never reset here.
            if(string.IsNullOrEmpty(OldPasswordEntry.Text))
            {
                OldPasswordEntry.PlaceholderColor = Color.Red;
                return;
            }
            if (string.IsNullOrEmpty(PasswordEntry.Text))
            {
                PasswordEntry.PlaceholderColor = Color.Red;
                return;
            }
            if (string.IsNullOrEmpty(PasswordConfirmEntry.Text))
            {
                PasswordConfirmEntry.PlaceholderColor = Color.Red;
                return;
            }
            viewModel.IsBusy = true;
            // The call runs off the UI thread, so the navigation below is marshalled back with
            // BeginInvokeOnMainThread.
            Task.Run(()=>
            {
                try
                {
                    var response = WebApiServices.changePassword( OldPasswordEntry.Text, PasswordEntry.Text, PasswordConfirmEntry.Text);
                    // Item2 is a status code and Item1 its message; codes other than 0 and -1 show
                    // nothing.
                    if (response.Item2 == 0)
                    { 
                        Toast.ShowSuccess(response.Item1);
                        Device.BeginInvokeOnMainThread(async () => {    
                            await App.masterDetailPage.Detail.Navigation.PushAsync(new MyAccountPage());
                        });
                    }
                    else if(response.Item2 == -1)
                    {
                        Toast.ShowError(AppResources.pleasecorrecthighlightedmistakes + ":" + "\n" +response.Item1.ToString());
                    }
                }
                catch (Exception)
                {
                    viewModel.IsBusy = false;
                    Toast.ShowError(AppResources.happen);
                }
                finally
                {
                    // Runs on every path, so the busy flag clears after success, an error code or
                    // an exception.
                    viewModel.IsBusy = false;
                }
            });         
        }
    }
}
