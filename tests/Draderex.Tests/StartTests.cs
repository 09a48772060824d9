/*
 * Drives the app through a TestPhone harness as xUnit facts that cover translation, start-up,
 * guest identity, the home page, the menu and the footer. Each test starts a phone, which can be
 * offline or reuse a storage folder to act as a restart. It taps elements by their visible text
 * and checks either the type of CurrentPage or the text dump from Screen(). The phone is disposed
 * when its using block ends. Some tests change the CrossMultilingual culture and the
 * CrossConnectivity Override, which are global, so they must leave them as later tests expect.
 */
using System.Globalization;
using Draderex.Helper;
using Draderex.Views;
using Grand.Plugin.Misc.Mobile.Models;
using Plugin.Connectivity;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xunit;

namespace Draderex.Tests
{
    /// <summary>Jobs 1-5: start, landing, home, menu, footer and headers.</summary>
    public class StartTests
    {
        [Fact]
        public void TranslationsFollowTheCurrentLanguage()
        {
            // The culture is global, so English is set first to keep the markup extension's result
            // from depending on whichever test ran before.
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("en");
            Assert.Equal("Address", new TranslateExtension { Text = "Address" }.ProvideValue(null));
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("ar");
            // strings.get reads the current culture, so switching to Arabic alone changes the
            // result for the same key.
            Assert.Equal("العنوان", strings.get("Address"));
            // An unknown key comes back unchanged instead of failing.
            Assert.Equal("no such key", strings.get("no such key"));
            // Setting English again keeps later tests, which match English labels such as "label
            // Men", from seeing Arabic text.
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("en");
        }

        [Fact]
        public void FirstRunShowsTheSlidesAndATapOnOneOpensTheHomeShellFromThenOn()
        {
            // Both phones use this folder, so the second start sees what the first one stored, as
            // on a restarted device.
            string folder = TestPhone.NewFolder();
            using (var phone = TestPhone.Start(folder))
            {
                Assert.IsType<LandingHomePage>(phone.CurrentPage);
                Assert.Contains("landing2.jpg", phone.Screen());
                // Tapping a slide ends the first run, so the later start with freshShop false
                // skips the slides.
                phone.Tap("landing2");
                Assert.IsType<HomePage>(phone.CurrentPage);
            }
            using (var phone = TestPhone.Start(folder, freshShop: false))
            {
                // After the first run, the app starts with a MasterDetailPage as its main page and
                // goes straight to HomePage.
                Assert.IsType<MasterDetailPage>(phone.App.MainPage);
                Assert.IsType<HomePage>(phone.CurrentPage);
            }
        }

        [Fact]
        public void OfflineStartShowsTheNoInternetPageWhoseRetryStartsAgainOnceOnline()
        {
            using (var phone = TestPhone.Start(online: false))
            {
                Assert.IsType<NoInternetPage>(phone.CurrentPage);
                phone.Tap("button");
                // After 700 ms the NoInternetPage is still shown, so a retry made while offline
                // does not move on, even after a delay.
                phone.Wait(700);
                Assert.IsType<NoInternetPage>(phone.CurrentPage);
                // Override makes connectivity report online, so the next retry gets past the
                // check.
                CrossConnectivity.Current.Override = true;
                phone.Tap("button");
                Assert.IsType<LandingHomePage>(phone.CurrentPage);
                Assert.Contains("landing1.jpg", phone.Screen());
            }
        }

        [Fact]
        public void ARestartGoesOnAsTheSameGuestWithItsCart()
        {
            string folder = TestPhone.NewFolder();
            string guid;
            using (var phone = TestPhone.StartHome(folder))
            {
                // CustomerGuid in App.Properties is captured here so the restarted phone can be
                // checked against it.
                guid = phone.App.Properties["CustomerGuid"].ToString();
                // An empty errorMessage means the item was added.
                Assert.Equal("", WebApiServices.addToCart(1, new ProductDetailsMobileModel { Id = 1 }).errorMessage);
            }
            using (var phone = TestPhone.Start(folder, freshShop: false))
            {
                Assert.Equal(guid, phone.App.Properties["CustomerGuid"].ToString());
                // The cart fetched after the restart still holds the single item added before it.
                Assert.Single(WebApiServices.getShoppingCartItems().Items);
            }
        }

        [Fact]
        public void AGuestIsMadeOnlyFromTheAppsOwnKeyPair()
        {
            using (var phone = TestPhone.StartHome())
            {
                // PrivateKey is removed so that a key present at the end can only come from the
                // createUser call below.
                phone.App.Properties.Remove("PrivateKey");
                // A signature made with the wrong secret is refused by an exception whose message
                // mentions the signature.
                var refused = Assert.ThrowsAny<System.Exception>(() => WebApiServices.createUser(WebApiServices.Signature(IniProperties.Api_PublicKey, "not the secret")));
                Assert.Contains("signature", refused.Message);
                WebApiServices.createUser(WebApiServices.Signature(IniProperties.Api_PublicKey, IniProperties.Api_SecretKey));
                Assert.NotNull(phone.App.Properties["PrivateKey"]);
            }
        }

        [Fact]
        public void HomeShowsTheShopsDataAndOpensAProductACategoryAndTheCart()
        {
            using (var phone = TestPhone.StartHome())
            {
                string screen = phone.Screen();
                Assert.Contains("label Men", screen);
                Assert.Contains("slide-dresses.jpg", screen);
                Assert.Contains("Classic Cotton T-Shirt", screen);
                phone.Tap("Classic Cotton T-Shirt");
                Assert.IsType<ProductDetailsPage>(phone.CurrentPage);
                phone.Do("back");
                phone.Tap("label Women");
                Assert.IsNotType<HomePage>(phone.CurrentPage);
                phone.Do("back");
                // One slider timer however often home appears: one scroll per 5 seconds.
                int scrolls = 0;
                // Home has already appeared twice by now, so any extra slider timers would show up
                // as extra scroll requests.
                phone.CurrentPage.FindByName<Xamarin.Forms.CarouselView>("carouselslider").ScrollToRequested += (s, e) => scrolls++;
                phone.Wait(5500);
                // With one scroll every 5 seconds, 5.5 s gives one scroll, or two if a timer was
                // already part-way. More would mean extra timers.
                Assert.InRange(scrolls, 1, 2);
                phone.Tap("CART");
                Assert.IsType<CartPage>(phone.CurrentPage);
            }
        }

        [Fact]
        public void TheHomeHeartChangesOnTheMainThread()
        {
            using (var phone = TestPhone.StartHome())
            {
                // The heart is taken as the numbered element just before the product's label and
                // is tapped by that number.
                int heart = phone.NumberOf("label Classic Cotton T-Shirt") - 1;
                bool offMain = false;
                foreach (var element in TestPhone.Descendants(phone.CurrentPage))
                    element.PropertyChanged += (s, e) => offMain |= e.PropertyName == "Source" && !phone.Loop.IsMainThread;
                phone.Do("tap " + heart);
                Assert.Contains(heart + ". image fullheart.png", phone.Screen());
                Assert.False(offMain);
            }
        }

        [Fact]
        public void TheMenuOpensItsPages()
        {
            using (var phone = TestPhone.StartHome())
            {
                phone.Do("menu");
                Assert.IsType<HamburgerPage>(phone.CurrentPage);
                phone.Tap("label Store locations");
                Assert.IsType<StoreLocationsPage>(phone.CurrentPage);
                phone.Do("menu");
                phone.Tap("label Home");
                Assert.IsType<HomePage>(phone.CurrentPage);
                // A lost connection is told once: the home page that was replaced no longer listens.
                CrossConnectivity.Current.Override = false;
                // The empty command only lets the loop run, so the connectivity change is handled.
                phone.Do("");
                Assert.Contains("Please check your internet connection", phone.Alert);
                CrossConnectivity.Current.Override = true;
                phone.Do("1");
                // No alert after this step means no second listener, such as the replaced home
                // page, raised another one.
                Assert.Null(phone.Alert);
                phone.Do("menu");
                phone.Tap("label Best sellers");
                // Best sellers is identified only by the page title at the top of the screen dump.
                Assert.StartsWith("== page: Best sellers ==", phone.Screen());
                phone.Do("menu");
                phone.Tap("label Categories");
                Assert.IsType<CategoriesPage>(phone.CurrentPage);
                phone.Do("menu");
                phone.Tap("label Sign in");
                Assert.IsType<LoginPage>(phone.CurrentPage);
            }
        }

        [Fact]
        public void TheFooterOpensItsPages()
        {
            using (var phone = TestPhone.StartHome())
            {
                phone.Tap("Classic Cotton T-Shirt");
                phone.Tap("ADD TO CART");
                phone.Do("back");
                // The cart icon becomes cartfull.png once the cart holds an item.
                Assert.Contains("image cartfull.png", phone.Screen());
                phone.Tap("CATEGORIES");
                Assert.IsType<CategoriesPage>(phone.CurrentPage);
                // The inner header's cart icon shows the cart's state.
                Assert.Matches(@"searchicon2\.png\s+\d+\. image cartfull\.png", phone.Screen());
                phone.Tap("FAVOURITES");
                Assert.IsType<WishlistPage>(phone.CurrentPage);
                phone.Tap("HOME");
                Assert.IsType<HomePage>(phone.CurrentPage);
                phone.Tap("ACCOUNT");
                // For a guest, ACCOUNT leads to the sign-in page.
                Assert.IsType<LoginPage>(phone.CurrentPage);
            }
        }
    }
}
