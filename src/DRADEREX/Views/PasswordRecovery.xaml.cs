/*
 * Lets a user request password recovery for an email address. Tapping the button checks that an
 * email was entered, marks the view model busy, and calls the recovery web service on a background
 * task. A success result shows a toast and opens the login page in the master-detail page's detail
 * stack.
 */
using Acr.UserDialogs;
using Draderex.Helper;
using Xamarin.Forms;
using System;
using Draderex.ViewModels;
using Draderex.CustomControl;

namespace Draderex.Views
{
    public partial class PasswordRecovery : ContentPage
    {
        AccountViewModel viewModel;
        /// <summary>
        /// Set in the constructor, so it points to the most recently created instance.
        /// </summary>
        public static Page page;
        public PasswordRecovery()
        {
            InitializeComponent();
            page = this;
            this.BindingContext = viewModel = new AccountViewModel();
            stkFooter.Children.Add(new Controls.Footer("PasswordRecovery", this));
        }

        void TapGestureRecognizer_Tapped_Cancel(object sender, EventArgs e)
        {
            this.Navigation.PopAsync();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // With no email entered, no request is sent and the busy flag is left unchanged.
            if (string.IsNullOrEmpty(emailEntry.Text))
            {
                emailEntry.PlaceholderColor = Color.Red;
                return;
            }
            this.viewModel.IsBusy = true;
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    Tuple<string, int> retval = Helper.WebApiServices.passwordRecovery(emailEntry.Text);
                    // Item2 is the status code: 0 means success, -1 shows Item1 as the error
                    // detail, and any other code shows nothing.
                    if (retval.Item2 == 0)
                    {
                        Toast.ShowSuccess(retval.Item1);
                        // The web call runs off the UI thread, so navigation is sent back to the
                        // main thread.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
						   await App.masterDetailPage.Detail.Navigation.PushAsync(new LoginPage());
                        });
                    }
                    else if (retval.Item2 == -1)
                    {
                        Toast.ShowError(strings.get("pleasecorrecthighlightedmistakes") + ":\n" + retval.Item1.ToString());
                    }
                }
                catch (Exception)
                {
                    this.viewModel.IsBusy=false;
                }
                finally
                {
                  // Clears the busy flag for every outcome, including exceptions, which are caught
                  // and not reported.
                  this.viewModel.IsBusy=false;
                }
            });
        }
    }
}
