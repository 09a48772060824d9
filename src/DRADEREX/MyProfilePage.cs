/*
 * Builds the account area as a top-tabbed page with four child pages, the first and last both
 * AccountPage instances. The tab bar is styled with the configured icon color, and the page title
 * follows the selected tab. The hardware back button does not go back; instead it replaces the
 * application's main page with a fresh home master-detail page.
 */
using System;

using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Resx = Draderex.Resources;
using Naxam.Controls.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Draderex.Views.Controls;
using Draderex.Helper;
using Draderex.Views;

namespace Draderex
{
    public class MyProfilePage : TopTabbedPage
    {
        public InnerHeader InnerPage { get; set; }
        public MyProfilePage()
        {
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // Swipe paging is turned off only on Android tablets; phones and iOS keep swiping
            // between tabs.
            if (Device.Idiom == TargetIdiom.Tablet && Device.RuntimePlatform == Device.Android)
            {
                On<Xamarin.Forms.PlatformConfiguration.Android>().SetIsSwipePagingEnabled(false);
            }
            this.Title = Resx.AppResources.Account;
            On<Android>().SetBarItemColor(Color.FromHex("#333"));
            On<Android>().SetBarSelectedItemColor(Color.FromRgb(IniProperties.iconColor.Item1, IniProperties.iconColor.Item2, IniProperties.iconColor.Item3));


            var accountsPage = new AccountPage();
            var addressPage = new AddressPage();
            var ordersPage = new OrdersPage();
            var downloadPage = new AccountPage();

            this.Children.Add(accountsPage);
            this.Children.Add(addressPage);
            this.Children.Add(ordersPage);
            this.Children.Add(downloadPage);

            InnerPage = new InnerHeader();
            SelectedItem = accountsPage;
            this.CurrentPageChanged += CurrentPageHasChanged;

            //-- COLORS --//
            if (Device.RuntimePlatform == Device.iOS)
            {
                BarTextColor = Color.FromHex("#333");
            }
            BarBackgroundColor = Color.White;
            BarIndicatorColor = Color.FromRgb(IniProperties.iconColor.Item1, IniProperties.iconColor.Item2, IniProperties.iconColor.Item3);
            //-- COLORS --//
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            Xamarin.Forms.Application.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));
            return true;
        }

        protected void CurrentPageHasChanged(object sender, EventArgs e)
        {
            // Copies the selected child's Title to this page, e.g. switching to the orders tab
            // shows that page's title.
            this.Title = CurrentPage.Title;
        }

        void Wishlist_Clicked(object sender, EventArgs e)
        {

        }

        void Cart_Clicked(object sender, EventArgs e)
        {

        }
    }
}
