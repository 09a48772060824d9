/*
 * Loads the data for a shopping app's home page and exposes it as observable collections, sizes
 * and a carousel index for the views to bind to. The constructor sizes the layout from the screen
 * size and wires the commands. ExecuteAllItemsHomePageCommand waits for the API to finish
 * starting, fetches all home page data on a background task, then fills the collections on the
 * main thread. After that it updates the cart and wishlist icon sources. IsBusy keeps a second
 * load from starting while one is running.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Grand.Plugin.Misc.Mobile.Models;
using Nop.Web.Models.ShoppingCart;
using Xamarin.Forms;

namespace Draderex.ViewModels
{
    public sealed class HomeViewModel : BaseViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        int _currentIndex;
        /// <summary>
        /// Carousel position within HomeSliderItems; the setter raises this class's PropertyChanged
        /// on every assignment, even when the value is unchanged.
        /// </summary>
        public int CurrentIndex
        {
            get => _currentIndex;
            set
            {
                _currentIndex = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentIndex)));
            }
        }

        public bool IsAutoAnimationRunning { get; set; }
        public bool IsUserInteractionRunning { get; set; }
        public ObservableCollection<object> Items { get; }
        public ObservableCollection<CategoryMobileModel> TopCategoriesItems { get; set; }
        public ObservableCollection<CategoryMobileModel> HomePageProducts { get; set; }

        public ObservableCollection<SliderViewModel> HomePageSliderItems { get; set; }
        public ObservableCollection<CategoryMobileModel> HomeSliderItems { get; set; }
        public ObservableCollection<CategoryMobileModel> BigCategoriesItems { get; set; }

        public ObservableCollection<CategoryMobileModel> HomeCategoriesItems { get; set; }




        public ICommand PanPositionChangedCommand { get; }
        public ICommand RemoveCurrentItemCommand { get; }
        public ICommand GoToLastCommand { get; }
        public Command LoadAllItemsHomePageCommand { get; set; }
        public Collection<WishlistItemModel> wishlistItems;
        public bool lineoldprice = false;
        public Command LoadCartIcon { get; set; }

        public string _cartIconSource;
        public string cartIconSource
        {
            get => _cartIconSource;
            set => SetProperty(ref _cartIconSource, value);
        }

        public string _wishListIconSource;
        public string wishListIconSource
        {
            get => _wishListIconSource;
            set => SetProperty(ref _wishListIconSource, value);
        }

        public int stackHeight { get; set; }
        public int _sliderHeigth;
        public int sliderHeigth
        {
            get => _sliderHeigth;
            set => SetProperty(ref _sliderHeigth, value);
        }

        public int _bigCategoriesItemsHeigth;
        public int bigCategoriesItemsHeigth
        {
            get => _bigCategoriesItemsHeigth;
            set => SetProperty(ref _bigCategoriesItemsHeigth, value);
        }
        public int imageheight { get; set; }
        public int stackheight { get; set; }
        public int stackWidth { get; set; }
        public int ImageWidth { get; set; }
        public int testimage { get; set; }
        public Command RefreshItemsCommand { get; set; }

        public HomeViewModel()
        {
            wishlistItems = new ObservableCollection<WishlistItemModel>();
            HomePageSliderItems = new ObservableCollection<SliderViewModel>();
            HomeSliderItems = new ObservableCollection<CategoryMobileModel>();
            TopCategoriesItems = new ObservableCollection<CategoryMobileModel>();
            BigCategoriesItems = new ObservableCollection<CategoryMobileModel>();
            HomeCategoriesItems = new ObservableCollection<CategoryMobileModel>();
            HomePageProducts = new ObservableCollection<CategoryMobileModel>();

            // The parameter's text is parsed as a bool: "True" moves forward one item and "False"
            // moves back one. A string that is neither makes bool.Parse throw. Moves are ignored
            // while an animation or a user gesture is running, or when they would leave the range;
            // for example, back from index 0 gives -1 and is dropped.
            PanPositionChangedCommand = new Command(v =>
            {
                if (IsAutoAnimationRunning || IsUserInteractionRunning)
                    return;

                var newPosition = CurrentIndex + (bool.Parse(v.ToString()) ? 1 : -1);
                if (newPosition < 0 || newPosition >= HomeSliderItems.Count)
                    return;

                CurrentIndex = newPosition;
            });



            GoToLastCommand = new Command(() =>
            {
                // With an empty HomeSliderItems this sets the index to -1.
                CurrentIndex = HomeSliderItems.Count - 1;
            });
            LoadAllItemsHomePageCommand = new Command(() => ExecuteAllItemsHomePageCommand());
            // All sizes use integer division on the screen size. For a 900 high by 400 wide
            // screen: stackHeight 410, sliderHeigth 600, stackWidth 350, ImageWidth 170,
            // stackheight 400, imageheight 300, testimage 1200.
            stackHeight = Helper.IniProperties.screenHeigth / 2 - 40;
            sliderHeigth = Helper.IniProperties.screenHeigth - Helper.IniProperties.screenHeigth / 3;
            stackWidth = Helper.IniProperties.screenWidth - 50;
            ImageWidth = Helper.IniProperties.screenWidth / 2 - 30;
            stackheight = (Helper.IniProperties.screenHeigth - 100) / 2;
            imageheight = Helper.IniProperties.screenHeigth / 3;
            testimage = Helper.IniProperties.screenWidth * 3;
            // IsRefreshing is cleared straight after the load starts, because
            // ExecuteAllItemsHomePageCommand returns before its background work ends.
            RefreshItemsCommand = new Command(() => {
                ExecuteAllItemsHomePageCommand();
                IsRefreshing = false;
            });
        }



        /// <summary>
        /// Returns at once; the fetch runs on a background task and the collections are filled
        /// later on the main thread. The IsBusy check runs on the calling thread, but the flag is
        /// set in a block posted to the main thread.
        /// </summary>
        public void ExecuteAllItemsHomePageCommand()
        {
            try
            {
                if (IsBusy)
                    return;
                Device.BeginInvokeOnMainThread(() =>
                {
                IsBusy = true;
               });
                Task.Run(async () =>
                {
                    try
                    {
                        // The API calls below need App.InitApiTask to have completed first.
                        await App.InitApiTask;
                        var AllData = Helper.WebApiServices.GetAllHomePageData();
                        // ObservableCollection changes that bound views observe are made on the
                        // main thread, so all clearing and adding happens inside this block.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            TopCategoriesItems.Clear();
                            foreach (CategoryMobileModel item in AllData.CategoriesByParent)
                                TopCategoriesItems.Add(item);

                            HomePageSliderItems.Clear();
                            foreach (SliderViewModel item in AllData.Sliders)
                                HomePageSliderItems.Add(item);

                            HomeSliderItems.Clear();
                            // Slider and big category entries come from Helper.IniProperties, not
                            // from AllData. Each item's Description is overwritten with the slider
                            // height as text, so these items carry the current sliderHeigth.
                            foreach (CategoryMobileModel item in Helper.IniProperties.SliderCategories)
                            {
                                item.Description = sliderHeigth.ToString();
                                HomeSliderItems.Add(item);
                            }

                            HomePageProducts.Clear();
                            foreach (CategoryMobileModel item in AllData.HomePageProducts)
                            {
                                // When LanguageId is 2, "LE" in both prices is replaced with
                                // another currency text. A null price becomes an empty string.
                                if (Helper.WebApiServices.LanguageId == 2)
                                {

                                    item.ProductPrice.OldPrice = item.ProductPrice.OldPrice != null ? item.ProductPrice.OldPrice.Replace("LE", "ج.م") : "";
                                    item.ProductPrice.Price = item.ProductPrice.Price != null ? item.ProductPrice.Price.Replace("LE", "ج.م") : "";
                                }

                                // Picks the wishlist heart image from each product's
                                // AddedToWishList flag.
                                item.WishListIcon = item.AddedToWishList ? "fullheart.png" : "heart.png";
                                HomePageProducts.Add(item);
                            }
                            HomeCategoriesItems.Clear();
                            // Shows no more than the first four home page categories.
                            foreach (CategoryMobileModel item in AllData.HomePageCategories.Take(4))
                            {
                                HomeCategoriesItems.Add(item);
                            }
                            BigCategoriesItems.Clear();
                            foreach (CategoryMobileModel item in Helper.IniProperties.BigCategories)
                            {
                                item.Description = sliderHeigth.ToString();
                                BigCategoriesItems.Add(item);
                            }
                            //setting the height of the page dynamically based on the number of categories
                            bigCategoriesItemsHeigth = Helper.IniProperties.BigCategories.Count * sliderHeigth;
                            // Clears the busy flag once all collections are filled, so a new load
                            // can start.
                            IsBusy = false;
                            // Each icon source is read from IniProperties only after the matching
                            // set call, so the order inside this task matters.
                            Task.Run(() =>
                            {
                            Helper.WebApiServices.setIcon();
                                cartIconSource = Helper.IniProperties.cartIconSource;
                                Helper.WebApiServices.setWishListIcon();
                                wishListIconSource = Helper.IniProperties.WishlistIconSource;
                            });

                        });
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // Also clears IsBusy when the fetch throws. This can run before the block
                        // posted to the main thread has filled the collections.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Replaces wishlistItems with the Items of the service result, on a background task.
        /// </summary>
        private void LoadWishlist()
        {
            Task.Run(() =>
            {
                return wishlistItems = Helper.WebApiServices.getWishlistItems().Items;
            });
        }
    }
}
