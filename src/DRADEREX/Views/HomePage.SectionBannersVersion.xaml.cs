/*
 * Home screen page that loads section banners into a carousel each time it appears and handles
 * taps on product cards, on a filter or add-to-cart button, and on a wishlist heart. Product cards
 * built by the template keep the product id in a hidden label, which is the card grid's first
 * child. The handlers walk up the visual tree from the tapped element to reach that label, rather
 * than reading a bound model. Button1_Clicked and the wishlist handler share the taps field as a
 * busy flag, so while one of them awaits the server, further taps on either are dropped. Wishlist
 * changes go to the server when connected and to the app's stored Properties when not.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Draderex.CustomXamlClasses;
using Draderex.Helper;
using Draderex.Method;
using Draderex.Models;
using Draderex.ViewModels;
using Draderex.Views.Controls;
using Draderex.Views.Popups;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;
using Plugin.Connectivity;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Replaced on every OnAppearing with the list returned by the driver, then handed to the
        /// carousel as its items source.
        /// </summary>
        public ObservableCollection<SectionBannersModel> ListOfSectionBanners { get; set; }
        public LinkedList<Products> productsLinkedList = new LinkedList<Products>();
        /// <summary>
        /// Busy flag shared by Button1_Clicked and TapGestureRecognizer_Tapped_5. It is 1 while
        /// either is doing its work, and each handler returns at once when it reads 1.
        /// </summary>
        public int taps;
        public HomePage()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            // Runs on every appearance, so returning to this page fetches the banners again; the
            // base OnAppearing runs only after the fetch completes.
            ListOfSectionBanners = await GlobalSetting.Instance.Driver.GetSectionBanners();
            carousel.ItemsSource = ListOfSectionBanners;
            base.OnAppearing();
        }
        
        protected override void OnDisappearing()
        {
            
            System.GC.Collect();
            base.OnDisappearing();
        }

        
        /// <summary>
        /// Builds the product card as a 4-row by 3-column grid. Row 0 holds the image, the
        /// new-product badge and the wishlist heart; rows 1 to 3 hold a stack with the name, short
        /// description and price line. The hidden Id label is added first so it sits at
        /// Children[0], and the tap handlers depend on that index.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowDefinitions = {
                    new RowDefinition {Height = new GridLength(150)},
                     new RowDefinition {Height = GridLength.Auto },
                     new RowDefinition {Height = GridLength.Auto },
                     new RowDefinition {Height = new GridLength(30) }
                    },
                    ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(40) },
                     new ColumnDefinition { Width = new GridLength(150) },
                     new ColumnDefinition { Width = new GridLength(40) }
                    },
                    Padding = new Thickness(0, 0, 11, 5),
                    ColumnSpacing = 0,
                    BackgroundColor = Color.Transparent

                };
                var tapGesture = new TapGestureRecognizer();
                // Tapping anywhere on the card opens the product page for the id in the hidden
                // label.
                tapGesture.Tapped += TapGestureRecognizer_Tapped_2;
                grid.GestureRecognizers.Add(tapGesture);
                var productId = new Label();
                productId.SetBinding(Label.TextProperty, new Binding("Id"));
                productId.IsVisible = false;
                grid.Children.Add(productId);
                var image = new CachedImage
                {
                    RetryCount = 0,
                    CacheDuration = TimeSpan.FromDays(30),
                    Aspect = Aspect.AspectFill,
                    WidthRequest = 70,
                    HeightRequest = 240,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                image.SetBinding(VisualElement.FlowDirectionProperty, new Binding("Direction"));
                image.SetBinding(CachedImage.SourceProperty, new Binding("FullSizeImageUrl"));
                // Left 0, right 2, top 0, bottom 1: the image covers columns 0 and 1 of row 0,
                // leaving column 2 for the wishlist heart.
                grid.Children.Add(image, 0, 2, 0, 1);
                var newproductimage = new CachedImage
                {
                    Source = "newproductlabel".Translate(),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 35,
                    HeightRequest = 35
                };
                // The badge shows only when the bound MarkAsNew is true; its source is a
                // translated key, so the badge image can differ per language.
                newproductimage.SetBinding(VisualElement.IsVisibleProperty, "MarkAsNew");
                grid.Children.Add(newproductimage, 0, 0);
                var stkImage = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End
                };
                var wishlistimage = new CachedImage
                {
                    WidthRequest = 35,
                    HeightRequest = 35,
                };
                wishlistimage.SetBinding(CachedImage.SourceProperty, "WishListIcon");
                var wishlistgesturerecognizer = new TapGestureRecognizer();
                // The heart's parent is stkImage, whose parent is the card grid; the wishlist
                // handler climbs these two levels to reach the id label.
                wishlistgesturerecognizer.Tapped += TapGestureRecognizer_Tapped_5;
                wishlistimage.GestureRecognizers.Add(wishlistgesturerecognizer);
                stkImage.Children.Add(wishlistimage);
                grid.Children.Add(stkImage, 2, 0);

                var stackwithoutImage = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill
                };
                var productname = new Label
                {
                    FontFamily= "MyAwesomeCustomFont",
                    TextColor = Color.Black,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = Convert.ToDouble("16"),
                    WidthRequest = 150,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                productname.SetBinding(Label.TextProperty, new Binding("Name"));
                Grid.SetRow(productname, 1);
                Grid.SetColumnSpan(productname, 3);
                stackwithoutImage.Children.Add(productname);
                var shortdesc = new Label
                {
                    TextColor = Color.Black,
                    FontSize = Convert.ToDouble("16"),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                shortdesc.SetBinding(Label.TextProperty, new Binding("ShortDescription"));
                Grid.SetRow(shortdesc, 2);
                Grid.SetColumnSpan(shortdesc, 3);
                stackwithoutImage.Children.Add(shortdesc);
                var stk1stprice = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 15
                };
                Grid.SetRow(stk1stprice, 3);
                Grid.SetColumnSpan(stk1stprice, 3);
                var price = new Label
                {
                    TextColor = Color.Black,
                    FontSize = Convert.ToDouble("14"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                };
                
                price.SetBinding(Label.TextProperty, "ProductPrice.Price");
                stk1stprice.Children.Add(price);
                var stkbaseprice = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                var grdbaseprice = new Grid();
                // The old price, the strike line and the discount frame all bind visibility to
                // HideUnitPrice, so they appear and vanish together.
                grdbaseprice.SetBinding(VisualElement.IsVisibleProperty, "ProductPrice.HideUnitPrice");
                grdbaseprice.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                var oldprice = new Label
                {
                    TextColor = Color.Gray,
                    FontSize = Convert.ToDouble("11"),
                    HorizontalOptions = LayoutOptions.Center
                };
                oldprice.SetBinding(Label.TextProperty, "ProductPrice.OldPrice");
                grdbaseprice.Children.Add(oldprice, 0, 0);
                var boxview = new BoxView
                {
                    Color = Color.Gray,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 1
                };
                boxview.SetBinding(VisualElement.IsVisibleProperty, "ProductPrice.HideUnitPrice");
                // The old price and a gray BoxView of height 1 share cell 0,0, both centred, so
                // the line is drawn across the middle of the old price text.
                grdbaseprice.Children.Add(boxview, 0, 0);
                stkbaseprice.Children.Add(grdbaseprice);
                stk1stprice.Children.Add(stkbaseprice);
                var discounttext = new Frame
                {
                    Margin = new Thickness(0, 0, 0, 2),
                    BackgroundColor = Color.FromHex("#F5821F"),
                    Padding = new Thickness(6)
                };
                discounttext.SetBinding(VisualElement.IsVisibleProperty, "ProductPrice.HideUnitPrice");
                var discounttextnext = new Label
                {
                    FontSize = Convert.ToDouble("11"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                };
                discounttextnext.SetBinding(Label.TextProperty, "DiscountValue");
                discounttext.Content = discounttextnext;
                stk1stprice.Children.Add(discounttext);
                stackwithoutImage.Children.Add(stk1stprice);
                // Columns 0 up to 3 and rows 1 up to 4: the text stack spans all three columns
                // across rows 1 to 3.
                grid.Children.Add(stackwithoutImage, 0, 3, 1, 4);
                return grid;
            });
        }

        
        /// <summary>
        /// Serves both the filter button and the add-to-cart button, told apart by comparing the
        /// button's text with the translated filter label. The sender can be the Button, its
        /// enclosing Frame, or an inner Grid. Each case finds the same button and frame by fixed
        /// parent and child positions.
        /// </summary>
        private async void Button1_Clicked(object sender, EventArgs e)
        {
            if (taps == 1)
            {
                return;
            }
            taps = 1;
            Frame frame;
            Button button;
            if (sender.GetType() == typeof(Button))
            {
                button = ((Button)sender);
                frame = ((Frame)button.Parent);
            }
            else if (sender.GetType() == typeof(Frame))
            {
                frame = ((Frame)sender);
                // When the frame was tapped, the button is the second child of the frame's parent
                // layout.
                button = ((Button)((Layout<View>)frame.Parent).Children[1]);
            }
            else
            {
                // From an inner grid, climbs two levels to a Frame and then two more to a Grid.
                // That grid's first child is a Grid holding the frame at index 0 and the button at
                // index 1.
                button = (Button)((Grid)((Grid)((Frame)((Grid)sender).Parent.Parent).Parent.Parent).Children[0]).Children[1];
                frame = (Frame)((Grid)((Grid)((Frame)((Grid)sender).Parent.Parent).Parent.Parent).Children[0]).Children[0];
            }
            APIResult<int> qty;
            if (button.Text == "filterbuttonlabel".Translate())
            {
                // Opens the filter popup with a default query: prices 0 to 200, first page, more
                // results requested, ordering 0. No popup appears when the driver returns null.
                var models = new ProductsFilterModel
                {
                    MinPrice = 0,
                    MaxPrice = 200,
                    PageNumber = 1,
                    MoreResults = true,
                    OrderByAlphabet = 0,
                };
                var productlist = await GlobalSetting.Instance.Driver.GetFilterProducts(models);
                if (productlist != null)
                {
                    var filterProduct = new FilterProduct(productlist, models);
                    await Navigation.PushPopupAsync(filterProduct);
                }
            }
            else
            {
                try
                {
                    // While the request runs, the frame is hidden and the disabled button shows
                    // the loading label padded with spaces.
                    frame.IsVisible = false;
                    button.IsVisible = true;
                    button.IsEnabled = false;
                    button.Text = "      " + "cartloadlabel".Translate() + "       ";
                    button.Margin = new Thickness(0, -15, 0, 0);
                    // The product id comes from the first child of the button's fifth ancestor,
                    // parsed as an int, and the quantity sent is always 1. A non-numeric id or any
                    // thrown error lands in the catch, which restores the plain add label.
                    qty = await GlobalSetting.Instance.Driver.UpdateProductToCart(int.Parse(((Label)((Layout<View>)button.Parent.Parent.Parent.Parent.Parent).Children[0]).Text), 1);
                    if (qty.IsSuccess)
                    {
                        button.Text = "addproduct_cartwithprice_label".Translate();
                        button.Margin = new Thickness(0, -5, 0, 0);
                        await DisplayAlert("successlabel".Translate(), "productadded_tocartmobile_label".Translate(), "gotpageoklabel".Translate());
                        // Appended only after the alert is dismissed, so the second line shows
                        // GlobalSetting's cart count as it stands then. The -5 margin goes with
                        // this two-line text, and -15 goes with the single-line labels.
                        button.Text += "\n" + GlobalSetting.Instance.CartProductsCount;
                    }
                    else
                    {
                        button.Text = "addproduct_label".Translate();
                        button.Margin = new Thickness(0, -15, 0, 0);
                    }
                    button.IsEnabled = true;
                    frame.IsVisible = true;
                }
                catch
                {
                    button.Text = "addproduct_label".Translate();
                    button.Margin = new Thickness(0, -15, 0, 0);
                    button.IsEnabled = true;
                    frame.IsVisible = true;
                }
            }
            // Releases the busy flag once either branch has finished.
            taps = 0;
        }
        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            try
            {
                // Without a connection the tap does nothing; parse or navigation errors are
                // swallowed by the empty catch.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return;
                }
                // The tapped layout (the template's card Grid) holds the id label at child 0.
                var TappedLayout = (Layout<View>)sender;
                var prodId = (Label)TappedLayout.Children[0];
                await Navigation.PushAsync(new ProductPage(int.Parse(prodId.Text)));
            }
            catch
            {
            }
        }
        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return;
                }
                // Opens the MoreCarousel list with the arguments 3 and "Featured".
                await Navigation.PushAsync(new MoreCarousel(3, "Featured"));
            }
            catch
            {
            }
        }
        
        
        /// <summary>
        /// Toggles the wishlist state of the card's product. The current icon decides the
        /// direction: the filled-heart image means the product is in the list and should be
        /// removed, and anything else means it should be added.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            if(taps == 1)
            {
                return;
            }
            taps = 1;
            CachedImage img;
            StackLayout stk;
            if(sender.GetType() == typeof(CachedImage))
            {
                img = ((CachedImage)sender);
                stk = ((StackLayout)img.Parent);
            }
            else
            {
                stk = (StackLayout)sender;
                // When the stack is the sender, the icon is taken as its second child.
                img = ((CachedImage)stk.Children[1]);
            }
            if (CrossConnectivity.Current.IsConnected)
            {
                int shoppingCartType = 0;
                // shoppingCartType 1 asks the server to remove and 2 to add. If the source is not
                // a UriImageSource, the null-conditional chain yields null, the comparison fails,
                // and the request becomes an add.
                if ((img.Source as UriImageSource)?.Uri?.ToString() == "https://catalog-api.example/Content/Images/Wishlist_Filled.png")
                {
                    shoppingCartType = 1;
                }
                else
                {
                    shoppingCartType = 2;
                }
                var ProductInWishlistModel = new ProductInWishlistModel()
                {
                    ProductId = int.Parse(((Label)((Layout<View>)((StackLayout)img.Parent).Parent).Children[0]).Text),
                    Quantity = 1,
                    ShopingCartType = shoppingCartType
                };
                APIResult<int> newstatus = await GlobalSetting.Instance.Driver.UpdateProductToWishList(ProductInWishlistModel);
                // The icon flips only on success: after a removal it shows the empty heart, after
                // an add the filled one. On failure it stays as it was.
                if (newstatus.IsSuccess)
                {
                    if (shoppingCartType == 1)
                    {
                        img.Source = "https://catalog-api.example/Content/Images/Wishlist.png";
                    }
                    else
                    {
                        img.Source = "https://catalog-api.example/Content/Images/Wishlist_Filled.png";
                    }
                }
            }
            else
            {
                ProductInWishlistOffline productInWishlistOffline = new ProductInWishlistOffline()
                {
                    Id = int.Parse(((Label)((Layout<View>)((StackLayout)img.Parent).Parent).Children[0]).Text)
                };
                try
                {
                    // Offline, the wishlist is a list of product id strings kept in
                    // App.Current.Properties under "Wishlist". If the key is missing or holds
                    // another type, the lookup or cast throws and the catch leaves the icon
                    // unchanged.
                    List<string> lstWishList = (List<string>)App.Current.Properties["Wishlist"];
                    // The id is compared as a string, so product 42 matches the entry "42";
                    // present means remove, absent means add.
                    bool isPresent = lstWishList.Contains(productInWishlistOffline.Id.ToString());
                    if (isPresent)
                    {
                        lstWishList.Remove(productInWishlistOffline.Id.ToString());
                        App.Current.Properties["Wishlist"] = lstWishList;
                        // The list is written back and persisted before the icon changes, so the
                        // icon shows the saved state.
                        await App.Current.SavePropertiesAsync();
                        img.Source = "https://catalog-api.example/Content/Images/Wishlist.png";
                    }
                    else
                    {
                        lstWishList.Add(productInWishlistOffline.Id.ToString());
                        App.Current.Properties["Wishlist"] = lstWishList;
                        await App.Current.SavePropertiesAsync();
                        img.Source = "https://catalog-api.example/Content/Images/Wishlist_Filled.png";
                    }
                }
                catch (Exception Exception)
                {
                    string messageException = Exception.Message;
                }
            }
            // Reached after both the online and offline branches, so either path frees the flag
            // for the next tap.
            taps = 0;
        }
    }
}
