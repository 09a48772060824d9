/*
 * Loads catalogue data for the product list, category and product-detail screens, and exposes it
 * as bindable collections and flags. Each loader calls WebApiServices on a background task and
 * sends changes to bound collections through Device.BeginInvokeOnMainThread. The IsBusy flag lets
 * only one list or detail load run at a time. A first-page load resets PageIndex to 0 and
 * ItemTreshold to 1. ItemsTresholdReached then appends later pages, and an empty or short page
 * sets ItemTreshold to -1. After each first-page load, the filter options for the current category
 * are fetched on their own task.
 */
using System;
using Draderex.Helper;
using Xamarin.Forms;
using Draderex.ViewModels;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Grand.Plugin.Misc.Mobile.Models;
using Nop.Web.Models.ShoppingCart;
using Nop.Web.Models.Catalog;
using Nop.Core.Domain.Catalog;
using Draderex.Views;

namespace Draderex.ViewModels
{
    /// <summary>
    /// IsBusy, PageIndex, PageSize, ItemTreshold, IsRefreshing, SetProperty and OnPropertyChanged
    /// are not declared here, so they come from BaseViewModel.
    /// </summary>
    public sealed class ProductsViewModel : BaseViewModel
    {
        /// <summary>
        /// Every collection is created here, so bindings and loaders never see a null list. Every
        /// command except LoadColorListCommand is wired to its loader here.
        /// </summary>
        public ProductsViewModel()
        {
            // The size list and the empty-state message start hidden; LoadProductDetails and the
            // list loaders turn them on.
            ShowSizeList = false;
            Showempty = false;
            background = Color.White;
            myProductAttributesList = new List<Tuple<List<Tuple<View, string>>, AttributeControlType, string>>();
            radioButtonsList = new List<Tuple<View, string>>();
            colorListView = new ListView();
            ProductsItems = new ObservableCollection<Default.ProductOverviewMobileModel>();
            AssociatedProducts = new ObservableCollection<Default.ProductOverviewMobileModel>();
            ListAllProductsLoaded = new List<Default.ProductOverviewMobileModel>();
            ParentCategoriesItems = new ObservableCollection<CategoryMobileModel>();
            wishlistItems = new ObservableCollection<WishlistItemModel>();
            LoadAllItemsProductsCommandfilter = new Command(() => ExecuteAllItemsProductsCommandFilter());
            LoadAllItemsProductsCommand = new Command(() => ExecuteAllItemsProductsCommand());
            ItemTresholdReachedCommand = new Command(() => ItemsTresholdReached());
            LoadAllParentCategoriesCommand = new Command(() => LoadParentCategories());
            LoadProductDetailsCommand = new Command(() => LoadProductDetails());
            LoadWishlistCommand = new Command(() => LoadWishlist());
            SizeList = new ObservableCollection<ProductAttributeValueModelWrapper>();
            ColorList = new ObservableCollection<ProductAttributeValueModelWrapper>();
            // Sizes are whole numbers taken from the screen size with integer division. For a
            // screen height of 800 this gives ScreenHieghtproducts 500, stackHeight 360,
            // sliderHeigth 800 - 266 = 534, fullScreenHeight 1600 and ScreenHieght 600.
            ScreenHieghtproducts = IniProperties.screenHeigth - 300;
            stackHeight = (IniProperties.screenHeigth / 2) - 40;
            sliderHeigth = IniProperties.screenHeigth - (IniProperties.screenHeigth / 3);

            stackWidth = IniProperties.screenWidth - 50;
            fullScreenWidth = IniProperties.screenWidth;
            fullScreenHeight = IniProperties.screenHeigth * 2;
            ScreenHieght = IniProperties.screenHeigth - 200;
            filters = new List<SpecificationAttributeOptionFilterModel>();
            cartIconSource = IniProperties.cartIconSource;
            TopCategoriesItems = new ObservableCollection<CategoryMobileModel>();
            // ExecuteAllItemsProductsCommand returns as soon as it has started its background
            // task, so the refresh spinner is cleared once the reload is started, not when it
            // ends.
            RefreshItemsCommand = new Command(() =>
            {
                ExecuteAllItemsProductsCommand();
                IsRefreshing = false;
            });
        }

        /// <summary>
        /// Scratch list for one RadioList attribute. It is cleared for each such attribute and
        /// copied into myProductAttributesList, so the stored entries do not share it.
        /// </summary>
        public List<Tuple<View, string>> radioButtonsList;
        /// <summary>
        /// Replaced with a new ListView for each ColorSquares attribute that LoadProductDetails
        /// meets.
        /// </summary>
        public ListView colorListView;
        public bool _ShowEmpty;
        public bool Showempty
        {
            get => _ShowEmpty;
            set => SetProperty(ref _ShowEmpty, value);
        }
        public bool _ShowSizeList;
        public bool ShowSizeList
        {
            get => _ShowSizeList;
            set => SetProperty(ref _ShowSizeList, value);
        }

        public bool _ShowProducts;
        public bool ShowProducts
        {
            get => _ShowProducts;
            set => SetProperty(ref _ShowProducts, value);
        }
        public ObservableCollection<CategoryMobileModel> TopCategoriesItems { get; set; }
        public ObservableCollection<CategoryMobileModel> ParentCategoriesItems { get; set; }
        /// <summary>
        /// Each entry holds one attribute's controls, each paired with a value-id string, then the
        /// attribute's control type and its id as a string. LoadProductDetails only appends to it.
        /// </summary>
        public List<Tuple<List<Tuple<View, string>>, AttributeControlType, string>> myProductAttributesList;
        /// <summary>
        /// Searched by LoadProductDetails to find where the shown product sits; the code shown here
        /// does not fill it.
        /// </summary>
        public List<Default.ProductOverviewMobileModel> ListAllProductsLoaded { get; set; }
        public ObservableCollection<Default.ProductOverviewMobileModel> ProductsItems { get; set; }
        public ObservableCollection<Default.ProductOverviewMobileModel> AssociatedProducts { get; set; }
        public Command LoadAllItemsProductsCommand { get; set; }
        public Command LoadAllItemsProductsCommandfilter { get; set; }
        public Command LoadProductDetailsCommand { get; set; }
        public Command LoadWishlistCommand { get; set; }
        public Command LoadColorListCommand { get; set; }

        public string _cartIconSource;
        public string cartIconSource
        {
            get { return _cartIconSource; }
            set { SetProperty(ref _cartIconSource, value); }
        }
        public string _wishIconSource;
        public string wishIconSource
        {
            get { return _wishIconSource; }
            set { SetProperty(ref _wishIconSource, value); }
        }
        public string _FullDescription;
        public string FullDescription
        {
            get => _FullDescription;
            set => SetProperty(ref _FullDescription, value);
        }

        /// <summary>
        /// Raises the change directly instead of through SetProperty, so a notification is sent
        /// even when the same rating is set again.
        /// </summary>
        private int _rating;
        public int Rating
        {
            get { return _rating; }
            set
            {
                _rating = value;
                OnPropertyChanged(nameof(Rating));
            }
        }
        /// <summary>The stars a product's reviews give: their average (the rating sum over the
        /// reviews), rounded to whole stars.</summary>
        public static int AverageRating(ProductReviewOverviewModel reviews) =>
            Convert.ToInt32(Math.Round((double)reviews.RatingSum / Math.Max(1, reviews.TotalReviews), MidpointRounding.AwayFromZero));
        public bool _stkcategory;
        public bool stkcategory
        {
            get { return _stkcategory; }
            set { SetProperty(ref _stkcategory, value); }
        }
        public int _rate;
        public int rate
        {
            get { return _rate; }
            set { SetProperty(ref _rate, value); }
        }
        /// <summary>
        /// Starts as white in the constructor.
        /// </summary>
        public Color _background;
        public Color background
        {
            get { return _background; }
            set { SetProperty(ref _background, value); }
        }
        /// <summary>
        /// Replaced with the value list of the latest ColorSquares attribute.
        /// </summary>
        public ObservableCollection<ProductAttributeValueModelWrapper> _ColorList;
        public ObservableCollection<ProductAttributeValueModelWrapper> ColorList
        {
            get => _ColorList;
            set => SetProperty(ref _ColorList, value);
        }
        /// <summary>
        /// Replaced with the value list of the latest RadioList attribute; its row count sets
        /// HightSize.
        /// </summary>
        public ObservableCollection<ProductAttributeValueModelWrapper> _SizeList;
        public ObservableCollection<ProductAttributeValueModelWrapper> SizeList
        {
            get => _SizeList;
            set => SetProperty(ref _SizeList, value);
        }
        /// <summary>
        /// True when the product shown has an old price after the currency text is rewritten.
        /// </summary>
        public bool _showprice;
        public bool showprice
        {
            get => _showprice;
            set => SetProperty(ref _showprice, value);
        }
        /// <summary>
        /// These sizes are computed once from the screen size in the constructor, and their setters
        /// raise no change notification.
        /// </summary>
        public int stackHeight { get; set; }
        public int sliderHeigth { get; set; }
        public int stackWidth { get; set; }
        public int fullScreenWidth { get; set; }
        public int fullScreenHeight { get; set; }
        public int ScreenHieght { get; set; }
        public int _ScreenHieghtproducts;
        public int ScreenHieghtproducts
        {
            get => _ScreenHieghtproducts;
            set => SetProperty(ref _ScreenHieghtproducts, value);
        }
        /// <summary>
        /// Passed to every getProducts call. ExecuteFilters parses it as an int category id.
        /// </summary>
        public string parentCategoryId
        {
            get; set;
        }
        /// <summary>
        /// The id LoadProductDetails fetches; set it before running LoadProductDetailsCommand.
        /// </summary>
        public string productId { get; set; }
        public string keyword { get; set; }
        /// <summary>
        /// Position of the shown product in ListAllProductsLoaded, or 0 when it is not there.
        /// </summary>
        public int CurrentItemIndex;
        public const string ScrollToPreviousLastItem = "Scroll_ToPrevious";
        /// <summary>
        /// Replaced by ExecuteFilters after each first-page load; keeps its last value if that
        /// fetch fails.
        /// </summary>
        public List<SpecificationAttributeOptionFilterModel> filters;
        /// <summary>
        /// Static, so the filters popup and the product list share the chosen filter ids; only a
        /// new product list empties them.
        /// </summary>
        public static ObservableCollection<int> filteredSpecIds;

        /// <summary>
        /// Static, set when the filters popup applies and used by every page load of the list; only
        /// a new product list clears them.
        /// </summary>
        public static decimal? MinPrice { get; set; }
        /// <summary>
        /// Upper price bound. All three getProducts calls here pass it together with MinPrice.
        /// </summary>
        public static decimal? MaxPrice { get; set; }
        /// <summary>
        /// These three instance options are passed unchanged to each getProducts call, along with
        /// keyword.
        /// </summary>
        public bool searchInDesc { get; set; }
        public bool onlyNew { get; set; }
        public bool BestSeller { get; set; }
        /// <summary>
        /// Static, set by the sorting popup and used by every page load; only a new product list
        /// resets it.
        /// </summary>
        public static ProductSortingEnum sort;
        /// <summary>
        /// The four price flags below are set only by LoadProductDetails, from which price strings
        /// the product has.
        /// </summary>
        public bool _OldPriceVisible;
        public bool OldPriceVisible
        {
            get => _OldPriceVisible;
            set => SetProperty(ref _OldPriceVisible, value);
        }
        public bool _PriceWithDiscountVisible;
        public bool PriceWithDiscountVisible
        {
            get => _PriceWithDiscountVisible;
            set => SetProperty(ref _PriceWithDiscountVisible, value);
        }
        public bool _BoxViewPriceVisible;
        public bool BoxViewPriceVisible
        {
            get => _BoxViewPriceVisible;
            set => SetProperty(ref _BoxViewPriceVisible, value);
        }
        public bool _OrignalPriceVisible;
        public bool OrignalPriceVisible
        {
            get => _OrignalPriceVisible;
            set => SetProperty(ref _OrignalPriceVisible, value);
        }
        public Command RefreshItemsCommand { get; set; }
        public Command ItemTresholdReachedCommand { get; set; }
        public Command LoadAllParentCategoriesCommand { get; set; }
        private ProductDetailsMobileModel _ProductDetailsModel;

        public ProductDetailsMobileModel ProductDetailsModel
        {
            get => _ProductDetailsModel;
            set => SetProperty(ref _ProductDetailsModel, value);
        }
        /// <summary>
        /// Replaced as a whole by LoadWishlist.
        /// </summary>
        public Collection<WishlistItemModel> wishlistItems;
        /// <summary>
        /// Pixel height for the size grid: 50 for each row of seven values.
        /// </summary>
        private int _HightSize;
        public int HightSize
        {
            get => _HightSize;
            set => SetProperty(ref _HightSize, value);
        }
        /// <summary>
        /// Appends the next page of the current list. PageIndex is advanced before the request, so
        /// after a first-page load at index 0 this asks for page 1.
        /// </summary>
        void ItemsTresholdReached()
        {
            // A threshold event that arrives during any load returns here, so the same page index
            // is never requested twice at once.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            Task.Run(() =>
            {
                try
                {
                    PageIndex++;
                    // Later pages are narrowed by MinPrice and MaxPrice, as the first page is.
                    var items = WebApiServices.getProducts(parentCategoryId, PageSize, PageIndex, keyword, searchInDesc, onlyNew, MinPrice, MaxPrice, BestSeller);
                    foreach (var item in items)
                    {
                        // The same heart icons as the first-page loads below, which the heart's tap
                        // handler reads as the wishlist state.
                        item.WishListIcon = item.AddedToWishList ? "fullheart.png" : "heart.png";
                        // Each item gets its own main-thread dispatch, and these run in order, so
                        // the list keeps the page order. The price text is rewritten just before
                        // the item is added.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (WebApiServices.LanguageId == 2)
                            {
                                // For language 2, LE in the price text becomes the Arabic currency
                                // label. A null price becomes an empty string so Replace is never
                                // called on null.
                                item.ProductPrice.OldPrice = item.ProductPrice.OldPrice != null ? item.ProductPrice.OldPrice.Replace("LE", "ج.م") : "" ;
                                item.ProductPrice.Price = item.ProductPrice.Price != null ? item.ProductPrice.Price.Replace("LE", "ج.م") : "";
                            }
                            ProductsItems.Add(item);
                        });
                    }
                    // An empty page is the end of the list. Setting ItemTreshold to -1 is the same
                    // end marker the first-page loaders use for a short page.
                    if (items.Count == 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Showempty = true;
                        });
                        ItemTreshold = -1;
                        return;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // A page with items clears an empty-state message left from earlier.
                        Showempty = false;

                    });

                }
                catch (Exception)
                {
                    // The failed page is asked for again on the next scroll.
                    PageIndex--;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }


        /// <summary>
        /// Reloads the first page with the current filters and options. Unlike
        /// ExecuteAllItemsProductsCommand, it does not reload categories or refresh the cart and
        /// wishlist icons.
        /// </summary>
        public void ExecuteAllItemsProductsCommandFilter()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            Task.Run(async () =>
            {
                try
                {
                    // Resets the end marker that a previous short or empty page may have set to
                    // -1, so paging can start again.
                    ItemTreshold = 1;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // This clear is queued at once, so the old products disappear while the
                        // request is still running.
                        ProductsItems.Clear();
                    });

                    // Restarting at page 0 makes the next threshold load ask for page 1.
                    PageIndex = 0;
                    var items = WebApiServices.getProducts(parentCategoryId, PageSize, PageIndex, keyword, searchInDesc, onlyNew, MinPrice, MaxPrice, BestSeller);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (items.Count == 0)
                        {
                            Showempty = true;
                            ShowProducts = false;
                        }
                        else
                        {
                            Showempty = false;
                            ShowProducts = true;
                        }

                        // Clearing again in the same main-thread block that refills the list makes
                        // sure it ends with exactly this page's items.
                        ProductsItems.Clear();
                        foreach (var item in items)
                        {
                            if (WebApiServices.LanguageId == 2)
                            {
                                item.ProductPrice.OldPrice = item.ProductPrice.OldPrice != null ? item.ProductPrice.OldPrice.Replace("LE", "ج.م") : "";
                                item.ProductPrice.Price = item.ProductPrice.Price != null ? item.ProductPrice.Price.Replace("LE", "ج.م") : "";
                            }
                            Showempty = false;
                            item.WishListIcon = item.AddedToWishList ? "fullheart.png" : "heart.png";
                            ProductsItems.Add(item);
                        }

                        // Sent only after the list has been refilled, so a subscriber sees the new
                        // products.
                        MessagingCenter.Send<App>((App)Application.Current, "OnCategoryCreated");
                    });

                    // A short page means there are no more pages. For example, with a PageSize of
                    // 10 a page of 7 items sets ItemTreshold to -1. This runs on the worker
                    // thread, possibly before the main-thread fill.
                    if (items.Count < PageSize)
                    {
                        ItemTreshold = -1;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Failures are swallowed above, but IsBusy is still cleared and the filter
                    // options are still fetched. ExecuteFilters runs on its own task and does not
                    // check IsBusy.
                    IsBusy = false;
                    ExecuteFilters();
                }
            });
        }

        /// <summary>
        /// Reloads the first page the same way as the filtered load. It also replaces
        /// TopCategoriesItems with the categories for IniProperties.categoriesId and refreshes the
        /// cart and wishlist icons.
        /// </summary>
        public void ExecuteAllItemsProductsCommand()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            Task.Run(async () =>
            {
                try
                {
                    ItemTreshold = 1;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ProductsItems.Clear();
                    });

                    PageIndex = 0;
                    // A null categoriesId becomes an empty string before it is passed to
                    // getCategoriesById; a non-empty value is kept.
                    if (!string.IsNullOrEmpty(IniProperties.categoriesId))
                    {
                        IniProperties.categoriesId = IniProperties.categoriesId;
                    }
                    else
                    {
                        IniProperties.categoriesId = "";
                    }
                    // The product request is a blocking call and finishes before the category
                    // request is awaited, so the two run one after the other.
                    var items = WebApiServices.getProducts(parentCategoryId, PageSize, PageIndex, keyword, searchInDesc, onlyNew, MinPrice, MaxPrice, BestSeller);
                    var parentcategory = await WebApiServices.getCategoriesById(IniProperties.categoriesId);
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        if (items.Count == 0)
                        {
                            Showempty = true;
                            ShowProducts = false;
                        }
                        else
                        {
                            Showempty = false;
                            ShowProducts = true;
                        }

                        // Categories are replaced in the same main-thread block that fills the
                        // products, so both lists appear together.
                        TopCategoriesItems.Clear();
                        foreach (var category in parentcategory)
                        {
                            TopCategoriesItems.Add(category);
                        }

                        foreach (var item in items)
                        {
                            if (WebApiServices.LanguageId == 2)
                            {
                                item.ProductPrice.OldPrice =  item.ProductPrice.OldPrice != null? item.ProductPrice.OldPrice.Replace("LE", "ج.م") : "";
                                item.ProductPrice.Price = item.ProductPrice.Price != null ? item.ProductPrice.Price.Replace("LE", "ج.م") : "";
                            }
                            item.WishListIcon = item.AddedToWishList ? "fullheart.png" : "heart.png";
                            ProductsItems.Add(item);
                        }

                        MessagingCenter.Send<App>((App)Application.Current, "OnCategoryCreated");
                    });
                    // This task is not awaited, so it may finish after IsBusy is cleared. It
                    // copies each icon path from IniProperties after calling the WebApiServices
                    // method that comes before that copy.
                    Task.Run(() =>
                    {
                        WebApiServices.setIconWithCurrentCartstiky();
                        cartIconSource = IniProperties.cartIconSource;
                        WebApiServices.setWishListIcon();
                        wishIconSource = IniProperties.WishlistIconSource;
                    });

                    if (items.Count < PageSize)
                    {
                        ItemTreshold = -1;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    IsBusy = false;
                    ExecuteFilters();
                }
            });
        }
        /// <summary>
        /// Builds a SearchModel holding the parent category id, if one is set, and replaces filters
        /// with the options returned for it.
        /// </summary>
        void ExecuteFilters() =>
        Task.Run(() =>
        {
            try
            {
                SearchModel searchModel = new SearchModel();
                if (!string.IsNullOrEmpty(parentCategoryId))
                {
                    // For example, a parentCategoryId of "12" gives CategoryIds {12}. A
                    // non-numeric id makes int.Parse throw, the catch below takes it, and filters
                    // keeps its earlier value.
                    searchModel.CategoryIds = new ObservableCollection<int>() { int.Parse(parentCategoryId) };
                }
                filters = WebApiServices.getFilters(searchModel);

            }
            catch
            { }
        });

        /// <summary>
        /// Async void, so an exception thrown by the fetch cannot be caught by the code that
        /// started the command; a failed fetch shows an error here instead.
        /// </summary>
        async void LoadParentCategories()
        {
            try
            {
                // Shows the home-page parent categories in TopCategoriesItems. There is no IsBusy
                // check, so this can run alongside a product load that also replaces that
                // collection.
                var parentcategory = await WebApiServices.getParentHomePageCategories();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    TopCategoriesItems.Clear();
                    foreach (var category in parentcategory)
                    {
                        TopCategoriesItems.Add(category);
                    }
                });
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(() => Toast.ShowError(Draderex.Resources.AppResources.happen));
            }

        }
        /// <summary>
        /// Loads one product by productId, then sets the rating, price flags, attribute controls
        /// and picture list. It also finds the product's position and fetches each associated
        /// product, all on one background task.
        /// </summary>
        private void LoadProductDetails()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            Task.Run(() =>
            {
                try
                {
                    ProductDetailsModel = WebApiServices.getProductById(productId);
                    // For example, a RatingSum of 9 over 2 reviews gives 4.5, which rounds away
                    // from zero to 5. With zero reviews the divisor becomes 1, so a sum of 0 gives
                    // 0.
                    Rating = AverageRating(ProductDetailsModel.ProductReviewOverview);
                    if (WebApiServices.LanguageId == 2)
                    {
                        // Unlike the list loaders, a null price stays null here instead of
                        // becoming an empty string.
                        ProductDetailsModel.ProductPrice.OldPrice = ProductDetailsModel.ProductPrice.OldPrice?.Replace("LE", "ج.م");
                        ProductDetailsModel.ProductPrice.Price = ProductDetailsModel.ProductPrice.Price?.Replace("LE", "ج.م");
                    }
                    if (!string.IsNullOrEmpty(ProductDetailsModel.ProductPrice.OldPrice))
                    {
                        showprice = true;
                    }
                    else
                    {
                        showprice = false;
                    }
                    // Uses the first manufacturer entry as the description, or null when there is
                    // none.
                    FullDescription = ProductDetailsModel.Manufacturers.FirstOrDefault();

                    foreach (ProductAttributeModel item in ProductDetailsModel.ProductAttributes)
                    {
                        // Copies each attribute value into a wrapper so the views bind to these
                        // objects, not to the API model.
                        ObservableCollection<ProductAttributeValueModelWrapper> myValues = new ObservableCollection<ProductAttributeValueModelWrapper>();
                        foreach (var value in item.Values)
                        {
                            myValues.Add(new ProductAttributeValueModelWrapper()
                            {
                                Name = value.Name,
                                Id = value.Id,
                                PriceAdjustment = value.PriceAdjustment,
                                IsPreSelected = value.IsPreSelected,
                                ColorSquaresRgb = value.ColorSquaresRgb,
                                PictureId = value.PictureId
                            });
                        }

                        // Only RadioList and ColorSquares attributes get controls; any other
                        // control type is skipped.
                        switch (item.AttributeControlType)
                        {
                            case AttributeControlType.RadioList:

                                // Clearing first and storing a copy keeps each RadioList
                                // attribute's entry apart from the next one's.
                                radioButtonsList.Clear();
                                foreach (ProductAttributeValueModelWrapper attributeValue in myValues)
                                {
                                    // One unchecked checkbox for each value, paired with that
                                    // value's id so the choice can be mapped back later.
                                    CheckboxWrapper myRadioButton = new CheckboxWrapper
                                    {
                                        VerticalOptions = LayoutOptions.Center,
                                        Checked = false,
                                    };

                                    radioButtonsList.Add(new Tuple<View, string>(myRadioButton, attributeValue.Id.ToString()));

                                }

                                myProductAttributesList.Add(new Tuple<List<Tuple<View, string>>, AttributeControlType, string>(new List<Tuple<View, string>>(radioButtonsList), AttributeControlType.RadioList, item.Id.ToString()));

                                Device.BeginInvokeOnMainThread(() =>
                                {

                                    // The old collection is emptied, then replaced with this
                                    // attribute's values. If there are several RadioList
                                    // attributes, the last dispatch decides what SizeList shows.
                                    SizeList.Clear();
                                    SizeList = myValues;
                                    if (SizeList.Count > 0)
                                    {
                                        // ShowSizeList is only ever turned on here. With no values
                                        // it keeps its earlier setting.
                                        ShowSizeList = true;
                                    }
                                    // The row count is the value count divided by seven, rounded
                                    // up. For example, 9 values give 1 + 1 = 2 rows and HightSize
                                    // 100, 7 values give 1 row and 50, and 0 values give 0.
                                    int rows = myValues.Count / 7;
                                    if (myValues.Count % 7 > 0)
                                    {
                                        rows++;
                                    }

                                    HightSize = rows * 50;
                                });

                                break;

                            case AttributeControlType.ColorSquares:

                                Device.BeginInvokeOnMainThread(() =>
                                {

                                    ColorList.Clear();
                                    ColorList = myValues;

                                });
                                // Selects the first pre-selected value, or nothing when no value
                                // is pre-selected.
                                colorListView = new ListView
                                {
                                    ItemsSource = myValues,
                                    ItemTemplate = new DataTemplate(typeof(ColorListCell)),
                                    SelectedItem = myValues.Where(x => x.IsPreSelected).FirstOrDefault(),
                                    Footer = "",
                                };

                                // Unlike the radio case, the entry holds the single ListView
                                // paired with an empty string instead of one control per value.
                                myProductAttributesList.Add(new Tuple<List<Tuple<View, string>>, AttributeControlType, string>(new List<Tuple<View, string>>() { new Tuple<View, string>(colorListView, "") }, AttributeControlType.ColorSquares, item.Id.ToString()));

                                break;
                        }
                    }

                    // A product with no pictures gets its default picture as the only entry, so
                    // the gallery has something to show.
                    if (ProductDetailsModel.PictureModels.Count == 0)
                    {
                        ProductDetailsModel.PictureModels = new ObservableCollection<Nop.Web.Models.Media.PictureModel>();
                        ProductDetailsModel.PictureModels.Add(ProductDetailsModel.DefaultPictureModel);
                    }

                    // With a discounted price, the discount and original prices are shown and the
                    // old price hidden. With only an old price, the old and original prices are
                    // shown. With neither, only OrignalPriceVisible is set, and the other flags
                    // keep their earlier values.
                    if (!string.IsNullOrEmpty(ProductDetailsModel.ProductPrice.OldPrice)
                        || !string.IsNullOrEmpty(ProductDetailsModel.ProductPrice.PriceWithDiscount))
                    {
                        if (!string.IsNullOrEmpty(ProductDetailsModel.ProductPrice.PriceWithDiscount))
                        {
                            PriceWithDiscountVisible = true;
                            OldPriceVisible = false;
                            OrignalPriceVisible = true;

                        }
                        else
                        {
                            PriceWithDiscountVisible = false;
                            OldPriceVisible = true;
                            OrignalPriceVisible = true;
                        }
                        BoxViewPriceVisible = true;
                    }
                    else
                    {
                        OrignalPriceVisible = true;
                    }

                    // Finds the position of this product in the list of all loaded products, so
                    // the view can move between neighbouring products (0 when it is not among them).
                    CurrentItemIndex = ListAllProductsLoaded
              .Select((item, index) => new { Id = item.Id, Position = index })
              .Where(i => (i.Id == ProductDetailsModel.Id)).FirstOrDefault()?.Position ?? 0;


                    // This clear is queued before any add below, so on the main thread the old
                    // associated products go before the new ones arrive.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AssociatedProducts.Clear();
                    });

                    // Each associated id costs one blocking request, made one after another on
                    // this task. The overview built from it keeps only the name, picture, price,
                    // id and reviews.
                    foreach (string productId in ProductDetailsModel.AssociatedProductsIds)
                    {
                        var model = WebApiServices.getProductById(productId);
                        var overviewModel = new Default.ProductOverviewMobileModel()
                        {
                            Name = model.Name,
                            DefaultPictureModel = model.DefaultPictureModel,
                            ProductPrice = new Nop.Web.Models.Catalog.ProductPriceModel() { Price = model.ProductPrice.Price },
                            DisplayAddToCart = true,
                            DisplayAddToWishlist = true,
                            Id = model.Id,
                            ReviewOverviewModel = model.ProductReviewOverview
                        };

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            AssociatedProducts.Add(overviewModel);

                        });
                    }


                }
                catch (Exception)
                {
                    // Any failure, including one partway through the associated products, shows a
                    // generic error, and the finally block still clears IsBusy.
                    Device.BeginInvokeOnMainThread(() => Toast.ShowError(Draderex.Resources.AppResources.happen));
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Starts a task that replaces wishlistItems with the Items of the fetched wishlist.
        /// Nothing waits for the task, so a failure there is not seen by the caller.
        /// </summary>
        private void LoadWishlist() =>
        Task.Run((() =>
        {
            return wishlistItems = WebApiServices.getWishlistItems().Items;
        }));
        /// <summary>
        /// Empties ProductsItems on the calling thread, unlike the loaders, which send their clears
        /// to the main thread.
        /// </summary>
        private void ClearProducts()
        {
            ProductsItems.Clear();
        }
    }
}
