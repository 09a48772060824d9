/*
 * Process-wide static settings and caches shared by the app's pages: service endpoint and key
 * values, screen size, icon colours and sources, and lists of cart, wishlist and category models
 * that any code can read or replace. createMasterDetailPage builds the app's root navigation shell
 * and also stores it in App.masterDetailPage, so later code reading that field sees the most
 * recently built shell.
 */
using Grand.Plugin.Misc.Mobile.Models;
using Nop.Web.Models.Catalog;
using Nop.Web.Models.ShoppingCart;
using System;
using System.Collections.Generic;
using Draderex.ViewModels;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Draderex.Models;

namespace Draderex.Helper
{
    public class IniProperties
    {
        /// <summary>
        /// Static ints stay 0 until some code assigns them.
        /// </summary>
        public static int screenWidth { get; set; }
        public static int screenHeigth { get; set; }
        public static string Api_URL { get; set; } = "https://store.example/";
        public static string Api_PublicKey { get; set; } = "YOUR_API_PUBLIC_KEY";
        public static string Api_SecretKey { get; set; } = "YOUR_API_SECRET_KEY";
        public static string PushNotificationTitle { get; set; } = "shopapp";
        /// <summary>
        /// Three integer colour components; tintColor below has the same shape.
        /// </summary>
        public static Tuple<int, int, int> iconColor { get; set; } = new Tuple<int, int, int>(49, 49, 49);
        public static Tuple<int, int, int> tintColor { get; set; } = new Tuple<int, int, int>(40, 104, 147);
        public static string cartIconSource { get; set; }
        public static string cartIconBtnSource { get; set; }
        public static string cartIconBtnSourceproduct { get; set; }
        public static string WishlistIconSource { get; set; }
        
        /// <summary>
        /// These lists start empty and are shared by reference, so changes made through one page
        /// are seen by every other reader.
        /// </summary>
        public static IList<ShoppingCartItemModel> ShoppingCartItems = new List<ShoppingCartItemModel>();
        public static IList<WishlistItemModel> WishListItems = new List<WishlistItemModel>();
        public static IList<CategoryMobileModel> ParentCategories = new List<CategoryMobileModel>();
        public static IList<CategoryMobileModel> TopCategories = new List<CategoryMobileModel>();
        public static IList<CategoryMobileModel> SliderCategories = new List<CategoryMobileModel>();
        public static IList<CategoryMobileModel> BigCategories = new List<CategoryMobileModel>();
        public static string categoriesId { get; set; }
        public static bool categoriesIds { get; set; } = true;
        public static ObservableCollection<CategoriesGroupViewModel> _allGroups = new ObservableCollection<CategoriesGroupViewModel>();
        public static Label emptyLabel { get; set; }
        /// <summary>
        /// Each call makes a new shell: HamburgerPage as the menu and root wrapped in a
        /// NavigationPage as the detail, with the menu hidden and swipe gestures on.
        /// </summary>
        public static MasterDetailPage createMasterDetailPage(Page root)
        {
            App.masterDetailPage = new MasterDetailPage();
            App.masterDetailPage.IsPresented = false;
            App.masterDetailPage.Master = new Views.HamburgerPage();
            App.masterDetailPage.IsGestureEnabled = true;
            NavigationPage navPage = new NavigationPage(root);
			//according to language, page direction is arranged
            if (WebApiServices.LanguageId == 1)
            {
                App.masterDetailPage.FlowDirection = FlowDirection.LeftToRight;
            }
            else
            {
                App.masterDetailPage.FlowDirection = FlowDirection.RightToLeft;
            }
            App.masterDetailPage.Detail = navPage;

            return App.masterDetailPage;
        }
    }
}
