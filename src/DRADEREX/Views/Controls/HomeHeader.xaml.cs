/*
 * Header view that loads its compiled XAML layout and handles taps through the app-wide static
 * App.masterDetailPage, which must be set before any tap: one handler opens the side menu, another
 * pushes a search page onto the detail page's navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FFImageLoading.Forms;
using Draderex.Views;

namespace Draderex.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeHeader : ContentView
    {
        /// <summary>
        /// Registered under the name "cartIconSource", with an empty-string default, and calls
        /// CartIconSourcePropertyChanged whenever its value changes.
        /// </summary>
        public static readonly BindableProperty CartIconSourceProperty =
                                                 BindableProperty.Create("cartIconSource",
                                                typeof(string),
                                                 typeof(HomeHeader), "",
                                                propertyChanged: CartIconSourcePropertyChanged);
        public string CartIconSource { get; set; }

        private static void CartIconSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var view = (HomeHeader)bindable;
            }
            catch (Exception)
            {

            }
        }

        public HomeHeader()
        {
            // Creates the child elements from the XAML, so it must run before any of them are
            // used.
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
        }

        async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
        }

        void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            // Setting IsPresented to true shows the master pane of the shared master-detail page.
            App.masterDetailPage.IsPresented = true;
        }

        async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            // Both SearchPage arguments are empty strings. The detail page must be inside a
            // NavigationPage for PushAsync to work.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new SearchPage("", ""));
        }
    }
}
