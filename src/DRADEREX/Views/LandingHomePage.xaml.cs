/*
 * Shows the landing slides, loaded by the view model, and moves the carousel on every seven
 * seconds while this page's parent is the app's main page. Tapping records a flag in the app
 * properties and replaces the main page with the master-detail home.
 */
using System;
using Draderex.Helper;
using Draderex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LandingHomePage : ContentPage
    {
        LandingViewModel viewModel;
        public LandingHomePage()
        {
            InitializeComponent();
            // One view model instance serves both as binding context and as the source of the load
            // command.
            BindingContext = viewModel = new LandingViewModel();
            viewModel.LoadSliderCommand.Execute(true);

            Device.BeginInvokeOnMainThread(() => {
                Device.StartTimer(
                         TimeSpan.FromSeconds(7),
                        () =>
                        {
                            // Stops once the slides have given way to the home shell: nothing shows
                            // this page again.
                            if (Application.Current.MainPage != Parent)
                                return false;
                            try
                            {
                                // The index wraps at three: from position 2, (2 + 1) % 3 gives 0,
                                // back to the first slide.
                                carousel.Position = (carousel.Position + 1) % 3;
                                return true;
                            }
                            catch
                            {
                                // Returning false ends the timer, so one failure stops the
                                // rotation for good.
                                return false;
                            }
                        });
            });
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The string "1" is stored under "IsOpen" and written to storage by the next line.
            App.Current.Properties["IsOpen"] = "1";
            Application.Current.SavePropertiesAsync();
            App.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));
        }
    }
}
