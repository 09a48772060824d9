/*
 * Shows certificate slides in a carousel that advances every seven seconds while the page is
 * visible. The constructor loads the slides through the view model and starts the timer.
 * OnDisappearing clears shown so the next tick ends the timer, and OnAppearing starts a new one
 * only if the old one has stopped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Draderex.ViewModels;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertifcatePage : ContentPage
    {
        CertificateViewModel viewModel;
        public static Page page;
        // The slide timer runs while the page is shown; OnAppearing starts it again once it has
        // stopped.
        bool shown, sliding = true;
        public CertifcatePage()
        {
            InitializeComponent();
            page=this;
            stkFooter.Children.Add(new Controls.Footer("",this));
            BindingContext = viewModel = new CertificateViewModel();
            viewModel.LoadSliderCommand.Execute(true);
            Device.BeginInvokeOnMainThread(StartSlideTimer);
        }

        private void StartSlideTimer()
        {
            Device.StartTimer(TimeSpan.FromSeconds(7), () => {
                // Returning false ends the Device timer, and clearing sliding lets OnAppearing
                // start a fresh one, so only one timer advances the carousel.
                if (!shown)
                    return sliding = false;
                // With an empty certItems the modulo throws, and the catch returns false, which
                // ends the timer.
                try
                {
                    // Wraps back to slide 0 after the last of certItems.
                    carousel.Position = (carousel.Position + 1) % viewModel.certItems.Count;
                    return true;
                }
                catch
                {
                    return false;
                }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            shown = true;
            if (!sliding)
            {
                sliding = true;
                StartSlideTimer();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            shown = false;
        }
    }
}
