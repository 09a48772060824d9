using Draderex.Helpers;
using Draderex.Models;
using Draderex.Services;
using Draderex.Subclasses;
using Draderex.Subclasses.GlobalTableMaster;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\ProductDetailsPage.xaml")]
    public partial class ProductDetailsPage : ContentPage
    {
        private Product product;
        ListProductAttributes list;

        public ProductDetailsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            collcolor.ItemTemplate = new DataTemplate(CreateColorItem);
            collimages.ItemTemplate = new DataTemplate(CreateImageItem);
            SizeColl.ItemTemplate = new DataTemplate(CreateSizeItem);

            this.Title = "Apparel & Accessories";
            this.BindingContextChanged += ProductItemsPage_BindingContextChanged;
        }

        private object CreateColorItem()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped_selectColor;

            // This hidden label must stay the first child of the stack, because
            // TapGestureRecognizer_Tapped_selectColor casts Children[0] to a Label and matches its
            // text against each item's Id.
            var idLabel = new Label { IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");

            var pictureLabel = new Label { IsVisible = false };
            pictureLabel.SetBinding(Label.TextProperty, "PictureId");

            var colorBox = new BoxView
            {
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start
            };
            colorBox.SetBinding(VisualElement.BackgroundColorProperty, "ColorSquaresRgb");

            var stack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children = { idLabel, pictureLabel, colorBox }
            };
            stack.GestureRecognizers.Add(tap);

            return new Frame
            {
                Padding = new Thickness(2),
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                WidthRequest = 30,
                HeightRequest = 30,
                BorderColor = Color.Black,
                Content = stack
            };
        }

        private object CreateImageItem()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped_1;

            // The image tap handler finds the CachedImage by type, so this hidden label's position
            // in the stack does not matter.
            var pictureLabel = new Label { IsVisible = false };
            pictureLabel.SetBinding(Label.TextProperty, "PictureId");

            // RetryCount 0 means a failed thumbnail load is not retried, and loaded images stay
            // cached for 30 days.
            var image = new CachedImage
            {
                RetryCount = 0,
                Margin = new Thickness(0),
                CacheDuration = TimeSpan.FromDays(30),
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.Fill,
                WidthRequest = 30,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            image.SetBinding(CachedImage.SourceProperty, "FullSizeImageUrl");

            var stack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Children = { pictureLabel, image }
            };
            stack.GestureRecognizers.Add(tap);

            return stack;
        }

        private object CreateSizeItem()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped_selectSize;

            // The hidden Id label must stay first in the stack, because
            // TapGestureRecognizer_Tapped_selectSize reads Children[0] as a Label to find the
            // tapped size.
            var idLabel = new Label { IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");

            var nameLabel = new Label
            {
                TextColor = Color.Black,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");

            // A CornerRadius of half the 40-unit width draws the frame as a circle.
            var frame = new Frame
            {
                WidthRequest = 40,
                HeightRequest = 40,
                CornerRadius = 20,
                BorderColor = Color.Gray,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Content = nameLabel
            };

            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children = { idLabel, frame }
            };
            stack.GestureRecognizers.Add(tap);
            Grid.SetRow(stack, 0);

            var grid = new Grid
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            // A fixed 45-unit row holds the 40-unit round size frame with a little room to spare.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.Children.Add(stack);

            return grid;
        }


        private void ProductItemsPage_BindingContextChanged(object sender, EventArgs e)
        {
            // Only a ProductDetail context fills the page. With any other context these steps are
            // skipped, but pageLoaded is still set at the end.
            if (this.BindingContext is ProductDetail)
            {
                var data = (ProductDetail)this.BindingContext;

                product = data.ProductItem;
                // The large image is set first. Tapping a thumbnail later replaces it with that
                // thumbnail's source.
                img.Source = product.GetLargeDetailsImage();
                // The quantity label is the working value for the plus and minus handlers, which
                // parse it back with Convert.ToInt32.
                lblQuantity.Text = product.Qty.ToString();
                ratingBar.Value = product.ApprovedRatingSum;
                ratingLabel.Text = $"{product.ApprovedRatingSum} ( {product.ApprovedTotalReviews} )";
                // This is null when no category matches the product's ProductCategoryId, and the
                // label is then left empty.
                txtCatName.Text = App._listCategories.Where(p => p.Id == product.ProductCategoryId).Select(s => s.Name).FirstOrDefault();


                var reviewDetail = App.GlobalReviewListr_BrandwiseList;
                if (reviewDetail != null && reviewDetail.Count > 0)
                {
                    var reviewingDetails = reviewDetail.Where(p => p.ProductId == product.Id).Select(s => s).FirstOrDefault();
                    if (reviewingDetails != null && reviewingDetails.ReviewDetailsprpperty != null && reviewingDetails.ReviewDetailsprpperty.Count > 0)
                    {
                        // This keeps the three reviews with the highest ProductReviewId, listed
                        // highest first.
                        var reviewsDetails = reviewingDetails.ReviewDetailsprpperty.OrderByDescending(p => p.ProductReviewId).Take(3);
                        foreach (var review in reviewsDetails)
                        {
                            // Review rows are appended to stackreview and never cleared here, so
                            // each time a ProductDetail is bound, more rows are added.
                            stackreview.Children.Add(new StackLayout
                            {
                                Children =
                            {
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        new Label { Margin=new Thickness(5,0,0,0), Text="By", FontSize=12 },
                                        new Label { Text = review.CustomerName, TextColor=Color.Blue, FontAttributes = FontAttributes.Bold, FontSize=12 },
                                        new Label { Text = review.DateApproved.ToString("dd MMM, yyyy"), FontSize=12 }
                                    }
                                },
                                new Label { Margin=new Thickness(5,0,0,0), Text = review.DetailedReviewText, FontSize=12 }
                            }
                            });
                        }
                    }
                }
                // The attribute value is a comma-separated list whose entries may carry a
                // parenthesised suffix. Only the first entry's text before '(' is shown, so
                // "Red(2),Blue" yields the single swatch "Red".
                string colorValue = App._listProductAttributes.Where(p => p.Id == product.ProductAttributeId && p.Key == "Color").Select(s => s.Value).FirstOrDefault();
                collcolor.ItemsSource = null;
                if (!string.IsNullOrEmpty(colorValue))
                {
                    var arrayColor = colorValue.Split(',');

                    // Split on a non-empty string always returns at least one element, so this
                    // holds whenever the string check above passed.
                    if (arrayColor.Length > 0)
                    {
                        var itemlist = new List<string>();

                        foreach (var item in arrayColor)
                        {
                            itemlist.Add(item);
                        }


                        // This assigns the page field list. The size block below declares its own
                        // local list and leaves the field alone.
                        list = new ListProductAttributes();
                        list.Id = 1;
                        list.Value = itemlist.Select(x => x.Split(new char[] { '(', ')' })[0]).FirstOrDefault();
                        // Names are compared in lower case. A name not listed here leaves
                        // ColorSquaresRgb unset, so the swatch gets no colour from this chain.
                        if (list.Value.ToLower() == "red")
                        {
                            list.ColorSquaresRgb = "#FF0000";
                        }
                        else if (list.Value.ToLower() == "blue")
                        {
                            list.ColorSquaresRgb = "#0000FF";
                        }
                        else if (list.Value.ToLower() == "white")
                        {
                            list.ColorSquaresRgb = "#FFFFFF";
                        }
                        else if (list.Value.ToLower() == "black")
                        {
                            list.ColorSquaresRgb = "#000000";
                        }
                        else if (list.Value.ToLower() == "darkred")
                        {
                            list.ColorSquaresRgb = "#8B0000";
                        }
                        else if (list.Value.ToLower() == "darkblue")
                        {
                            list.ColorSquaresRgb = "#00008B";
                        }
                        else if (list.Value.ToLower() == "darkgrey")
                        {
                            list.ColorSquaresRgb = "#A9A9A9";
                        }
                        else if (list.Value.ToLower() == "yellow")
                        {
                            list.ColorSquaresRgb = "#FFFF00";
                        }
                        else if (list.Value.ToLower() == "cyan")
                        {
                            list.ColorSquaresRgb = "#00FFFF";
                        }
                        else if (list.Value.ToLower() == "grey")
                        {
                            list.ColorSquaresRgb = "#808080";
                        }
                        else if (list.Value.ToLower() == "dimgray")
                        {
                            list.ColorSquaresRgb = "#69A9A9";
                        }
                        else if (list.Value.ToLower() == "green")
                        {
                            list.ColorSquaresRgb = "#008000";
                        }
                        else if (list.Value.ToLower() == "lightred")
                        {
                            list.ColorSquaresRgb = "#FF1493";
                        }
                        else if (list.Value.ToLower() == "lightblue")
                        {
                            list.ColorSquaresRgb = "#ADD8E6";
                        }
                        else if (list.Value.ToLower() == "lightgrey")
                        {
                            list.ColorSquaresRgb = "#D3D3D3";
                        }
                        else if (list.Value.ToLower() == "lightgreen")
                        {
                            list.ColorSquaresRgb = "#90EE90";
                        }
                        else if (list.Value.ToLower() == "darkyellow")
                        {
                            list.ColorSquaresRgb = "#BDB76B";
                        }
                        else if (list.Value.ToLower() == "darkcyan")
                        {
                            list.ColorSquaresRgb = "#008B8B";
                        }
                        else if (list.Value.ToLower() == "silver")
                        {
                            list.ColorSquaresRgb = "#C0C0C0";
                        }
                        else if (list.Value.ToLower() == "blank")
                        {
                            list.ColorSquaresRgb = "#FF69B4";
                        }
                        collcolor.ItemsSource = new List<ListProductAttributes> { list };
                    }
                }


                // Sizes follow the same format as colours. Only the first entry, cut at '(',
                // becomes the single size item with Id 1.
                string Size = App._listProductAttributes.Where(p => p.Id == product.ProductAttributeId && p.Key == "Size").Select(s => s.Value).FirstOrDefault();

                SizeColl.ItemsSource = null;
                if (!string.IsNullOrEmpty(Size))
                {
                    var arraySize = Size.Split(',');
                    if (arraySize.Length > 0)
                    {
                        var itemlist = new List<string>();

                        foreach (var item in arraySize)
                        {
                            itemlist.Add(item);
                        }

                        var list = new ListProductSize();
                        list.Id = 1;
                        // For "M(1),L" this gives "M".
                        list.Value = itemlist.Select(x => x.Split(new char[] { '(', ')' })[0]).FirstOrDefault();

                        SizeColl.ItemsSource = new List<ListProductSize> { list };
                    }
                }


                // Descriptions of 65 characters or fewer are not shown. ProductReview and
                // UpdatedTest are shown in the hidden details area instead. A null Description
                // throws here.
                if (product.Description.Length <= 65)
                {
                    stackdetails.Children.Add(new StackLayout
                    {
                        Children =
                            {
                                new Label { Text = product.ProductReview },
                                new Label { Text =  product.UpdatedTest}
                            }
                    });
                }
                else
                {
                    string productDetails = product.Description;
                    string[] array = productDetails.Split(',');
                    if (array.Length == 0)
                    {
                        stackdetails.Children.Add(new StackLayout
                        {
                            Children =
                            {
                                new Label { Text = product.ProductReview },
                                new Label { Text =  product.UpdatedTest, LineBreakMode = LineBreakMode.WordWrap },
                            }
                        });
                    }
                    // Every fourth comma-separated segment gets the shorter trailing padding, and
                    // the counter then restarts. Segments 1 to 3 are long-padded, segment 4 short,
                    // segment 5 long again.
                    int i = 0;
                    foreach (var item in array)
                    {
                        ++i;
                        if(i==4)
                        {
                            i = 0;
                            ListProductAttributes list = new ListProductAttributes();
                            list.Key = item + "                 ";
                            stackdetails.Children.Add(new StackLayout
                            {
                                Children =
                                {
                                   new Label
                                    {
                                        Text =list.Key ,
                                        FontSize=13,
                                         WidthRequest=750
                                    },
                                    
                                }
                            });
                        }
                        else
                        {
                            ListProductAttributes list = new ListProductAttributes();

                           
                            list.Key = item + "                                                       ";
                            stackdetails.Children.Add(new StackLayout
                            {

                                Children =
                                {
                                   new Label
                                    {
                                        Text =list.Key ,
                                        FontSize=13,
                                          WidthRequest=750
                                    },

                                }
                            });
                        }
                    }
                }
                // The page starts with the details hidden and the link reading "Show More".
                // MoreLess_Tapped keeps the text and visibility in step.
                moreLess.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            Text = "Show More",
                            ForegroundColor = Color.Blue,
                            FontAttributes = FontAttributes.Bold,
                            FontSize = 15
                        }
                    }
                };

                stackdetails.IsVisible = false;
            }

            // Gallery thumbnails come from the first picture row for this product with
            // DisplayOrder 1. Its PictureUrl is a comma-separated list, each entry cut at '('.
            if (App._listPicture != null && App._listPicture.Count > 0)
            {
                var images = App._listPicture.Where(p => p.ProductId == product.Id && p.DisplayOrder == 1).Select(s => s.PictureUrl).FirstOrDefault();
                if (!string.IsNullOrEmpty(images))
                {
                    var arrayImages = images.Split(',');
                    if (arrayImages.Length > 0)
                    {
                        var TempimageList = new List<string>();
                        foreach (var item in arrayImages)
                        {
                            // Entries that begin with '(' leave an empty prefix and are dropped,
                            // so "(x)a.jpg,b.jpg" gives only "b.jpg".
                            if (!string.IsNullOrEmpty(item.Split(new char[] { '(', ')' })[0]))
                            {
                                TempimageList.Add(item.Split(new char[] { '(', ')' })[0]);
                            }

                        }
                        // If no matching picture row exists, ItemsSource keeps whatever it held
                        // before.
                        collimages.ItemsSource = TempimageList;

                    }
                }
            }


            // This is set even when the binding context was not a ProductDetail.
            pageLoaded = true;
        }

        private void Btn_back_Clicked(object sender, EventArgs e)
        {
            // Taps are ignored while the page is not active.
            if (!CheckPageIsActive()) return;
            MenuIsPresented = true;
        }
        public void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // The tapped thumbnail's own source is copied to the main image, so no URL lookup is
            // needed.
            var image = ((StackLayout)sender).Children.OfType<CachedImage>().FirstOrDefault();
            if (image != null)
            {
                img.Source = image.Source;
            }
        }

        private void TapGestureRecognizer_Tapped_selectSize(object sender, EventArgs e)
        {
            var stackLayout = ((StackLayout)sender);

            var label = (Label)stackLayout.Children[0];
            // Every item is cleared before the match is set, so at most the items whose Id equals
            // the tapped label stay selected.
            foreach (var item in SizeColl.ItemsSource)
            {
                var lists = (ListProductSize)item;
                lists.isSelected = false;
                if (lists.Id.ToString() == label.Text)
                {
                    lists.isSelected = true;
                }
            }

            var tempSource = SizeColl.ItemsSource;
            SizeColl.ItemsSource = tempSource;
        }

        private void TapGestureRecognizer_Tapped_selectColor(object sender, EventArgs e)
        {
            var stackLayout = ((StackLayout)sender);

            var label = (Label)stackLayout.Children[0];

            // The same single-selection rule as for sizes applies, matching
            // ListProductAttributes.Id against the hidden Id label.
            foreach(var item in collcolor.ItemsSource)
            {
                var lists = (ListProductAttributes)item;
                lists.isSelected = false;
                if(lists.Id.ToString()==label.Text)
                {
                    lists.isSelected = true;
                }
            }
           
            var tempSource = collcolor.ItemsSource;
            collcolor.ItemsSource = tempSource;
        }

        private async void Plus_Tapped(object sender, EventArgs e)
        {
            if (!CheckPageIsActive()) return;

            // The read, increment and save run on the main thread because they touch lblQuantity
            // and the footer.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Convert.ToInt32 throws if the label holds non-numeric text.
                int qty = Convert.ToInt32(lblQuantity.Text);
                qty = qty + 1;
                lblQuantity.Text = qty.ToString();
                await SetQty(lblQuantity.Text);
            });

        }

        private async Task SetQty(string qty)
        {
                if (product != null)
                {
                    try
                    {
                        // The footer is disabled while the order calls run, so the quantity
                        // buttons cannot start a second update at the same time.
                        stkFooter.IsEnabled = false;

                        var services = ServiceLocator.Instance.Resolve<IOrderService>();
                        var orderDetails = await services.GetOrderIdAsync();
                        if (orderDetails != null && orderDetails.Count > 0)
                        {
                            // The open cart is the first order with OrderStatusId 5 and
                            // PaymentStatusId 0. If there is no such order, or it does not contain
                            // this product, nothing is saved and the label keeps its new value.
                            var orderdetails_ = orderDetails.Where(p => p.OrderStatusId == 5 && p.PaymentStatusId == 0).Select(s => s).FirstOrDefault();
                            if (orderdetails_ != null)
                            {
                                var products = orderdetails_.OrderItems.Where(p => p.ProductId == product.Id).Select(s => s).FirstOrDefault();
                                if (products != null)
                                {
                                    // A quantity of zero deletes the order line by its item Id
                                    // first, then saves the product with quantity zero.
                                    if (int.Parse(qty) == 0)
                                    {
                                        var result = await services.DeleteOrderItemAsync(products.Id);
                                        if (result.IsSucess)
                                        {
                                            GlobalClass.isgetOrderDetails = false;
                                            // SaveOrderAsync is not awaited. The label is updated
                                            // only when the returned task has already finished
                                            // without an exception; otherwise the label keeps the
                                            // value the plus or minus handler set.
                                            var data = OrdersProcess.SaveOrderAsync(product, int.Parse(qty));
                                            if (data.IsCompleted)
                                            {
                                                if (data.Exception == null)
                                                {
                                                    lblQuantity.Text = qty;
                                                }
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // A non-zero quantity is saved only when the open order
                                        // also holds some product other than this one. If this
                                        // product is the only item, nothing is sent.
                                        var ItemToupdate = orderdetails_.OrderItems.Where(p => p.ProductId != product.Id).Select(s => s).FirstOrDefault();
                                        if (ItemToupdate != null)
                                        {
                                            GlobalClass.isgetOrderDetails = false;
                                            var data = OrdersProcess.SaveOrderAsync(product, int.Parse(qty));
                                            if (data.IsCompleted)
                                            {
                                                if (data.Exception == null)
                                                {
                                                    lblQuantity.Text = qty;
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                        }
                        stkFooter.IsEnabled = true;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                }

        }

        private async void Minus_Tapped(object sender, EventArgs e)
        {
            if (!CheckPageIsActive()) return;

            Device.BeginInvokeOnMainThread(async () =>
            {
                var qty = Convert.ToInt32(lblQuantity.Text);
                // The quantity never goes below zero. At zero a minus tap does nothing and no save
                // is made.
                if (qty > 0)
                {
                    qty = qty - 1;
                    lblQuantity.Text = qty.ToString();
                    // Reaching zero sends the delete path in SetQty.
                    await SetQty(lblQuantity.Text);

                }
            });
        }

        private async void AddCart_Tapped(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// This toggles the description area between hidden and shown and swaps the link text to
        /// match.
        /// </summary>
        private void MoreLess_Tapped(object sender, EventArgs e)
        {
            if (!CheckPageIsActive()) return;
            Device.BeginInvokeOnMainThread(async () =>
             {


                 // The text is chosen from the current visibility before the flip below, so it
                 // names the action the next tap will perform.
                 if (stackdetails.IsVisible)
                 {
                     moreLess.FormattedText = new FormattedString
                     {
                         Spans =
                     {
                        new Span
                        {
                            Text = "Show More",
                            ForegroundColor = Color.Blue,
                            FontAttributes = FontAttributes.Bold,
                            FontSize = 15
                        }
                    }
                     };
                 }
                 else
                 {
                     moreLess.FormattedText = new FormattedString
                     {
                         Spans =
                    {
                        new Span
                        {
                            Text = "Show Less",
                            ForegroundColor = Color.Blue,
                            FontAttributes = FontAttributes.Bold,
                            FontSize = 15
                        }
                    }
                     };
                 }


                 // The toggle comes last so the check above sees the state before the change.
                 stackdetails.IsVisible = !stackdetails.IsVisible;
             });
        }
        private void OpenWishList_Tapped(object sender, EventArgs e)
        {
        }
    }
}
