/*
 * Builds the app's home screen: a sliding banner, category and product lists, a cart button and
 * the wishlist heart on product tiles. The constructor wires the views and creates a
 * HomeViewModel, which it stores in a static field. It starts the first load only when the slider
 * and top-category lists are empty. OnAppearing starts the auto-slide timer and, once
 * App.InitApiTask completes, refreshes the cart icon; OnDisappearing lets the timer stop through
 * the shown flag. Tap handlers read an item id from the first Label child of the tapped layout,
 * look it up in a view-model list and push the matching page.
 */
using Draderex.Helper;
using Draderex.ViewModels;
using Draderex.Views.Controls;
using FFImageLoading.Forms;
using Grand.Plugin.Misc.Mobile.Models;
using Nop.Core.Domain.Catalog;
using Nop.Web.Models.ShoppingCart;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Static, so every HomePage shares one view model; each constructor call replaces it, and
        /// all tap handlers look items up in it.
        /// </summary>
        public static HomeViewModel viewModel;
        /// <summary>
        /// Holds the most recently built HomePage; the constructor reads the old value to
        /// unsubscribe it from connectivity events before overwriting it.
        /// </summary>
        public static Page page;
        /// <summary>
        /// Each constructor builds a new button and stores it here, so this always points at the
        /// latest page's cart button.
        /// </summary>
        public static Xamarin.Forms.ImageButton cartBtn { get; set; }

        public static Task InitApiTask;
        public HomePage(bool showAlert = false)
        {
            InitializeComponent();
            
            // The home page this one replaces stops listening to the connectivity.
            if (page is HomePage replaced)
                CrossConnectivity.Current.ConnectivityChanged -= replaced.OnConnectivityChanged;
            page = this;
            this.stkFooter.Children.Add(new Footer("Home", this));
            cartBtn = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 40,
                HeightRequest = 80,
                WidthRequest = 80,
            };
            stkcart.Children.Add(cartBtn);
            // The button's Clicked event and a tap on its surrounding stack both push a CartPage
            // through the master-detail navigation.
            cartBtn.Clicked += async (object sender, EventArgs args) => cartButton_Clicked(sender, args);
            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += TapGestureRecognizer_Tapped_4;
            stkcart.GestureRecognizers.Add(tapGesture);
            Title = "Draderex";

            txtyear.Text = DateTime.Now.Year.ToString();
            TopCategoriesItemslist.ItemTemplate = CreateCategoryItemTemplate();
            HomeCategoriesList.ItemTemplate = new DataTemplate(new CollectionItemTemplate { root = this }.LoadDataTemplate);


            BindingContext = viewModel = new HomeViewModel();
            // Skips the load when the new view model already holds slider or top-category items.
            if (viewModel.HomeSliderItems.Count == 0 && viewModel.TopCategoriesItems.Count == 0)
            {
                viewModel.ExecuteAllItemsHomePageCommand();
            }

            // While the connection stays down, each dismissed alert is followed by another one
            // (OnConnectivityChanged), so the user cannot leave the alert until connectivity returns.
            CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChanged;
            if (showAlert)
            {
                DisplayAlert("", Draderex.Resources.AppResources.OrderSuccess, Draderex.Resources.AppResources.Ok);
            }
        }
        /// <summary>
        /// shown tracks whether the page is visible; sliding tracks whether a slider timer is
        /// already running.
        /// </summary>
        bool shown, sliding;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            IniProperties.categoriesIds = true;
            // One slider timer for the page while it is shown: it stops once the page is hidden,
            // and starts again here when the page shows again.
            shown = true;
            // If the page hides and reappears within one five-second tick, the old timer still
            // sees shown as true and keeps running, so no second timer is started.
            if (!sliding)
            {
                sliding = true;
                Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    if (!shown)
                        return sliding = false;

                    if (viewModel.HomePageSliderItems.Count > 0)
                    {

                        // Wraps to the first item after the last: with 3 items at position 2, (2 +
                        // 1) % 3 = 0.
                        int i = (carouselslider.Position + 1) % viewModel.HomePageSliderItems.Count;
                        var itemtoshow = viewModel.HomePageSliderItems[i];
                        carouselslider.ScrollTo(itemtoshow);


                    }
                    return true;

                });
            }


            // Task.Run keeps the wait for App.InitApiTask off the UI thread; an exception is
            // marshalled back to the UI thread and shown as an alert with its message.
            Device.BeginInvokeOnMainThread(() =>
            {
                Task.Run(async () =>
                {
                    try


                    {


                        await App.InitApiTask;
                        // call webapi

                        WebApiServices.setIconWithCurrentCartstiky();
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(() => DisplayAlert("", ex.Message, Draderex.Resources.AppResources.Ok));
                    }
                });
            });
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            shown = false;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {


        }
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {

            // The sender is a StackLayout whose first child is a Label holding the category id as
            // text; an id not found in TopCategoriesItems leaves category null, and the tap does
            // nothing.
            var idHoleder = ((StackLayout)sender).Children.ElementAt(0) as Label;

            CategoryMobileModel category = viewModel.TopCategoriesItems.Where(g => g.Id == idHoleder.Text).FirstOrDefault();
            if (category == null) return;
            // Records the first category tapped since OnAppearing set categoriesIds; opening a
            // category with children clears the flag, so later taps keep that id until the page
            // appears again.
            if (IniProperties.categoriesIds) IniProperties.categoriesId = category.Id;
            if (category.HasChildren)
            {
                IniProperties.categoriesIds = false;
                // Categories with children open a CategoriesPage; leaf categories go straight to
                // their product list.
                Navigation.PushAsync(new CategoriesPage(category.Name, category.Id));
            }
            else
                Navigation.PushAsync(new ProductsPage(2, new CategoryMobileModel { Name = category.Name, Id = category.Id.ToString() }));

        }
        internal void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // The id label is the first child of the tapped Grid; the details page opens only when
            // the id exists in HomePageProducts.
            var idHoleder = ((Grid)sender).Children.ElementAt(0) as Label;

            CategoryMobileModel product = viewModel.HomePageProducts.Where(g => g.Id == idHoleder.Text).FirstOrDefault();
            if (product != null)
                Navigation.PushAsync(new ProductDetailsPage(idHoleder.Text));

        }
        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {

            var idHoleder = ((Grid)sender).Children.ElementAt(0) as Label;

            // Same flow as TapGestureRecognizer_Tapped_1, but for HomeCategoriesItems tiles, whose
            // id label sits in a Grid.
            CategoryMobileModel category = viewModel.HomeCategoriesItems.Where(g => g.Id == idHoleder.Text).FirstOrDefault();
            if (category == null) return;
            if (IniProperties.categoriesIds) IniProperties.categoriesId = category.Id;
            if (category.HasChildren)
            {
                IniProperties.categoriesIds = false;
                Navigation.PushAsync(new CategoriesPage(category.Name, category.Id));
            }
            else
                Navigation.PushAsync(new ProductsPage(2, new CategoryMobileModel { Name = category.Name, Id = category.Id.ToString() }));

        }
        
        private async void cartButton_Clicked(object sender, EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new CartPage());
        }

        private async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new CartPage());

        }

        internal void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            var addToWishlistIcon = (CachedImage)sender;
            // The heart image sits in a StackLayout inside the product Grid, and that Grid's first
            // child is the id label.
            var idHoleder = ((Grid)((StackLayout)((CachedImage)sender).Parent).Parent)
            .Children.ElementAt(0) as Label;
            viewModel.IsBusy = true;
            Task.Run(() =>
            {
                // The current image file chooses the action: heart.png adds the product,
                // fullheart.png removes it. The icon is switched before the server call so the
                // change shows at once, and it is switched back if the call fails.
                if (((FileImageSource)addToWishlistIcon.Source).File == "heart.png")
                {
                    Device.BeginInvokeOnMainThread(() => addToWishlistIcon.Source = "fullheart.png");

                    (List<int> WarningsIds, int addedToCartItemId, string errorMessage) Response = WebApiServices.addToCart(2, new ProductDetailsMobileModel
                    {
                        Id = int.Parse(idHoleder.Text),
                        GiftCard = new Nop.Web.Models.Catalog.GiftCardModel { IsGiftCard = false }
                    }, "1", new List<Tuple<List<Tuple<View, string>>, AttributeControlType, string>>());

                    // A result of -1 means the product could not be added as is: the icon reverts,
                    // the product details are fetched and the attribute popup is shown, and the
                    // heart fills only if the popup reports true.
                    if (Response.addedToCartItemId == -1)
                    {
                        Device.BeginInvokeOnMainThread(() => addToWishlistIcon.Source = "heart.png");
                        ProductDetailsMobileModel ProductDetailsModel = WebApiServices.getProductById(idHoleder.Text);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var response = await waitForProductAttributesPop(2, ProductDetailsModel);
                            if (response)
                            {
                                addToWishlistIcon.Source = "fullheart.png";

                            }
                        });
                    }

                    // IsBusy is cleared once the popup has been queued, not after the user closes
                    // it.
                    viewModel.IsBusy = false;
                }
                else if (((FileImageSource)addToWishlistIcon.Source).File == "fullheart.png")
                {
                    Device.BeginInvokeOnMainThread(() => addToWishlistIcon.Source = "heart.png");

                    // Removal deletes every wishlist entry whose ProductId matches the label text;
                    // a non-empty string from deleteItemFromShoppingCart counts as a failure.
                    List<WishlistItemModel> wishlist = WebApiServices.getWishlistItems().Items.Where(x => x.ProductId.ToString() == idHoleder.Text).ToList();
                    bool valid = true;
                    foreach (var item in wishlist)
                    {
                        var deleteResponse = WebApiServices.deleteItemFromShoppingCart(item.Id.ToString());

                        if (!string.IsNullOrEmpty(deleteResponse))
                            valid = false;
                    }

                    // A single failed delete restores the filled heart, even when other deletes
                    // succeeded.
                    if (!valid)
                        Device.BeginInvokeOnMainThread(() => addToWishlistIcon.Source = "fullheart.png");
                    viewModel.IsBusy = false;
                }
            });
        }
        /// <summary>
        /// The returned task finishes only when the popup page, which is handed tcs, sets a result
        /// on it; the wishlist handler treats true as the product having been added.
        /// </summary>
        public static async Task<bool> waitForProductAttributesPop(int cartId, ProductDetailsMobileModel product)
        {
            var tcs = new TaskCompletionSource<bool>();
            await ProductsPage.navigation.PushPopupAsync(new ProductAttributesPopupPage(2, product, tcs));

            return await tcs.Task;
        }
    }


   
}
