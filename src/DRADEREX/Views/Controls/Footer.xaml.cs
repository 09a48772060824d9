/*
 * Builds a five-tab footer bar (home, cart, wishlist, categories, account). It highlights the tab
 * that matches the page key given to the constructor and sends taps to the matching page. The
 * constructor creates the cart and wishlist icons in code and publishes them through static
 * members, along with the page key and navigation, so the most recent footer owns that shared
 * state. Each time the owning page appears, it takes those statics back and starts background
 * tasks that refresh the cart and wishlist icons through Helper.WebApiServices. Taps push pages
 * onto the detail stack of App.masterDetailPage, except home, which replaces the main page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Footer : ContentView
    {
        /// <summary>
        /// Static: set by every constructor and again by the page on screen each time it appears.
        /// </summary>
        public static string selectedPage;
        public object index;
        /// <summary>
        /// The page whose Appearing event this footer hooks to reclaim the shared statics.
        /// </summary>
        public Page rootPage;
        public string CartIconSource { get; set; }
        /// <summary>
        /// Static so Helper code can swap the badge icon without a Footer reference; the page on
        /// screen takes it over each time it appears.
        /// </summary>
        public static FFImageLoading.Forms.CachedImage cartImg { get; set; }
        public string WishlistIconSource { get; set; }
        /// <summary>
        /// Holds the wishlist icon of the footer most recently built or shown, in the same way as
        /// cartImg.
        /// </summary>
        public static FFImageLoading.Forms.CachedImage WhishlistImg { get; set; }
        /// <summary>
        /// Set only in the constructor, not on Appearing, so it keeps the Navigation of the last
        /// footer constructed.
        /// </summary>
        public static INavigation navigation;
        public Footer(string pageKey, Page root)
        {
            InitializeComponent();
            Footer.selectedPage = pageKey;
            rootPage = root;
            Footer.navigation = this.Navigation;

            homeImg.Source = "homeicon.png";
            homeImg.WidthRequest = 35;
            homeImg.HeightRequest = 35;
            // Held in a local so the Appearing handler can put this footer's own icon back into
            // the static cartImg later.
            FFImageLoading.Forms.CachedImage footerCartImg = new FFImageLoading.Forms.CachedImage();

            footerCartImg.WidthRequest = 35;
            footerCartImg.HeightRequest = 35;
            footerCartImg.Source = "cart.png";
            cartImg = footerCartImg;
            iconStack.Children.Add(cartImg);


            FFImageLoading.Forms.CachedImage footerWishlistImg = new FFImageLoading.Forms.CachedImage();
            footerWishlistImg.WidthRequest = 35;
            footerWishlistImg.HeightRequest = 35;
            
            footerWishlistImg.Source = "wishlist.png";
            WhishlistImg = footerWishlistImg;
            wishiconStack.Children.Add(WhishlistImg);


            categoriesImg.Source = "categories.png";
            categoriesImg.WidthRequest = 35;
            categoriesImg.HeightRequest = 35;


            myaccountImg.Source = "myaccount2.png";
            myaccountImg.WidthRequest = 35;
            myaccountImg.HeightRequest = 35;

            // Keys are compared case-sensitively, and "wishlist" is lowercase while the others are
            // capitalized. A key that matches none of them leaves every tab with its default icon.
            if (selectedPage == "Home")
            {
                lblHome.TextColor = Color.White;
                homeImg.Source = "homew.png";
                // Only the Home key sets this Helper flag; no other branch here touches it.
                Helper.IniProperties.categoriesIds = true;
            }
            else if (selectedPage == "Cart")
            {
                lblCart.TextColor = Color.White;
                cartImg.Source = "cartw.png";
            }
            else if (selectedPage == "Categories")
            {
                lblCatagories.TextColor = Color.White;
                categoriesImg.Source = "categoriesw.png";
            }
             else if (selectedPage == "wishlist")
            {
                lblFavourie.TextColor = Color.White;
                WhishlistImg.Source = "Favouritew.png";
            }
            else if (selectedPage == "MyProfile")
            {
                lblmyaccount.TextColor = Color.White;
                myaccountImg.Source = "myaccountw.png";
            }
            // The page on screen takes the statics over and refreshes its icons each time it appears.
            rootPage.Appearing += (s, e) =>
            {
                Footer.selectedPage = pageKey;
                cartImg = footerCartImg;
                WhishlistImg = footerWishlistImg;
                // On the cart page the badge is rebuilt from the current cart after
                // App.InitApiTask completes. Other pages call setIcon at once, without waiting for
                // that task.
                if (selectedPage == "Cart") {
                    Task.Run(async () =>
                    {
                        await App.InitApiTask;
                        Helper.WebApiServices.setIconWithCurrentCart();
                    });
                }
                else
                {
                    Task.Run(() =>
                    {
                        Helper.WebApiServices.setIcon();
                    });
                }
                // Same split for the wishlist. Both refreshes run on thread-pool tasks that this
                // handler does not await.
                if (selectedPage == "wishlist")
                {
                    Task.Run(async () =>
                    {
                        await App.InitApiTask;
                        Helper.WebApiServices.setIconWithCurrentWishlist();
                    });
                }
                else
                {
                    Task.Run(() =>
                    {
                        Helper.WebApiServices.setWishListIcon();
                    });
                }
            };
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Account tab: logged-in users go to MyAccountPage, everyone else goes to LoginPage.
        /// </summary>
        async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // my account
            if (Helper.WebApiServices.loggedIn == true)
            {
                await App.masterDetailPage.Detail.Navigation.PushAsync(new MyAccountPage());

            }
            else
            {
                await App.masterDetailPage.Detail.Navigation.PushAsync(new LoginPage());
            }
        }

        async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new WishlistPage());


        }

        async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new CartPage());
        }
        async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            // Pushes a new CategoriesPage with the arguments "" and "0".
            await App.masterDetailPage.Detail.Navigation.PushAsync(new CategoriesPage("", "0"));
        }
        void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {

            // Home swaps Application.Current.MainPage for a freshly built master-detail page
            // instead of pushing a page. This drops the existing detail navigation stack.
            Application.Current.MainPage = Helper.IniProperties.createMasterDetailPage(new HomePage(false));
        }
    }
}
