/*
 * Code-behind of the inner-page header. It shows a default cart image unless CartIconSource gives
 * another one. Its tap handlers act on App.masterDetailPage: they pop or push pages on the Detail
 * page's navigation stack, or open the menu pane.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views.Controls
{
    /// <summary>
    /// Header of the inner pages: back, menu, logo, search and the cart icon.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InnerHeader : ContentView
    {
        /// <summary>
        /// The cart icon's image; an empty value shows the cart's state.
        /// </summary>
        public static readonly BindableProperty CartIconSourceProperty =
                                                 BindableProperty.Create("CartIconSource",
                                                typeof(string),
                                                 typeof(InnerHeader), "",
                                                propertyChanged: CartIconSourcePropertyChanged);
        public string CartIconSource
        {
            get { return (string)GetValue(CartIconSourceProperty); }
            set { SetValue(CartIconSourceProperty, value); }
        }

        private static void CartIconSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (InnerHeader)bindable;
            // A null or empty value falls back to the default cart icon from IniProperties, so
            // clearing the property restores it.
            view.cartImg.Source = string.IsNullOrEmpty((string)newValue) ? Helper.IniProperties.cartIconSource : (string)newValue;
        }

        public InnerHeader()
        {
            InitializeComponent();
            // The property's default is "" and no change callback runs while it stays at its
            // default, so the image is set here directly.
            cartImg.Source = Helper.IniProperties.cartIconSource;
        }

        async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Back goes one page down the detail page's navigation stack.
            await App.masterDetailPage.Detail.Navigation.PopAsync();
        }

        async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // Pushes a new CartPage every time, so repeated taps stack several cart pages.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new CartPage());
        }

        void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            // Setting IsPresented slides the master (menu) pane into view.
            App.masterDetailPage.IsPresented = true;
        }

        async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            // Opens search with both arguments empty.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new SearchPage("", ""));
        }
    }
}
