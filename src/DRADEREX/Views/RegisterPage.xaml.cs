/*
 * Sign-up page that binds an AccountViewModel, loads its register model on first appearance, and
 * on tapping the register control copies each form entry into that model while turning empty or
 * malformed fields red. Only the email, password and confirm-password fields can block submission;
 * empty first name, last name, username or mobile fields are highlighted but still allow it. A
 * valid form is sent to the web API on a background task. On success the page refreshes the cart
 * icon source on the home and products view models and replaces the main page with a new
 * master-detail home page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// Also the BindingContext, so the XAML and this handler share the same RegisterViewModel
        /// that receives the form values.
        /// </summary>
        private ViewModels.AccountViewModel viewModel;
        public RegisterPage()
        {
            InitializeComponent();
            BindingContext = this.viewModel = new ViewModels.AccountViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The load runs only when no register model exists yet, so reappearing after
            // navigation does not reload it.
            if (viewModel.RegisterViewModel == null)
                viewModel.LoadRegisterModelCommand.Execute(null);

        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Pushes the login page onto the detail navigation stack of the app-wide master-detail
            // page.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new LoginPage());
            
        }

        void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Starts true and is cleared only by the email, password and confirm-password checks.
            bool save = true;
            //Đăng ký
            if (string.IsNullOrEmpty(txtFirst.Text))
            {
                txtFirst.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.RegisterViewModel.FirstName = txtFirst.Text;
            }
            if (string.IsNullOrEmpty(txtUserName.Text))
            {
                txtUserName.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.RegisterViewModel.Username = txtUserName.Text;
            }
            
            if (string.IsNullOrEmpty(txtLast.Text))
            {
                txtLast.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.RegisterViewModel.LastName = txtLast.Text;
            }
            if (string.IsNullOrEmpty(txtEmail.Text))
            {
                txtEmail.PlaceholderColor = Color.Red;
                save = false;
            }
            else
            {
                // A non-empty but malformed address turns the typed text red rather than the
                // placeholder. For example, "a@b" fails because the domain needs at least one
                // dot-separated label.
                if (!IsValidEmail(txtEmail.Text))
                {
                    txtEmail.TextColor = Color.Red;
                    save = false;
                }
                else
                    viewModel.RegisterViewModel.Email = txtEmail.Text;

            }
            if (string.IsNullOrEmpty(txtMobile.Text))
            {
                txtMobile.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.RegisterViewModel.Phone = txtMobile.Text;
            }
            if (string.IsNullOrEmpty(txtPass.Text))
            {
                txtPass.PlaceholderColor = Color.Red;
                save = false;
            }
            else
            {
                // Both password fields go through the same Base64Encode, so identical inputs
                // produce identical stored values.
                viewModel.RegisterViewModel.Password = Helper.WebApiServices.Base64Encode(txtPass.Text);
            }
            if (string.IsNullOrEmpty(txtconfirmPass.Text))
            {
                txtconfirmPass.PlaceholderColor = Color.Red;
                save = false;
            }
            else
            {
                viewModel.RegisterViewModel.ConfirmPassword = Helper.WebApiServices.Base64Encode(txtconfirmPass.Text);
            }
            // Set before the save check, so each branch below is responsible for clearing it.
            viewModel.IsBusy = true;

            if (save)
            {
                // The web call runs on a thread-pool task that the handler does not await, so the
                // tap returns at once.
                System.Threading.Tasks.Task.Run(() =>
                {
                    var registermodel = Helper.WebApiServices.register(viewModel.RegisterViewModel);

                    if (registermodel.Errors.Count > 0)
                    {
                        var errstr = "";
                        foreach (var item in registermodel.Errors)
                        {
                            errstr = errstr + item + "\n";
                        }
                        // The errors are joined with trailing newlines, and Substring drops the
                        // last one. For example, ["A","B"] becomes "A\nB\n", then "A\nB".
                        Helper.Toast.ShowError(Draderex.Resources.AppResources.pleasecorrecthighlightedmistakes + ":\n" + errstr.Substring(0, errstr.Length - 1));
                    }
                    else
                    {
                        // This second task is also not awaited, so the icon refresh can overlap
                        // the page switch below. It touches only view models that already exist,
                        // and only when the icon source is non-empty.
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            Helper.WebApiServices.setIcon();
                            if (!string.IsNullOrEmpty(Helper.IniProperties.cartIconSource))
                            {
                                if (HomePage.viewModel != null)
                                {
                                    HomePage.viewModel.cartIconSource = Helper.IniProperties.cartIconSource;
                                }
                                if (ProductsPage.viewModel != null)
                                {
                                    ProductsPage.viewModel.cartIconSource = Helper.IniProperties.cartIconSource;
                                }
                            }

                        });
                        // Replacing MainPage is marshalled to the UI thread because this code is
                        // running on a background task.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            Application.Current.MainPage = Helper.IniProperties.createMasterDetailPage(new HomePage(false));
                            Helper.Toast.ShowInfo(Draderex.Resources.AppResources.loggedin);
                        });
                    }
                    // Runs on the background task after either outcome, clearing the flag set
                    // before submission.
                    viewModel.IsBusy = false;
                });

            }
            else
            {
                viewModel.IsBusy = false;
                Helper.Toast.ShowError(Draderex.Resources.AppResources.pleasecorrecthighlightedmistakes);
            }

        }
        bool IsValidEmail(string email)
        {
            // \A and \Z anchor the whole string. IgnoreCase lets uppercase letters match the
            // lowercase character classes.
            return System.Text.RegularExpressions.Regex.IsMatch(email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
    }
}
