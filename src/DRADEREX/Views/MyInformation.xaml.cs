/*
 * Shows the customer's account information and addresses, reloading the addresses each time the
 * page appears through a static view model. Tap and button handlers open pages for editing the
 * info, changing the password, or adding or editing an address. To edit an address, the handler
 * reads its id from the tapped grid and finds the matching model.
 */
using Draderex.Models;
using Draderex.ViewModels;
using Nop.Web.Models.Common;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyInformation : ContentPage
    {
        /// <summary>
        /// Each new page overwrites this static field, so it holds the most recently constructed
        /// page's view model.
        /// </summary>
        public static AccountViewModel viewModel;

        public MyInformation()
        {
            InitializeComponent();
            BindingContext = viewModel = new AccountViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including a return from a pushed edit page.
            viewModel.LoadCustomerAddressesCommand.Execute(null);

        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();

        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
          
        }

        private async void TapGestureRecognizer_Tapped_EditMyInfo(object sender, EventArgs e)
        {

            await this.Navigation.PushAsync(new EditMyInfoPage());

        }

        private async void TapGestureRecognizer_Tapped_EditAddress(object sender, EventArgs e)
        {
            var grid = sender as Grid;
            // Expects the grid's first child to be a label whose text is the address id, e.g. "12"
            // gives 12.
            Label address = (Label)grid.Children.ElementAt(0);
            int addressId = Convert.ToInt32(address.Text);

            // Yields null when no address has that id.
            AddressModel am = viewModel.CustomerAddressModel.Addresses.Where(g => g.Id == addressId).FirstOrDefault();
            await this.Navigation.PushAsync(new AddEditAddressPage(am, true));

        }

        private async void Button_Clicked_AddNewAddress(object sender, EventArgs e)
        {
            // Uses the detail page's navigation stack rather than this page's own.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new AddEditAddressPage(null, false));

        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new ChangePasswordPage());

        }
    }
}
