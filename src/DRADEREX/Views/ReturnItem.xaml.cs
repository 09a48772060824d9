/*
 * Hosts a return-request page: the constructor binds a new AccountViewModel that holds the order
 * id, and each time the page appears the view model's load command runs if no return request URL
 * is set yet. When a web navigation reaches a URL containing "ReturnRequestMobileResult", the page
 * shows an alert and replaces the app's main page with a fresh home page.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Draderex.ViewModels;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReturnItem : ContentPage
    {

        AccountViewModel viewModel;
        public ReturnItem(string orderId, string orderNumber)
        {
            InitializeComponent();
            this.BindingContext = viewModel = new AccountViewModel();
            viewModel.OrderId = orderId;
            stkFooter.Children.Add(new Controls.Footer("",this));

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The check stops the load command from running again on later appearances once a URL
            // has been set.
            if (string.IsNullOrEmpty(viewModel.ReturnRequestUrl))
            {
                viewModel.LoadReturnRequestCommand.Execute(null);
            }
        }

        void OnNavigatedHandler(System.Object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            if(e.Url.Contains("ReturnRequestMobileResult"))
            {
                DisplayAlert("",Draderex.Resources.AppResources.reordercreated,Draderex.Resources.AppResources.Ok);
                Xamarin.Forms.Application.Current.MainPage = Helper.IniProperties.createMasterDetailPage(new HomePage(false));
            }
        }

    }
}
