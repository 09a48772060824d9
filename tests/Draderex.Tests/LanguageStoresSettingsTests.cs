/*
 * Covers the language switch, store locations, settings and social links, the profile tabs, and
 * pages that no navigation reaches, on a TestPhone. Helpers read the direction marker from the
 * first screen line, push pages straight onto the detail navigation, search the logical tree for a
 * control, and log in the demo customer through WebApiServices. Tests that change shared state
 * (the current culture, the Facebook client's profile) restore it in a finally block so later
 * tests start clean. Others seed the store directly to build orders and locations.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
using Draderex.Helper;
using Draderex.ViewModels;
using Draderex.Views;
using Grand.Plugin.Misc.Mobile.Models;
using Host;
using Plugin.FacebookClient;
using Xamarin.Forms;
using Xunit;

namespace Draderex.Tests
{
    /// <summary>Jobs 6 and 29-31: language, store locations, settings pages, and the pages nothing opens.</summary>
    public class LanguageStoresSettingsTests
    {
        /// <summary>
        /// The first line of the screen dump carries the page's direction and is marked "(right to
        /// left)" while Arabic is chosen.
        /// </summary>
        static bool RightToLeft(Phone phone) => phone.Screen().Split('\n')[0].Contains("(right to left)");

        /// <summary>Shows a page that nothing in the app opens, as a page pushed in the shell.</summary>
        static void Open(Phone phone, Page page)
        {
            // RunUntilIdle lets the page load its data before the test reads the screen.
            App.masterDetailPage.Detail.Navigation.PushAsync(page);
            phone.RunUntilIdle();
        }

        /// <summary>
        /// Depth-first through the logical children: returns the element itself if it is a T, else
        /// the first match found among its children in order, or null when none exists.
        /// </summary>
        static T Find<T>(Element e) where T : Element =>
            e as T ?? ((IElementController)e).LogicalChildren.Select(Find<T>).FirstOrDefault(f => f != null);

        static void LogIn(Phone phone)
        {
            // The login goes through the API, and the idle run lets the app settle before any taps
            // follow.
            Assert.Equal("Logged in!", WebApiServices.login("demo@draderex.test", "Demo1234"));
            phone.RunUntilIdle();
        }

        [Fact]
        public void ChoosingArabicInTheMenuSwitchesTextsDirectionAndTheShopsLanguageAndEnglishSwitchesBack()
        {
            using (var phone = TestPhone.StartHome())
            {
                // The languages alert lists Arabic as choice 1 and English as choice 2; each
                // choice switches both the direction and the shop's texts, and the menu follows
                // the direction too.
                phone.Do("menu");
                phone.Tap("Languages.png");
                Assert.Contains("1) Arabic", phone.Alert);
                phone.Do("1");
                Assert.True(RightToLeft(phone));
                Assert.Contains("label الرئيسية", phone.Screen());
                Assert.Contains("label رجال", phone.Screen());
                phone.Do("menu");
                Assert.True(RightToLeft(phone));
                phone.Tap("Languages.png");
                phone.Do("2");
                Assert.False(RightToLeft(phone));
                Assert.Contains("label HOME", phone.Screen());
                Assert.Contains("label Men", phone.Screen());
            }
        }

        [Fact]
        public void TheLanguageChosenOnMyAccountIsKeptAtTheNextStart()
        {
            // Both starts use one folder, and the second reuses it with freshShop false, so the
            // language must come from what the first run left there.
            string folder = TestPhone.NewFolder();
            using (var phone = TestPhone.StartHome(folder))
            {
                LogIn(phone);
                phone.Do("menu");
                phone.Tap("myaccount.png");
                Assert.IsType<MyAccountPage>(phone.CurrentPage);
                // Choose language on the account page switches to Arabic without an alert and
                // returns to the home page.
                phone.Tap("Choose language");
                Assert.IsType<HomePage>(phone.CurrentPage);
                Assert.True(RightToLeft(phone));
                Assert.Contains("label حسابي", phone.Screen());
            }
            using (var phone = TestPhone.Start(folder, freshShop: false))
            {
                Assert.True(RightToLeft(phone));
                Assert.Contains("label حسابي", phone.Screen());
                Assert.Contains("label رجال", phone.Screen());
            }
        }

        [Fact]
        public void StoresAreGroupedByCityThatExpandAndCollapseAndAStoreOpensItsMap()
        {
            using (var phone = TestPhone.StartHome())
            {
                // Store locations load as 3 collapsed city groups, and tapping a city toggles its
                // stores.
                phone.Do("menu");
                phone.Tap("store.png");
                string screen = phone.Screen();
                Assert.Contains("list, 3 groups", screen);
                Assert.DoesNotContain("Downtown", screen);
                phone.Tap("label Cairo");
                Assert.Contains("label Heliopolis", phone.Screen());
                phone.Tap("label Cairo");
                Assert.DoesNotContain("Heliopolis", phone.Screen());
                phone.Tap("label Alexandria");
                // A phone whose culture writes decimals with a comma reads the shop's dot decimals.
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                // The culture changes only around the tap that opens the map, and the finally
                // block restores it so a failure cannot leave the rest of the run in de-DE.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    phone.Tap("label Smouha");
                }
                finally
                {
                    System.Globalization.CultureInfo.CurrentCulture = culture;
                }
                // The map page shows the coordinates with dot decimals, a pin, the address and the
                // phone number.
                Assert.IsType<mapsLocation>(phone.CurrentPage);
                screen = phone.Screen();
                Assert.Contains("map at 31.2156, 29.9553", screen);
                Assert.Contains("pin We are here at 31.2156, 29.9553", screen);
                Assert.Contains("label 20 Victor Emmanuel Sq.", screen);
                Assert.Contains("label +20 3 4250 0003", screen);
            }
        }

        [Fact]
        public async Task EachCityIsOneGroupInTheOrderItFirstAppears()
        {
            using (var phone = TestPhone.StartHome())
            {
                // A sixth location in Cairo, added after the others, must join the first group
                // rather than form a new one.
                ShopServer.Server.Store.StoreLocations.Add(new ShopServer.LocationRow { Id = "6", City = "Cairo", Name = "Maadi", Lat = "29.96", Long = "31.25" });
                var viewModel = new StoreLocationViewModel();
                // ExecuteAllItemsCommand returns the number of locations loaded; groups keep
                // first-appearance order and their stores keep load order, all starting collapsed.
                Assert.Equal(6, await viewModel.ExecuteAllItemsCommand());
                Assert.Equal(new[] { "Cairo", "Alexandria", "Giza" }, viewModel.StoreLocationGroup.Select(g => g.Title));
                Assert.Equal(new[] { "Downtown", "Heliopolis", "Maadi" }, viewModel.StoreLocationGroup[0].Select(s => s.Name));
                Assert.All(viewModel.StoreLocationGroup, g => Assert.False(g.Expanded));
                // Loading again (a refresh) shows each city once.
                Assert.Equal(6, await viewModel.ExecuteAllItemsCommand());
                Assert.Equal(new[] { "Cairo", "Alexandria", "Giza" }, viewModel.StoreLocationGroup.Select(g => g.Title));
            }
        }

        [Fact]
        public void SettingsShowTheShopsTopicsAndCertificatesAndTheMenuOpensChatAndSocialPages()
        {
            using (var phone = TestPhone.StartHome())
            {
                phone.Do("menu");
                phone.Tap("setting.png");
                // Topics and certificates open from the settings page, and each topic page is left
                // with back.
                phone.Tap("About us");
                Assert.IsType<AboutUs>(phone.CurrentPage);
                Assert.Contains("We are a family-run clothing shop", phone.Screen());
                phone.Do("back");
                phone.Tap("Return policy");
                Assert.Contains("Items can be returned within 14 days", phone.Screen());
                phone.Do("back");
                phone.Tap("Certificates");
                Assert.Contains("list, 5 items", phone.Screen());
                Assert.Contains("image cer1.jpg", phone.Screen());
                // A swipe to the 4th certificate: auto-advance goes on to the 5th.
                var carousel = Find<CarouselViewControl>(phone.CurrentPage);
                // Setting Position acts as the swipe; the loop waits at most 80 × 100 ms = 8 s for
                // auto-advance and stops early once the position changes.
                carousel.Position = 3;
                for (int i = 0; i < 80 && carousel.Position == 3; i++)
                    phone.Wait(100);
                Assert.Equal(4, carousel.Position);
                // The WhatsApp and Facebook menu items open links, which the phone records as
                // notices.
                phone.Do("menu");
                phone.Tap("wwhatsapp.png");
                Assert.Contains(phone.Notices, n => n.StartsWith("opened https://wa.me/201000000000?text="));
                phone.Do("menu");
                phone.Tap("facebook2.png");
                Assert.Contains("opened https://www.facebook.com/examplestore", phone.Notices);
            }
        }

        [Fact]
        public void MyProfileShowsRewardPointsAddressesAndOrdersInItsTabs()
        {
            using (var phone = TestPhone.StartHome())
            {
                LogIn(phone);
                Assert.Equal("", WebApiServices.addToCart(1, new ProductDetailsMobileModel { Id = 1 }).errorMessage);
                var store = ShopServer.Server.Store;
                var customer = store.ByPublicKey(phone.App.Properties["PublicKey"].ToString());
                // The order for product 1 is placed straight in the store for the logged-in
                // customer, found by the public key the app keeps in its properties, with the
                // first saved address.
                var order = store.PlaceOrder(customer, customer.Addresses[0], null, out _);
                Open(phone, new MyProfilePage());
                string screen = phone.Screen();
                Assert.Contains("label Ahmed Hassan", screen);
                // 120 welcome points and a tenth of the order's 210 LE, each point worth 0.25 LE.
                Assert.Contains("label Your current balance is 141 reward points (35.25 LE)", screen);
                // The history, newest first, with the balance after each entry (the screen shows no table rows).
                var table = Find<TableView>(((TabbedPage)phone.CurrentPage).CurrentPage);
                // Skips the section's first cell and each row's first label, leaving three columns
                // per entry: points, balance and reason, so the newest row reads 21 and 120 + 21 =
                // 141.
                var rows = table.Root[0].Skip(1).Select(c => ((StackLayout)((ViewCell)c).View).Children.Select(l => ((Label)l).Text).Skip(1).ToArray()).ToList();
                Assert.Equal(new[] { "21", "141", "Earned for order #" + order.Id }, rows[0]);
                Assert.Equal(new[] { "120", "120", "Welcome bonus" }, rows[1]);

                // Deleting the only address after confirming also empties the server's list, and
                // Add new address opens the editor.
                phone.Tap("tab Address");
                Assert.Contains("label 15 El Nozha St., Heliopolis", phone.Screen());
                phone.Tap("deleteDark.png");
                phone.Do("1");
                Assert.DoesNotContain("El Nozha", phone.Screen());
                Assert.Empty(WebApiServices.getAddresses().Addresses);
                phone.Tap("Add new address");
                Assert.IsType<AddEditAddressPage>(phone.CurrentPage);
                phone.Do("back");

                // The orders tab lists the order placed above.
                phone.Tap("tab myorders");
                Assert.Contains("label Order number: " + order.Id, phone.Screen());
            }
        }

        [Fact]
        public void PagesNothingOpensShowTheirContentWhenOpened()
        {
            using (var phone = TestPhone.StartHome())
            {
                LogIn(phone);
                // MyInformation shows the customer and the address, and tapping the address opens
                // the editor filled with it.
                Open(phone, new MyInformation());
                Assert.Contains("label Ahmed Hassan", phone.Screen());
                Assert.Contains("label 15 El Nozha St., Heliopolis", phone.Screen());
                phone.Tap("15 El Nozha St.");
                Assert.IsType<AddEditAddressPage>(phone.CurrentPage);
                Assert.Contains("entry [15 El Nozha St., Heliopolis]", phone.Screen());

                // CatogoryPage with an empty Id shows the top categories and drills into Men like
                // the footer's page.
                Open(phone, new CatogoryPage("Categories", ""));
                Assert.Contains("label Accessories", phone.Screen());
                phone.Tap("label Men");
                Assert.Contains("label T-Shirts", phone.Screen());

                Open(phone, new ProfilePage());
                Assert.Contains("image topbarlogo", phone.Screen());
                Open(phone, new MainPage());
                Assert.Contains("label Welcome to Xamarin.Forms!", phone.Screen());
                // AddressEditPage is made by reflection from the app assembly by type name and
                // left beneath the OrdersPage pushes, so each Close can be checked to return to
                // it.
                var addressEdit = (Page)Activator.CreateInstance(typeof(App).Assembly.GetType("Draderex.AddressEditPage"), null, true, null);
                Open(phone, addressEdit);
                Assert.Equal(addressEdit, phone.CurrentPage);
                // OrdersPage is first checked with no orders, then again after an order placed
                // straight in the store.
                Open(phone, new OrdersPage());
                Assert.Contains("label You have no orders yet", phone.Screen());
                phone.Tap("button Close.png");
                Assert.Equal(addressEdit, phone.CurrentPage);
                Assert.Equal("", WebApiServices.addToCart(1, new ProductDetailsMobileModel { Id = 1 }).errorMessage);
                var customer = ShopServer.Server.Store.ByPublicKey(phone.App.Properties["PublicKey"].ToString());
                var order = ShopServer.Server.Store.PlaceOrder(customer, customer.Addresses[0], null, out _);
                Open(phone, new OrdersPage());
                Assert.Contains("label Order number: " + order.Id, phone.Screen());
                phone.Tap("button Close.png");
                Assert.Equal(addressEdit, phone.CurrentPage);
            }
        }

        [Fact]
        public void FacebookLoginReadsTheProfileOnlyOfSomeoneSignedIn()
        {
            using (var phone = TestPhone.StartHome())
            {
                // With no profile set, login leaves Profile null; once a profile is set on the
                // Facebook client it reads the name and email, and the finally block clears it so
                // other tests start without one.
                var page = new facebooklogin();
                Open(phone, page);
                phone.Tap("button login");
                Assert.Null(page.Profile);
                CrossFacebookClient.Current.Profile = "{\"id\":\"7\",\"name\":\"Mona Adel\",\"email\":\"mona@example.test\",\"picture\":{\"data\":{\"url\":\"https://example.test/mona.jpg\"}}}";
                try
                {
                    phone.Tap("button login");
                    Assert.Equal("Mona Adel", page.Profile.FullName);
                    Assert.Equal("mona@example.test", page.Profile.Email);
                }
                finally
                {
                    CrossFacebookClient.Current.Profile = null;
                }
            }
        }
    }
}
