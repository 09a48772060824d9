/*
 * Shows the signed-in customer's orders in a page that has its own close button. The constructor
 * shows a spinner, then a background task builds the layout, fetches the orders and swaps the page
 * content on the main thread. Each order is drawn by OrderCell, which binds labels to the order's
 * fields and puts a localized caption before each bound value. With no orders, a localized message
 * takes the list's place.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Draderex.Helper;
using Rg.Plugins.Popup.Extensions;
using FFImageLoading.Forms;
using Draderex.Resources;
using Nop.Web.Models.Order;

namespace Draderex.Views
{
    public class OrdersPage : ContentPage
    {
        /// <summary>
        /// Set in every constructor call, so it points at the most recently built OrdersPage.
        /// </summary>
        public static Page thisPage;
        private CustomerOrderListModel ordersList;

        public OrdersPage()
        {
            // With the back button and navigation bar hidden, the page offers no built-in way
            // back: it closes through its own button.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            thisPage = this;
            this.Title = "myorders";
            BackgroundColor = Color.White;
            ActivityIndicator indicator = new ActivityIndicator
            {
                Color = Color.Black,
                WidthRequest = 40,
                HeightRequest = 40,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // The spinner is the whole page until the background task replaces Content.
            Content = indicator;

            // Layout building and the orders call both run off the UI thread. The views are only
            // attached to the page inside BeginInvokeOnMainThread.
            Task.Run(() => { 
            
                StackLayout wrapper = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                StackLayout topStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 15,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                ImageButton btnCancel = new ImageButton
                {
                    Source = "Close.png",
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                // Added to topStack in both branches below, so the close button is shown whether
                // or not orders exist.
                btnCancel.Clicked += CancelButton_Clicked;
                topStack.Children.Add(btnCancel);

                // This runs synchronously inside the task. If it throws or returns null, the task
                // ends before any content is set, and the spinner stays on screen.
                ordersList = WebApiServices.getOrders();
               
                // One or more orders gives a list, and zero gives the no-orders label. For
                // example, 3 orders produce 3 OrderCell rows under the close bar.
                if(ordersList.Orders.Count > 0)
                {
                    ListView List = new ListView
                    {
                        Footer = "",
                        ItemTemplate = new DataTemplate(typeof(OrderCell)),
                        ItemsSource = ordersList.Orders,
                        HasUnevenRows = true
                    };
                    List.ItemSelected += List_ItemSelected;
                    List.SeparatorVisibility = SeparatorVisibility.None;
                    List.BackgroundColor = Color.White;
                    wrapper.Children.Add(topStack);
                    wrapper.Children.Add(List);
                    // Content is a UI property, so the swap is marshalled back to the main thread.
                    Device.BeginInvokeOnMainThread(() => {
                        Content = wrapper;
                    });
                }
                else
                {

                    Label noOrderLabel = new Label
                    {
                        TextColor = Color.Black,
                        Text = AppResources.noorders,
                        FontSize = 18,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    wrapper.Children.Add(topStack);
                    wrapper.Children.Add(noOrderLabel);
                  
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Content = wrapper;
                    });
                }
            });


        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Pops the page that shows this one with animation. The call is not awaited, so the
            // handler returns before the page is gone.
            Navigation.PopAsync(true);
        }

        void List_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection removes the row highlight, so tapping the same row again
            // raises ItemSelected again.
            if (e == null) return; // has been set to null, do not 'process' tapped event
            ((ListView)sender).SelectedItem = null;
        }

    }

    class OrderCell : ViewCell
    {
        public OrderCell()
        {
            // These two invisible labels keep Id and CustomOrderNumber in the cell's view tree
            // without showing them.
            Label orderId = new Label { };
            orderId.SetBinding(Label.TextProperty, "Id");
            orderId.IsVisible = false;
            Label orderNumber = new Label { };
            orderNumber.SetBinding(Label.TextProperty, "CustomOrderNumber");
            orderNumber.IsVisible = false;
            StackLayout wrapper = new StackLayout
            {
                
                Padding = 5
            };


            Frame bg = new Frame
            {
               
                Margin = 5,
                Padding = 0,
                Content = wrapper,
                BackgroundColor = Color.White
            };

            Label OrderNumber = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = 20
            };
            OrderNumber.SetBinding(Label.TextProperty, "CustomOrderNumber");          
            // The caption is passed through the lambda, so one handler serves all four visible
            // labels.
            OrderNumber.BindingContextChanged += (sender, e) => Label_BindingContextChanged(sender, e, AppResources.ordernumber + ": ");

            Label OrderStatus = new Label
            {
                TextColor = Color.Black,
                FontSize = 15
            };
            OrderStatus.SetBinding(Label.TextProperty, "OrderStatus");
            OrderStatus.BindingContextChanged += (sender, e) => Label_BindingContextChanged(sender, e, AppResources.orderStatus + ": ");

            Label CreatedOnDT = new Label
            { 
                TextColor = Color.Black,
                FontSize = 15
            };
            // The binding path goes through CreatedOn to its DateTime member, and the label shows
            // that value's default text form.
            CreatedOnDT.SetBinding(Label.TextProperty, "CreatedOn.DateTime");
            CreatedOnDT.BindingContextChanged += (sender, e) => Label_BindingContextChanged(sender, e, AppResources.orderdate + ": ");


            Label OrderTotal = new Label
            {
                TextColor = Color.Black,
                FontSize = 15
            };
            OrderTotal.SetBinding(Label.TextProperty, "OrderTotal");
            OrderTotal.BindingContextChanged += (sender, e) => Label_BindingContextChanged(sender, e, AppResources.ordertotal + ": ");

            BorderButton DetailsButton = new BorderButton
            {
                Text = AppResources.details,
                WidthRequest = 150,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                Margin = Device.RuntimePlatform == Device.iOS ? 10 : 0
            };
            DetailsButton.Clicked += DetailsButton_Clicked;
            wrapper.Children.Add(orderId);
            wrapper.Children.Add(orderNumber);
            wrapper.Children.Add(OrderNumber);
            wrapper.Children.Add(OrderStatus);
            wrapper.Children.Add(CreatedOnDT);
            wrapper.Children.Add(OrderTotal);
            wrapper.Children.Add(DetailsButton);
            // The Frame wraps the stack, so each row is a white card with a 5-unit margin.
            View = bg;
        }

    
        /// <summary>
        /// Prepends the caption to whatever Text holds when the event fires. For example, with an
        /// ordertotal caption of "Total", a bound value of "$12.00" becomes "Total: $12.00".
        /// </summary>
        private void Label_BindingContextChanged(object sender, EventArgs e, string title)
        {
            var label = (Label)sender;
            label.Text = title + label.Text;
        }

        void DetailsButton_Clicked(object sender, EventArgs e)
        {          
            // The button was added straight to the cell's inner StackLayout, so its Parent is that
            // stack.
            var wrapper = (StackLayout)((Button)sender).Parent;
        }
    }
}
