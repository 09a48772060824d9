/*
 * Backs a page that edits the signed-in customer's first name, surname and email. Two handlers,
 * one for a tap gesture and one for a button, run the same steps. They validate the entries, copy
 * the accepted values into the view model's CurrentCustomerInfo, and send that object to the web
 * API on a worker thread. An empty reply opens MyAccountPage, and any other reply is shown as an
 * error toast. The view model's IsBusy flag is set before the call and cleared in both the success
 * and the exception paths.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Draderex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;

namespace Draderex.Views{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditMyInfoPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor and used as the BindingContext, so the save handlers edit the
        /// same CurrentCustomerInfo instance that the bindings see.
        /// </summary>
        private AccountViewModel viewModel;
        public static Page page;
        public EditMyInfoPage()
        {
            InitializeComponent();
            // Each new instance overwrites this static field, so it holds the page that was
            // constructed most recently.
            page = this;
            BindingContext = viewModel = new AccountViewModel();
            // Adds the shared footer control to the stkFooter layout, passing the "MyProfile" key
            // and this page.
            stkFooter.Children.Add(new Controls.Footer("MyProfile", this));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        void Switch_Toggled_1(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
        }
        void TapGestureRecognizer_Tapped_Cancel(System.Object sender, System.EventArgs e)
        {
            // Pops this page with animation and discards the entries without saving anything.
            Navigation.PopAsync(true);
        }
        /// <summary>
        /// Same flow as Button_Clicked.
        /// </summary>
        void TapGestureRecognizer_Tapped_Save(System.Object sender, System.EventArgs e)
        {
            // Only the email checks clear this flag.
            bool IsAllCorrect = true;
            // An empty first name or surname only turns that placeholder red. It does not block
            // the save, and CurrentCustomerInfo keeps its earlier value for that field.
            if (string.IsNullOrEmpty(nameEntry.Text))
            {
                nameEntry.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.CurrentCustomerInfo.FirstName = nameEntry.Text;
            }
            if (string.IsNullOrEmpty(surnameEntry.Text))
            {
                surnameEntry.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.CurrentCustomerInfo.LastName = surnameEntry.Text;
            }
            // An empty email marks the placeholder, while a malformed email marks the typed text.
            // Either case stops the save.
            if (string.IsNullOrEmpty(emailEntry.Text))
            {
                emailEntry.PlaceholderColor = Color.Red;
                IsAllCorrect = false;
            }
            else if (!IsValidEmail(emailEntry.Text))
            {
                emailEntry.TextColor = Color.Red;
                IsAllCorrect = false;
            }
            else
            {
                viewModel.CurrentCustomerInfo.Email = emailEntry.Text;
            }
            if (IsAllCorrect)
            {
                // Set on the UI thread before the worker starts, so any busy indicator bound to it
                // shows during the request.
                viewModel.IsBusy = true;
                Task.Run((async () =>
                {
                    try{
                    // A synchronous call on the worker thread. An empty string means success, and
                    // any other string is treated as the error message to display.
                    string Result = Helper.WebApiServices.editCustomerInfo(viewModel.CurrentCustomerInfo);
                    if (Result != "")
                    {
                        Helper.Toast.ShowError(Result);
                    }
                    else
                    {
                        // Navigation touches the UI, so it is queued onto the main thread.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await App.masterDetailPage.Detail.Navigation.PushAsync(new MyAccountPage());
                        });
                    }
                    // Cleared as soon as the push is queued, which can be before the new page
                    // appears.
                    viewModel.IsBusy = false;
                    }
                    catch (Exception)
                    {
                        // Covers any exception from the API call, clears the busy flag and shows a
                        // generic error message.
                        viewModel.IsBusy = false;
                        Helper.Toast.ShowError(Draderex.Resources.AppResources.happen);
                    }
                }));
            }
            else
            {
                // Shown when the email is empty or invalid. Name or surname problems alone never
                // reach this branch.
                Helper.Toast.ShowError(Draderex.Resources.AppResources.pleasecorrecthighlightedmistakes);
            }
        }
        private bool IsValidEmail(string email)
        {
            return Regex.IsMatch(email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// Runs the same validation and save steps as TapGestureRecognizer_Tapped_Save.
        /// </summary>
        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            bool IsAllCorrect = true;
            if (string.IsNullOrEmpty(nameEntry.Text))
            {
                nameEntry.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.CurrentCustomerInfo.FirstName = nameEntry.Text;
            }
            if (string.IsNullOrEmpty(surnameEntry.Text))
            {
                surnameEntry.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.CurrentCustomerInfo.LastName = surnameEntry.Text;
            }
            if (string.IsNullOrEmpty(emailEntry.Text))
            {
                emailEntry.PlaceholderColor = Color.Red;
                IsAllCorrect = false;
            }
            else if (!IsValidEmail(emailEntry.Text))
            {
                emailEntry.TextColor = Color.Red;
                IsAllCorrect = false;
            }
            else
            {
                viewModel.CurrentCustomerInfo.Email = emailEntry.Text;
            }
            if (IsAllCorrect)
            {
                viewModel.IsBusy = true;
                Task.Run(async () =>
                {
                    try{
                    string Result = Helper.WebApiServices.editCustomerInfo(viewModel.CurrentCustomerInfo);
                    if (Result != "")
                    {
                        Helper.Toast.ShowError(Result);
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await App.masterDetailPage.Detail.Navigation.PushAsync(new MyAccountPage());
                        });
                    }
                    // Reached only when no exception is thrown; the catch clears it otherwise.
                    viewModel.IsBusy = false;
                    }
                    catch (Exception)
                    {
                        viewModel.IsBusy = false;
                        Helper.Toast.ShowError(Draderex.Resources.AppResources.happen);
                    }
                });
            }
            else
            {
                Helper.Toast.ShowError(Draderex.Resources.AppResources.pleasecorrecthighlightedmistakes);
            }
        }
    }
}
