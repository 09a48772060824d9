using System;
using Draderex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    /// <summary>
    /// The shop's web checkout, signed in with the customer's token.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckOut : ContentPage
    {
        AccountViewModel viewModel;
        public CheckOut()
        {
            InitializeComponent();
            this.BindingContext = viewModel = new AccountViewModel();
            stkFooter.Children.Add(new Controls.Footer("", this));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only load once, so coming back to the page keeps the checkout where it was.
            if (string.IsNullOrEmpty(viewModel.CheckOutUrl))
            {
                viewModel.LoadCheckOutCommand.Execute(null);
            }
        }

        void OnNavigatedHandler(System.Object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            // The web checkout ends on the shop's order-completed address; the customer is then
            // brought home, where the order-success alert is shown.
            if (e.Url != null && e.Url.IndexOf("checkout/completed", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Xamarin.Forms.Application.Current.MainPage = Helper.IniProperties.createMasterDetailPage(new HomePage(true));
            }
        }
    }
}
