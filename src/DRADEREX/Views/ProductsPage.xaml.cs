/*
 * Shows a category's products with a strip of top categories, wishlist hearts, filter and sort
 * popups and a cart button. The constructor builds the footer and cart button, resets the static
 * filter and sort state on ProductsViewModel, copies the paging and search arguments into a new
 * view model and starts a load if it has no items. The public static fields point at the most
 * recently built or shown page, and other members such as waitForProductAttributesPop reach the
 * page through them. Tap handlers find ids by walking the tapped template's children by position,
 * so they depend on the XAML layout order. Wishlist web calls run on a background task, and icon
 * changes are posted back to the main thread.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Grand.Plugin.Misc.Mobile.Models;
using Default;
using Draderex.ViewModels;
using Rg.Plugins.Popup.Services;
using Nop.Core.Domain.Catalog;
using Nop.Web.Models.Catalog;
using Draderex.CustomControl;
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Extensions;
using Draderex.Views.Controls;
using Draderex.Helper;
using Acr.UserDialogs;
using Nop.Web.Models.ShoppingCart;
using FFImageLoading.Forms;
using Xamarin.Forms.PancakeView;

namespace Draderex.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class ProductsPage : ContentPage
    {
        /// <summary>
        /// Set in the constructor; waitForProductAttributesPop pushes its popup onto this stack,
        /// which belongs to the most recently constructed page.
        /// </summary>
        public static INavigation navigation;
        public static ProductsViewModel viewModel;
        public static ProductsPage page;
        /// <summary>
        /// Set only in the constructor, while page is also reassigned in OnAppearing.
        /// </summary>
        public static Page pagee;
        public static ImageButton cartBtnproduct { set; get; }
        public static Label LblProduct { set; get; }
        public string CAtName;
        /// <summary>
        /// Frame of the previously tapped top category, kept so it can be returned to "UnSelected"
        /// when another one is tapped.
        /// </summary>
        Frame lastElementSelect = null;
        /// <summary>
        /// With showstkCategory == 1 the top-category strip is hidden and the list gets
        /// screenHeigth - 200; any other value shows the strip and uses screenHeigth - 300, so an
        /// 800 screen gives 600 or 500.
        /// </summary>
        public ProductsPage(int showstkCategory, CategoryMobileModel category, int pageSize = 20, int pageNumber = 0, string keyword = "", bool onlyNew = false, bool searchInDesc = false, decimal? MinPrice = null, decimal? MaxPrice = null, bool bestseller = false)
        {


            InitializeComponent();

            pagee = this;
            // The empty-list label is refreshed from this page's own list whenever "OnCategoryCreated"
            // is sent, which is how it follows loads that finish later.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "OnCategoryCreated", OnCategoryCreated);
            stkFooter.Children.Add(new Footer("", this));

            Application.Current.SavePropertiesAsync();
            navigation = this.Navigation;

            ImageButton cartButton = new ImageButton()
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 40,
                HeightRequest = 80,
                WidthRequest = 80,
            };

            // The static property now refers to this page's button, replacing any earlier page's
            // button.
            cartBtnproduct = cartButton;

            stkcart.Children.Add(cartBtnproduct);


            cartButton.Clicked += OnCartButtonClicked;
            CAtName = category.Name;
            // The binding context and the static viewModel are the same new instance.
            BindingContext = viewModel = new ProductsViewModel();
            // A new list starts unsorted and unfiltered.
            ProductsViewModel.MinPrice = null;
            ProductsViewModel.MaxPrice = null;
            ProductsViewModel.filteredSpecIds = new System.Collections.ObjectModel.ObservableCollection<int>();
            ProductsViewModel.sort = ProductSortingEnum.Position;
            page = this;
            viewModel.PageIndex = pageNumber;
            viewModel.PageSize = pageSize;
            viewModel.keyword = keyword;
            viewModel.searchInDesc = searchInDesc;
            viewModel.onlyNew = onlyNew;
            viewModel.BestSeller = bestseller;
            // parentCategoryId holds a string and is later compared with "0", so the category id
            // is kept as text.
            viewModel.parentCategoryId = category.Id;
            Title = category.Name;
            if (showstkCategory == 1)
            {
                TopCategoriesItemslist.IsVisible = false;
                stkProducts.HeightRequest = IniProperties.screenHeigth - 200;
            }
            else
            {
                TopCategoriesItemslist.IsVisible = true;
                stkProducts.HeightRequest = IniProperties.screenHeigth - 300;
            }
            // A load is started only when the view model has no items yet.
            if (viewModel.ProductsItems.Count == 0)
            {
                viewModel.ExecuteAllItemsProductsCommand();
            }
        }

        /// <summary>
        /// The empty-list label is visible exactly when the bound list has zero items; nothing is
        /// awaited, so the method runs synchronously.
        /// </summary>
        public async void checstatus()
        {
            if (((ProductsViewModel)BindingContext).ProductsItems.Count > 0)
            {
                this.emptyList.IsVisible = false;
            }
            else
            {
                this.emptyList.IsVisible = true;
            }
        }

        /// <summary>
        /// Returning true stops the platform's own back handling; the page is popped instead by the
        /// action posted to the main thread, and both branches pop in the same way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                viewModel.IsBusy = false;
                if (string.IsNullOrEmpty(viewModel.parentCategoryId) || viewModel.parentCategoryId == "0")
                {

                    base.OnBackButtonPressed();
                    await Navigation.PopAsync();
                }
                else
                {
                    base.OnBackButtonPressed();
                    await Navigation.PopAsync();
                }
            });

            return true;
        }


        protected override void OnAppearing()
        {

            base.OnAppearing();
            page = this;
            // Both statics are pointed back at this page, since constructing another page
            // reassigns them.
            viewModel = (ProductsViewModel)BindingContext;

            // Cart and wishlist icons are refreshed off the UI thread, but only after
            // App.InitApiTask has completed.
            Task.Run(async () =>
            {
                await App.InitApiTask;
                WebApiServices.setIconWithCurrentCartstiky();
                WebApiServices.setWishListIcon();
            });

        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // The sender must be a Grid whose first child is a StackLayout, whose first child is a
            // Grid whose first child is the Label holding the product id; int.Parse throws if that
            // text is not a number.
            var idLabel = (Label)((Grid)((StackLayout)((Grid)sender).Children.ElementAt(0)).Children.ElementAt(0)).Children.ElementAt(0);

            var getProduct = viewModel.ProductsItems.Where(g => g.Id == int.Parse(idLabel.Text)).FirstOrDefault();
            if (getProduct == null)
                return;
            // Details open only for an id found among the loaded items.
            Navigation.PushAsync(new ProductDetailsPage(idLabel.Text));
        }

        void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {


            var addToWishlistIcon = (CachedImage)sender;
            // The id label is the first child of the Grid two parents above the tapped image.
            var idHoleder = (Label)((Grid)((StackLayout)((CachedImage)sender).Parent).Parent).Children.ElementAt(0);

            viewModel.IsBusy = true;
            // The wishlist state is taken from the current image file name, read here on the main
            // thread; the icon is changed on the main thread too.
            var icon = ((FileImageSource)addToWishlistIcon.Source).File;
            Task.Run(() =>
            {

                // Only "heart.png" and "fullheart.png" are handled; any other source does nothing
                // but leaves IsBusy set to true.
                if (icon == "heart.png")
                {
                    Device.BeginInvokeOnMainThread(() => addToWishlistIcon.Source = "fullheart.png");
                    // Adds with cart type 2, the same value the attribute popup receives; an Item2
                    // of -1 starts the attribute flow below.
                    var addResult = WebApiServices.addToCart(2, new ProductDetailsMobileModel { Id = int.Parse(idHoleder.Text), GiftCard = new GiftCardModel() { IsGiftCard = false } });

                    if (addResult.Item2 == -1)
                    {
                        Device.BeginInvokeOnMainThread(() => addToWishlistIcon.Source = "heart.png");

                        // The heart is emptied again, the product is fetched and the attributes
                        // popup is shown; the heart is filled only if the popup completes with
                        // true.
                        var product = WebApiServices.getProductById(idHoleder.Text);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            bool result = await waitForProductAttributesPop(2, product);

                            if (result == true)
                            {
                                addToWishlistIcon.Source = "fullheart.png";
                            }

                        });
                    }

                    // IsBusy is cleared without waiting for the popup to close.
                    viewModel.IsBusy = false;
                }
                else if (icon == "fullheart.png")
                {
                    Device.BeginInvokeOnMainThread(() => addToWishlistIcon.Source = "heart.png");
                    // Every wishlist row for this product is deleted; any non-empty result string
                    // counts as a failure and brings the filled heart back.
                    var itemsToDelete = WebApiServices.getWishlistItems().Items.Where(x => x.ProductId.ToString() == idHoleder.Text).ToList();
                    bool status = true;
                    foreach (var item in itemsToDelete)
                    {
                        var deleteItemsResult = WebApiServices.deleteItemFromShoppingCart(item.Id.ToString());
                        if (!string.IsNullOrEmpty(deleteItemsResult))
                        {
                            status = false;
                        }
                    }
                    if (!status)
                    {
                        Device.BeginInvokeOnMainThread(() => addToWishlistIcon.Source = "fullheart.png");
                    }
                    viewModel.IsBusy = false;
                }

            });

        }

        /// <summary>
        /// Pushes the attributes popup with a TaskCompletionSource and resumes only when the popup
        /// sets its result.
        /// </summary>
        public static async Task<bool> waitForProductAttributesPop(int cartId, ProductDetailsMobileModel product)
        {
            var tcs = new TaskCompletionSource<bool>();
            await navigation.PushPopupAsync(new ProductAttributesPopupPage(2, product, tcs));
            return await tcs.Task;
        }

        public  void refresh()
        {
            // Reloads the whole list through the view model's load command.
            viewModel.LoadAllItemsProductsCommand.Execute(null);
        }

        void TapGestureRecognizer_Tapped_3(System.Object sender, System.EventArgs e)
        {
            // The list's own selection is cleared; the chosen category is shown through visual
            // states on the frames.
            TopCategoriesItemslist.SelectedItem = null;
            var idHoleder = (Label)((StackLayout)sender).Children.ElementAt(0);
            var frame = (Frame)((StackLayout)sender).Children.ElementAt(1);
            var text = (Label)((Frame)((StackLayout)sender).Children.ElementAt(1)).Children.ElementAt(0);
            // Only one frame is in the "Selected" state at a time: the previous one is unselected
            // before the tapped one is selected and remembered.
            if (lastElementSelect != null)
            {
                VisualStateManager.GoToState(lastElementSelect, "UnSelected");
            }
            VisualStateManager.GoToState((Frame)((StackLayout)sender).Children.ElementAt(1), "Selected");
            lastElementSelect = (Frame)((StackLayout)sender).Children.ElementAt(1);
            Device.BeginInvokeOnMainThread(() =>
            {
                frame.BackgroundColor = Color.FromHex("#f58220");
            });

            // An id not found among the top categories returns here after the visual state has
            // already changed; otherwise the parent category is replaced and the filtered load
            // command runs.
            var category = viewModel.TopCategoriesItems.Where(g => g.Id == idHoleder.Text).FirstOrDefault();
            if (category == null)
                return;
            viewModel.parentCategoryId = idHoleder.Text;
            viewModel.LoadAllItemsProductsCommandfilter.Execute(null);
        }

        void TapGestureRecognizer_Tapped_4(System.Object sender, System.EventArgs e)
        {
            // The popup receives the view model's current filters; price and spec filters live in
            // ProductsViewModel's static fields, which the constructor resets.
            Navigation.PushPopupAsync(new FiltersPopupPage(viewModel.filters, false));
        }

        void TapGestureRecognizer_Tapped_5(System.Object sender, System.EventArgs e)
        {

            // The chosen sort order is held in ProductsViewModel.sort, which starts as Position
            // for each new page.
            Navigation.PushPopupAsync(new SelectSortingTypePopupPage());
        }

        async void TapGestureRecognizer_Tapped_6(System.Object sender, System.EventArgs e)
        {
            // Pushes onto the master-detail page's Detail navigation rather than this page's own
            // Navigation.
            await App.masterDetailPage.Detail.Navigation.PushAsync(new CartPage());
        }

        async void cartButton_Clicked(object sender, EventArgs e)
        {

            await App.masterDetailPage.Detail.Navigation.PushAsync(new CartPage());
        }
        /// <summary>
        /// Handler for the "OnCategoryCreated" message; it only re-evaluates the empty-list label.
        /// </summary>
        private void OnCategoryCreated(App sender)
        {
            checstatus();
        }

        /// <summary>
        /// Wired to the generated cart button in the constructor and forwards to
        /// cartButton_Clicked.
        /// </summary>
        private async void OnCartButtonClicked(object sender, EventArgs args)
        {
            cartButton_Clicked(sender, args);
        }
    }
}
