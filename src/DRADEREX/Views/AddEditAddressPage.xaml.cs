/*
 * Lets a customer create or edit an address and delete the current one. The constructor sets up
 * the view model as the binding context and takes an optional address to work on. Each time the
 * page appears it loads the address form model (only if none exists yet) and the state list. The
 * save handler checks the entries, copies them into EditCustomerAddressModel.Address, then calls
 * the edit or add service on a background task and opens MyAccountPage when the returned error
 * string is empty. Delete removes CurrentAddress, reloads the list held by MyInformation and pops
 * this page.
 */
using Draderex.CustomControl;
using Draderex.Helper;
using Draderex.Resources;
using Draderex.ViewModels;
using Draderex.Views.Controls;
using Nop.Web.Models.Customer;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditAddressPage : ContentPage
    {
        /// <summary>
        /// Serves as the binding context: CurrentAddress is the address being worked on, and
        /// EditCustomerAddressModel.Address receives the form values on save.
        /// </summary>
        AccountViewModel viewModel;
        /// <summary>
        /// Chooses editAddress over addAddress on save; when true, the saved model takes its Id
        /// from CurrentAddress.
        /// </summary>
        bool edit;
        /// <summary>
        /// Static and reassigned by every constructor call, so it points at the most recently
        /// created instance.
        /// </summary>
        public static Page page;

        /// <summary>
        /// A non-null address becomes CurrentAddress; with null the view model's own value stays.
        /// An edit save reads CurrentAddress.Id, so edit = true relies on CurrentAddress being set.
        /// </summary>
        public AddEditAddressPage(Nop.Web.Models.Common.AddressModel address = null, bool edit = false)
        {
            InitializeComponent();
            page = this;
            this.edit = edit;

            stkFooter.Children.Add(new Footer("MyProfile", this));
            BindingContext = viewModel = new AccountViewModel();
            if (address != null)
            {
                viewModel.CurrentAddress = address;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Running the prepare command only while the model is null keeps an already loaded
            // form model when the page reappears; the state list is reloaded on every appearance.
            if (viewModel.EditCustomerAddressModel == null)
            {
                viewModel.LoadPrepareAddressCommand.Execute(null);
            }
            viewModel.LoadStateListCommand.Execute(null);
        }

        void Switch_Toggled_1(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
        }

        bool IsValidEmail(string email)
        {
            var regex = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";

            return System.Text.RegularExpressions.Regex.IsMatch(email, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The delete and reload run on a thread-pool task; navigation and clearing IsBusy go
        /// through the main thread because they touch the UI.
        /// </summary>
        void Button_Clicked_DeleteAddress(System.Object sender, System.EventArgs e)
        {
            viewModel.IsBusy = true;
            Task.Run(() =>
            {
                WebApiServices.deleteAddress(viewModel.CurrentAddress.Id.ToString());
                MyInformation.viewModel.LoadCustomerAddressesCommand.Execute(null);
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync(true);

                    viewModel.IsBusy = false;
                });
            });
        }

        /// <summary>
        /// Every field is checked even after an earlier one fails, so all bad fields get marked at
        /// once; valid values are copied into Address as they pass.
        /// </summary>
        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            bool success = true;
            // An empty first or last name only turns the placeholder red; it leaves success
            // unchanged.
            if (string.IsNullOrEmpty(firstNameEntry.Text))
            {
                firstNameEntry.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.EditCustomerAddressModel.Address.FirstName = firstNameEntry.Text;
            }

            if (string.IsNullOrEmpty(lastNameEntry.Text))
            {
                lastNameEntry.PlaceholderColor = Color.Red;
            }
            else
            {
                viewModel.EditCustomerAddressModel.Address.LastName = lastNameEntry.Text;
            }

            // An empty email reddens the placeholder, a non-empty invalid one reddens the text,
            // and only a valid email is copied.
            if (string.IsNullOrEmpty(emailEntry.Text))
            {
                emailEntry.PlaceholderColor = Color.Red;
                success = false;
            }
            else if (!IsValidEmail(emailEntry.Text))
            {
                emailEntry.TextColor = Color.Red;
                success = false;
            }
            else
            {
                viewModel.EditCustomerAddressModel.Address.Email = emailEntry.Text;
            }

            // The country id is set to this fixed value on every save.
            viewModel.EditCustomerAddressModel.Address.CountryId = 32;
            // A state is required only when the list has more than one item; with zero or one item
            // the picker is skipped and StateProvinceId is left unchanged.
            if (statePicker.ItemsSource != null && statePicker.ItemsSource.Count > 1)
            {
                if (statePicker.SelectedItem == null)
                {
                    statePicker.TitleColor = Color.Red;
                    success = false;
                }
                else
                {
                    statePicker.BackgroundColor = Color.Transparent;
                    viewModel.EditCustomerAddressModel.Address.StateProvinceId = ((Nop.Web.Models.Common.BaseViewModel)statePicker.SelectedItem).Id;
                }

            }

            if (string.IsNullOrEmpty(cityEntry.Text))
            {
                cityEntry.PlaceholderColor = Color.Red;
                success = false;
            }
            else
            {
                viewModel.EditCustomerAddressModel.Address.City = cityEntry.Text;
            }

            // Each street line is enforced only when the model flags it as required; otherwise its
            // text is copied as is, even when empty.
            if (viewModel.EditCustomerAddressModel.Address.StreetAddressRequired && string.IsNullOrEmpty(address1Entry.Text))
            {
                address1Entry.PlaceholderColor = Color.Red;
                success = false;
            }
            else
            {
                viewModel.EditCustomerAddressModel.Address.Address1 = address1Entry.Text;
            }

            if (viewModel.EditCustomerAddressModel.Address.StreetAddress2Required && string.IsNullOrEmpty(address2Entry.Text))
            {
                address2Entry.PlaceholderColor = Color.Red;
                success = false;
            }
            else
            {
                viewModel.EditCustomerAddressModel.Address.Address2 = address2Entry.Text;
            }

            if (string.IsNullOrEmpty(zipCodeEntry.Text))
            {
                zipCodeEntry.PlaceholderColor = Color.Red;
                success = false;
            }
            else
            {
                viewModel.EditCustomerAddressModel.Address.ZipPostalCode = zipCodeEntry.Text;
            }

            if (string.IsNullOrEmpty(phoneEntry.Text))
            {
                phoneEntry.PlaceholderColor = Color.Red;
                success = false;
            }
            else
            {
                viewModel.EditCustomerAddressModel.Address.PhoneNumber = phoneEntry.Text;
            }

            if (!success)
            {
                Toast.ShowError(AppResources.fillemptyfild);
            }
            else
            {
                viewModel.IsBusy = true;
                Task.Run(async () =>
                {
                    // The services return an empty string on success and error text otherwise; ",
                    // " separators become line breaks, so "A, B" shows as two lines.
                    string error = "";
                    if (edit)
                    {
                        viewModel.EditCustomerAddressModel.Address.Id = viewModel.CurrentAddress.Id;
                        error = WebApiServices.editAddress(viewModel.EditCustomerAddressModel);
                    }
                    else
                    {
                        error = WebApiServices.addAddress(viewModel.EditCustomerAddressModel);
                    }

                    if (error == "")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            viewModel.IsBusy = false;
                            // A new MyAccountPage is pushed onto the master-detail Detail stack
                            // rather than this page being popped.
                            await App.masterDetailPage.Detail.Navigation.PushAsync(new MyAccountPage());
                        });
                    }
                    else
                    {
                        viewModel.IsBusy = false;
                        Toast.ShowError(AppResources.pleasecorrectfollowingmistakes + ":\n" + error.Replace(", ", "\n"));
                    }
                });
            }
        }

        /// <summary>
        /// Opens MyAccountPage without checking or saving anything.
        /// </summary>
        async void Button_Clicked_1(System.Object sender, System.EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new MyAccountPage());
        }
    }
}
