/*
 * Shows an unavailable message with a retry button when the app has no connection. A retry swaps
 * in a spinner and checks connectivity on a background task. If still offline, it restores the
 * saved layout after half a second. Otherwise it starts API initialization, queues a customer-info
 * fetch behind it, and replaces the app's main page on the UI thread.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Draderex.Views
{
    public class NoInternetPage : ContentPage
    {
        /// <summary>
        /// Kept as a field so the retry handler can put the original message and button back after
        /// a failed check.
        /// </summary>
        StackLayout wrapper;
        public NoInternetPage()
        {
            wrapper = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var label = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            label.TextColor = Color.Gray;
            label.FontSize = 18;
            label.Text = Draderex.Resources.AppResources.storeunavailable;

            var button = new Button()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            button.Text = Draderex.Resources.AppResources.tryagain;
            button.Clicked += TryAgainButton_Clicked;

            var retryStack = new StackLayout() {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            retryStack.Children.Add(label);
            retryStack.Children.Add(button);

            wrapper.Children.Add(retryStack);
             
            Content = wrapper;
        }

        private void TryAgainButton_Clicked(object sender, EventArgs e)
        {
            // The spinner replaces the whole page content, so the retry layout is visible again
            // only if the offline branch restores it.
            Content = new ActivityIndicator { IsRunning = true };

            Task.Run(async () =>
            {
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    // The delay keeps the spinner on screen briefly before the layout returns. The
                    // UI change is then marshalled back to the main thread.
                    await Task.Delay(500);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Content = wrapper;
                    });
                }
                else
                { 
                    // These three calls run in order on one task, which is stored on App.
                    App.InitApiTask = Task.Run(() =>
                    {
                        Helper.WebApiServices.createUser(Helper.WebApiServices.Signature(Helper.IniProperties.Api_PublicKey, Helper.IniProperties.Api_SecretKey));
                        Helper.WebApiServices.initAuthInfo();
                        Helper.WebApiServices.initContainer();
                    });

                    Task.Run(async () =>
                    {
                        // Waits for the stored initialization task, so customer info is requested
                        // only after user creation, auth and container setup finish.
                        await App.InitApiTask;
                        Helper.WebApiServices.getCustomerInfo();
                    });

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Navigation does not wait for initialization. The master-detail home page
                        // is chosen when an "IsOpen" property exists, and the landing page
                        // otherwise.
                        Application.Current.MainPage = Application.Current.Properties.ContainsKey("IsOpen") ? Helper.IniProperties.createMasterDetailPage(new HomePage(false)) : new NavigationPage(new LandingHomePage());
                    });
                }
            });
        } 
    }
}
