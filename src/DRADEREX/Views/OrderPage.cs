/*
 * Shows the details of one order and lets the user place the same order again. The constructor
 * shows a spinner, then a background task fetches the order through WebApiServices.getOrderDetails
 * and builds every section as frames in a scroll view. Only the final swap of the page content
 * runs on the main thread. createOrderCell builds one grid per ordered item, and each grid gets a
 * tap handler that reads hidden labels from it. The reorder button asks for confirmation, calls
 * WebApiServices.ReOrder with the stored order id and then either opens the cart or shows an error
 * toast.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Draderex.Helper;
using Draderex.Resources;
using Draderex.Views.Controls;
using Nop.Web.Models.Order;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using System.Linq;

namespace Draderex.Views
{
    public class OrderPage : ContentPage
    {
        /// <summary>
        /// Static and reassigned by every constructor call, so it always refers to the most
        /// recently created OrderPage, even if an older one is still on screen.
        /// </summary>
        public static Page page;
        /// <summary>
        /// Holds the orderId passed to the constructor so that OnButtonClicked can send it to
        /// WebApiServices.ReOrder later, after the constructor has returned.
        /// </summary>
        public string ReorderId { get; set; }
        public OrderPage(string orderId, string orderNumber)
        {            
            // Set before anything else, so OrderPage.page already points at this instance while
            // the background build below is still running.
            page = this;
            ReorderId = orderId;
            // Hides both the back button and the navigation bar, so leaving the page depends on
            // the page's own controls or on navigation code elsewhere.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            
            this.BackgroundColor = Color.White;

            StackLayout dHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 15,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // When clicked, this button calls CancelButton_Clicked, which pops the top entry of
            // the popup stack rather than a regular navigation page.
            ImageButton closeBtn = new ImageButton { Source = "Close.png",  BackgroundColor = Color.Transparent, HeightRequest = 30 , HorizontalOptions = LayoutOptions.StartAndExpand };
            dHeader.Children.Add(closeBtn);
            closeBtn.Clicked += CancelButton_Clicked;

            var loader = new ActivityIndicator()
            {
                Color = Color.Black,
                WidthRequest = 40,
                HeightRequest = 40,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            // The spinner is the whole page content until the background task below replaces it.
            // If that task throws, nothing catches the exception here and the spinner stays.
            this.Content = loader;
            // The network call and the whole view tree are built off the UI thread so the page can
            // appear at once. The views are not attached to the visible page until the main-thread
            // call at the end of this task.
            Task.Run(() =>
            {
                // Blocking call inside the task. If it returns null, the first property read below
                // throws a NullReferenceException and the content is never swapped.
                var orderDetails = WebApiServices.getOrderDetails(orderId);

                ScrollView scrollcategories = new ScrollView();
                StackLayout Allwrapper = new StackLayout();
                StackLayout stackscroll = new StackLayout
                {
                    Padding = 5
                };
                // The layout nests as Allwrapper (header, scroll view, footer), then scroll view,
                // then stackscroll. Every section frame built below is added to stackscroll, so
                // only the middle part scrolls.
                scrollcategories.Content = stackscroll;
                Allwrapper.Children.Add(new InnerHeader());
                Allwrapper.Children.Add(scrollcategories);
                // Passes the literal "myprofile" and this page to Footer. What Footer does with
                // them is not shown here.
                Allwrapper.Children.Add(new Footer("myprofile", this));

                Frame frameOrderDetails = new Frame { Padding = 0, BackgroundColor = Color.White };

                Label lblOrderNumber = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    FontSize = 20,
                    Text = AppResources.ordernumber + ": " + orderDetails.CustomOrderNumber
                };
                Label lblOrderStatus = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.orderStatus + ": " + orderDetails.OrderStatus
                };
                Label lblOrderDate = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.orderdate + ": " + orderDetails.CreatedOn.DateTime.ToString()
                };
                Label lblOrderTotal = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    FontAttributes = FontAttributes.Bold
                };
                // Rewrites orderDetails.OrderTotal in place. When LanguageId is 2, every "LE"
                // substring is replaced by the string shown. Later reads of OrderTotal, including
                // the summary table below, see the rewritten text.
                if (WebApiServices.LanguageId == 2)
                    orderDetails.OrderTotal = orderDetails.OrderTotal.Replace("LE","ج.م");
                lblOrderTotal.Text = AppResources.ordertotal + ": " + orderDetails.OrderTotal;

                StackLayout orderDetailsWrapper = new StackLayout();
                orderDetailsWrapper.Margin = 5;
                orderDetailsWrapper.Children.Add(lblOrderNumber);
                orderDetailsWrapper.Children.Add(lblOrderStatus);
                orderDetailsWrapper.Children.Add(lblOrderDate);
                orderDetailsWrapper.Children.Add(lblOrderTotal);

                frameOrderDetails.Content = orderDetailsWrapper;

                Frame frameBillingDetails = new Frame { Padding = 0, BackgroundColor = Color.White };
                StackLayout billingDetailsWrapper = new StackLayout();
                billingDetailsWrapper.Margin = 5;

                Label lblBilling = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    Text = AppResources.billingaddress
                };
                // The heading and the name line are always added. The optional lines that follow
                // are created every time but attached only when their source field is non-empty.
                billingDetailsWrapper.Children.Add(lblBilling);

                Label lblBillingName = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = orderDetails.BillingAddress.FirstName + " " + orderDetails.BillingAddress.LastName
                };
                billingDetailsWrapper.Children.Add(lblBillingName);

                Label lblBillingEmail = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.Email + ": " + orderDetails.BillingAddress.Email
                };
                // A null or empty email skips the whole label, so no line showing just the "Email:
                // " prefix appears.
                if (!String.IsNullOrEmpty(orderDetails.BillingAddress.Email))
                    billingDetailsWrapper.Children.Add(lblBillingEmail);

                Label lblBillingPhone = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.Mobile + ": " + orderDetails.BillingAddress.PhoneNumber
                };
                if (!String.IsNullOrEmpty(orderDetails.BillingAddress.PhoneNumber))
                    billingDetailsWrapper.Children.Add(lblBillingPhone);

                Label lblBillingAddress1 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = orderDetails.BillingAddress.Address1
                };
                if (!String.IsNullOrEmpty(orderDetails.BillingAddress.Address1))
                    billingDetailsWrapper.Children.Add(lblBillingAddress1);

                Label lblBillingAddress2 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = orderDetails.BillingAddress.City + ", " + orderDetails.BillingAddress.StateProvinceName + " " + orderDetails.BillingAddress.ZipPostalCode
                };
                // The combined city, state and zip line is shown if any one of the three is
                // non-empty, and then the separators stay in the text. For example, City "A", an
                // empty state and zip "123" give "A,  123".
                if (!String.IsNullOrEmpty(orderDetails.BillingAddress.City) || !String.IsNullOrEmpty(orderDetails.BillingAddress.StateProvinceName) || !String.IsNullOrEmpty(orderDetails.BillingAddress.ZipPostalCode))
                    billingDetailsWrapper.Children.Add(lblBillingAddress2);

                Label lblBillingCountry = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = orderDetails.BillingAddress.CountryName
                };
                if (!String.IsNullOrEmpty(orderDetails.BillingAddress.CountryName))
                    billingDetailsWrapper.Children.Add(lblBillingCountry);
                frameBillingDetails.Content = billingDetailsWrapper;

                // The shipping block repeats the billing rules field for field, reading
                // ShippingAddress instead: the heading and name always appear, and the other lines
                // only when non-empty.
                Frame frameShippingDetails = new Frame { Padding = 0, BackgroundColor = Color.White };
                StackLayout shippingDetailsWrapper = new StackLayout();
                shippingDetailsWrapper.Margin = 5;
                Label lblShipping = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    Text = AppResources.shippingaddress
                };

                shippingDetailsWrapper.Children.Add(lblShipping);
                Label lblShippingName = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = orderDetails.ShippingAddress.FirstName + " " + orderDetails.ShippingAddress.LastName
                };
                shippingDetailsWrapper.Children.Add(lblShippingName);
                Label lblShippingEmail = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.Email + ": " + orderDetails.ShippingAddress.Email
                };
                if (!String.IsNullOrEmpty(orderDetails.ShippingAddress.Email))
                    shippingDetailsWrapper.Children.Add(lblShippingEmail);

                Label lblShippingPhone = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.Mobile + ": " + orderDetails.ShippingAddress.PhoneNumber
                };
                if (!String.IsNullOrEmpty(orderDetails.ShippingAddress.PhoneNumber))
                    shippingDetailsWrapper.Children.Add(lblShippingPhone);

                Label lblShippingAddress1 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = orderDetails.ShippingAddress.Address1
                };
                if (!String.IsNullOrEmpty(orderDetails.ShippingAddress.Address1))
                    shippingDetailsWrapper.Children.Add(lblShippingAddress1);

                Label lblShippingAddress2 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = orderDetails.ShippingAddress.City + ", " + orderDetails.ShippingAddress.StateProvinceName + " " + orderDetails.ShippingAddress.ZipPostalCode
                };
                // Same any-of-three rule as for billing. With all three empty, the line is omitted
                // entirely rather than showing ",  ".
                if (!String.IsNullOrEmpty(orderDetails.ShippingAddress.City) || !String.IsNullOrEmpty(orderDetails.ShippingAddress.StateProvinceName) || !String.IsNullOrEmpty(orderDetails.ShippingAddress.ZipPostalCode))
                    shippingDetailsWrapper.Children.Add(lblShippingAddress2);

                Label lblShippingCountry = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = orderDetails.ShippingAddress.CountryName
                };
                if (!String.IsNullOrEmpty(orderDetails.ShippingAddress.CountryName))
                    shippingDetailsWrapper.Children.Add(lblShippingCountry);

                frameShippingDetails.Content = shippingDetailsWrapper;

                Frame framePaymentDetails = new Frame { Padding = 0, BackgroundColor = Color.White };
                StackLayout paymentDetailsWrapper = new StackLayout();
                paymentDetailsWrapper.Margin = 5;
                Label lblPayment = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    Text = AppResources.PaymentOrder
                };
                Label lblPaymentMethod = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.paymentmethod + ": " + orderDetails.PaymentMethod
                };
                Label lblPaymentStatus = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.paymentstatus + ": " + orderDetails.PaymentMethodStatus
                };
                // Payment method and status are added even when empty, unlike the address lines,
                // so their "label: " prefixes always show.
                paymentDetailsWrapper.Children.Add(lblPayment);
                paymentDetailsWrapper.Children.Add(lblPaymentMethod);
                paymentDetailsWrapper.Children.Add(lblPaymentStatus);
                framePaymentDetails.Content = paymentDetailsWrapper;

                Frame frameShippingMethod = new Frame { Padding = 0, BackgroundColor = Color.White };
                StackLayout shippingMethodWrapper = new StackLayout();
                shippingMethodWrapper.Margin = 5;
                Label lblShippingMethod = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    Text = AppResources.shipping
                };
                Label lblShippingMethod1 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.shippingmethod + ": " + orderDetails.ShippingMethod
                };
                Label lblShippingStatus = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.shippingstatus + ": " + orderDetails.ShippingStatus
                };
                shippingMethodWrapper.Children.Add(lblShippingMethod);
                shippingMethodWrapper.Children.Add(lblShippingMethod1);
                shippingMethodWrapper.Children.Add(lblShippingStatus);
                frameShippingMethod.Content = shippingMethodWrapper;

                // Products frame and wrapper use FillAndExpand vertically, so this section takes
                // the spare height in the stack.
                Frame frameOrderedProducts = new Frame { Padding = 0, BackgroundColor = Color.White };
                StackLayout orderProductsWrapper = new StackLayout();
                orderProductsWrapper.Margin = 5;
                orderProductsWrapper.VerticalOptions = LayoutOptions.FillAndExpand;

                Label lblProducts = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    Text = AppResources.products
                };

                orderProductsWrapper.Children.Add(lblProducts);
                // Counter used only to place a separator between items and not after the last. It
                // starts at 1 and is post-incremented in the comparison, so the nth item compares
                // n with Count.
                var orderIteCount = 1;
                foreach (var orderItem in orderDetails.Items)
                {
                    orderProductsWrapper.Children.Add(createOrderCell(orderItem));
                    // With 3 items the checks are 1<3, 2<3 and 3<3. That gives separators after
                    // items one and two only. With one item no separator is added, and with no
                    // items only the heading remains.
                    if (orderIteCount++ < orderDetails.Items.Count)
                        orderProductsWrapper.Children.Add(new BoxView { HeightRequest = 1, Color = Color.LightGray });
                }
                frameOrderedProducts.VerticalOptions = LayoutOptions.FillAndExpand;
                frameOrderedProducts.Content = orderProductsWrapper;
                Frame frameOrderSummary = new Frame { Padding = 0, BackgroundColor = Color.White };
                StackLayout orderSummaryWrapper = new StackLayout();
                orderSummaryWrapper.Margin = 5;
                // Fixed height for the summary block, which holds the heading plus the four-row
                // table built below.
                orderSummaryWrapper.HeightRequest = 210;
                TableView tblOrderSummary = new TableView
                {
                    Intent = TableIntent.Data,
                };
                StackLayout slSubTotal = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                slSubTotal.Children.Add(new Label
                {
                    Text = AppResources.subtotal,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = 15
                });

                // Each summary amount gets the same in-place "LE" replacement when LanguageId is
                // 2, just before it is placed in its label.
                if (WebApiServices.LanguageId == 2)
                    orderDetails.OrderSubtotal = orderDetails.OrderSubtotal.Replace("LE", "ج.م");
                slSubTotal.Children.Add(new Label
                {
                    Text = orderDetails.OrderSubtotal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.Black,
                    FontSize = 15
                });
                StackLayout slShipping = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                slShipping.Children.Add(new Label
                {
                    Text = AppResources.shipping,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = 15
                });

                if (WebApiServices.LanguageId == 2)
                    orderDetails.OrderShipping = orderDetails.OrderShipping.Replace("LE", "ج.م");
                slShipping.Children.Add(new Label
                {
                    Text = orderDetails.OrderShipping,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.Black,
                    FontSize = 15
                });
                StackLayout slTax = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                slTax.Children.Add(new Label
                {
                    Text = AppResources.tax,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = 15
                });

                if (WebApiServices.LanguageId == 2)
                    orderDetails.Tax = orderDetails.Tax.Replace("LE", "ج.م");
                slTax.Children.Add(new Label
                {
                    Text = orderDetails.Tax,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.Black,
                    FontSize = 15
                });
                StackLayout slOrderTotal = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                slOrderTotal.Children.Add(new Label
                {
                    Text = AppResources.ordertotal,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = 15
                });

                // OrderTotal was already rewritten when the header total label was built. This
                // replace runs on that rewritten text, so both totals show the same string.
                if (WebApiServices.LanguageId == 2)
                    orderDetails.OrderTotal = orderDetails.OrderTotal.Replace("LE", "ج.م");
                slOrderTotal.Children.Add(new Label
                {
                    Text = orderDetails.OrderTotal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.Black,
                    FontSize = 18,
                    FontAttributes = FontAttributes.Bold
                });
                // One table section with four rows in fixed order: subtotal, shipping, tax and
                // total. Each row is a horizontal stack whose value label uses EndAndExpand, which
                // pushes the amount to the far edge.
                tblOrderSummary.Root = new TableRoot
                {
                    new TableSection ()
                    {
                        new ViewCell {View = slSubTotal },
                        new ViewCell { View = slShipping },
                        new ViewCell { View = slTax },
                        new ViewCell { View = slOrderTotal}
                    }
                };

                Label lblOrderSummary = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    Text = AppResources.ordersummary
                };
                orderSummaryWrapper.Children.Add(lblOrderSummary);
                orderSummaryWrapper.Children.Add(tblOrderSummary);

                frameOrderSummary.Content = orderSummaryWrapper;

                Button btnReorder = new Button
                {
                    Text = AppResources.reorder,
                    BackgroundColor = Color.FromHex("#f58220"),
                    TextColor = Color.White,
                    Margin = new Thickness(30, 0, 30, 0),
                };
                // The reorder flow runs in OnButtonClicked and uses ReorderId, not any value
                // captured from orderDetails.
                btnReorder.Clicked += OnButtonClicked;

                // The display order differs from the build order: order details, products,
                // billing, shipping address, payment, shipping method, summary, then the reorder
                // button.
                stackscroll.Children.Add(frameOrderDetails);
                stackscroll.Children.Add(frameOrderedProducts);
                stackscroll.Children.Add(frameBillingDetails);
                stackscroll.Children.Add(frameShippingDetails);
                stackscroll.Children.Add(framePaymentDetails);
                stackscroll.Children.Add(frameShippingMethod);
                stackscroll.Children.Add(frameOrderSummary);
                stackscroll.Children.Add(btnReorder); ;

                // Views must be attached to the visible page on the main thread. Only this
                // assignment is marshalled, and it replaces the spinner with the full layout.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.Content = Allwrapper;
                });
            });
        }
        /// <summary>
        /// Event handlers must return void, so this is async void. An exception after an await here
        /// is not returned to any caller.
        /// </summary>
        private async void OnButtonClicked(object sender, EventArgs e)
        {
            // DisplayAlert returns true for the accept button, labelled Yes. Declining ends the
            // handler without any network call.
            if (await DisplayAlert("", AppResources.areyousurereorder, AppResources.Yes, AppResources.No))
            {
                // ReOrder is called synchronously, so it is wrapped in Task.Run to keep the UI
                // thread free. This task is not awaited, so the handler returns before the result
                // is known.
                Task.Run(() =>
                {
                    // A null or empty return from ReOrder counts as success. Any non-empty string
                    // takes the error branch.
                    if (String.IsNullOrEmpty(WebApiServices.ReOrder(this.ReorderId)))
                    {
                        // The cart icon refresh runs in its own unawaited task, so the cart page
                        // may open before the icon is updated.
                        Task.Run(() => { WebApiServices.setIconWithCurrentCart(); });
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            Toast.ShowInfo(AppResources.Yourpreviousorderwillbeadded);
                            // Pushes the cart onto the detail navigation of App.masterDetailPage
                            // rather than onto this page's own navigation stack.
                            await App.masterDetailPage.Detail.Navigation.PushAsync(new CartPage());
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Shows a generic error toast and leaves the page in place. The string
                            // returned by ReOrder is not shown.
                            Toast.ShowError(AppResources.happen);
                        });
                    }
                });
            }
        }
        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Pops the top popup with animation and does not await it, so the handler returns at
            // once.
            Navigation.PopPopupAsync(true);
        }

        /// <summary>
        /// Builds one product row as a two-column grid, 100 units for the image and the rest for
        /// the text. Each text line sits in its own row of the second column: name in row 0,
        /// optional attributes in row 1, unit price in row 2, quantity in row 3 and subtotal in row
        /// 4.
        /// </summary>
        Grid createOrderCell(OrderItemModel orderItem)
        {
            // These two hidden labels must stay the first two children of the grid, because
            // Tgr_Tapped reads them by position. They have no row or column set, so they sit at
            // row 0, column 0.
            Label productIdLabel = new Label { Text = orderItem.ProductId.ToString(), IsVisible = false };
            Label productNameLabel = new Label { Text = orderItem.ProductName, IsVisible = false };
            var grid = new Grid
            {
                Children =
                {
                    productIdLabel,
                    productNameLabel
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(100)},
                    new ColumnDefinition()
                }
            };


            Label lblProductName = new Label();
            Label lblProductUnitPrice = new Label();
            Label lblProductSubTotal = new Label();
            Label lblProductAttributeInfo = new Label();
            Label lblProductQuantity = new Label();
            lblProductName.Text = orderItem.ProductName;

            // Mutates the item model in place when LanguageId is 2, replacing "LE" in both the
            // unit price and the subtotal before they are formatted into labels.
            if (WebApiServices.LanguageId == 2)
            {
                orderItem.UnitPrice = orderItem.UnitPrice.Replace("LE", "ج.م");
                orderItem.SubTotal = orderItem.SubTotal.Replace("LE", "ج.م");
            }
            lblProductUnitPrice.Text = AppResources.unitprice + ": " + orderItem.UnitPrice;
            lblProductSubTotal.Text = AppResources.totalprice + ": " + orderItem.SubTotal;
            lblProductQuantity.Text = AppResources.quantity + ": " + orderItem.Quantity;

            // The image source comes straight from ProductSeName, converted from a string to an
            // image source. Cached entries are kept for 30 days, and RetryCount 0 means a failed
            // load is not retried.
            CachedImage productImage = new CachedImage
            {
                CacheDuration = TimeSpan.FromDays(30),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                RetryCount = 0,
                Source = orderItem.ProductSeName
            };


            lblProductName.FontSize = 15;
            lblProductName.HorizontalOptions = LayoutOptions.Fill;
            lblProductName.VerticalOptions = LayoutOptions.Fill;
            lblProductName.TextColor = Color.Black;


            lblProductUnitPrice.FontSize = 12;
            lblProductUnitPrice.HorizontalOptions = LayoutOptions.Fill;
            lblProductUnitPrice.VerticalOptions = LayoutOptions.Fill;
            lblProductUnitPrice.TextColor = Color.Black;

            lblProductSubTotal.FontSize = 12;
            lblProductSubTotal.HorizontalOptions = LayoutOptions.Fill;
            lblProductSubTotal.VerticalOptions = LayoutOptions.Fill;
            lblProductSubTotal.TextColor = Color.Black;
            lblProductSubTotal.FontAttributes = FontAttributes.Bold;

            // Only items with attribute text get a fifth Auto row and an attribute label in row 1.
            // Without it, row 1 stays empty.
            if (!String.IsNullOrEmpty(orderItem.AttributeInfo))
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                lblProductAttributeInfo.FontSize = 10;
                lblProductAttributeInfo.HorizontalOptions = LayoutOptions.Fill;
                lblProductAttributeInfo.VerticalOptions = LayoutOptions.Fill;
                lblProductAttributeInfo.TextColor = Color.Black;
                // Each "<br />" in the attribute text becomes a newline so that the plain Label
                // shows one attribute per line. Other markup in the text is left as is.
                lblProductAttributeInfo.Text = orderItem.AttributeInfo.Replace("<br />", "\n");
                grid.Children.Add(lblProductAttributeInfo, 1, 2, 1, 2);
            }
            lblProductQuantity.FontSize = 12;
            lblProductQuantity.HorizontalOptions = LayoutOptions.Fill;
            lblProductQuantity.VerticalOptions = LayoutOptions.Fill;
            lblProductQuantity.TextColor = Color.Black;


            // Grid.Children.Add takes left, right, top and bottom as exclusive bounds. So the
            // image covers column 0, rows 0 to 4, and each text label covers one row of column 1.
            grid.Children.Add(productImage, 0, 1, 0, 5);
            grid.Children.Add(lblProductName, 1, 2, 0, 1);
            grid.Children.Add(lblProductUnitPrice, 1, 2, 2, 3);
            grid.Children.Add(lblProductQuantity, 1, 2, 3, 4);
            grid.Children.Add(lblProductSubTotal, 1, 2, 4, 5);
            // A new tap recognizer is made per grid, and the tapped grid arrives as the sender in
            // Tgr_Tapped.
            var tgr = new TapGestureRecognizer();
            tgr.Tapped += Tgr_Tapped;

            grid.GestureRecognizers.Add(tgr);
            return grid;
        }

        /// <summary>
        /// Reads the product id and name back from the first two children of the tapped grid, which
        /// are the hidden labels that createOrderCell adds first. The casts throw if those children
        /// are ever reordered.
        /// </summary>
        void Tgr_Tapped(object sender, EventArgs e)
        {
            var grid = ((Grid)sender);
            var productId = ((Label)(grid.Children.First())).Text;
            var productName = ((Label)(grid.Children.ElementAt(1))).Text;
        }
    }
}
