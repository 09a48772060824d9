/*
 * Builds a popup that turns a product's attributes into input controls, lets the shopper pick
 * values, then calls WebApiServices.addToCart with quantity "1". The constructor builds the whole
 * UI and records each control, paired with its attribute id, in attributesList, which addToCart
 * reads when the add button is pressed. Only RadioList and ColorSquares attributes get a control;
 * any other type adds no row and no entry. The caller's completionTask is resolved true when the
 * server accepts the item and false on cancel, and the popup then closes itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Draderex.Helper;
using Draderex.Resources;
using Grand.Plugin.Misc.Mobile.Models;
using Nop.Core.Domain.Catalog;
using Nop.Web.Models.Catalog;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Draderex
{
    /// <summary>
    /// Lets the shopper choose the attributes a product needs (sizes as radio boxes, colours as a
    /// list) and adds it to the cart of type cartId (1 cart, 2 wishlist). The caller awaits the
    /// TaskCompletionSource: true once the product is added, false on cancel.
    /// </summary>
    class ProductAttributesPopupPage : PopupPage
    {
        int cartId;
        ProductDetailsMobileModel product;
        TaskCompletionSource<bool> completionTask;
        /// <summary>
        /// The chosen attributes, in the shape addToCart reads: radio boxes with their value ids,
        /// or a colour list with an empty value id.
        /// </summary>
        List<Tuple<List<Tuple<View, string>>, AttributeControlType, string>> attributesList = new List<Tuple<List<Tuple<View, string>>, AttributeControlType, string>>();
        /// <summary>
        /// Spinner shown only while the add request is in flight; it keeps running and only its
        /// visibility is toggled.
        /// </summary>
        ActivityIndicator activity;

        public ProductAttributesPopupPage(int cartId, ProductDetailsMobileModel product, TaskCompletionSource<bool> completionTask)
        {
            this.cartId = cartId;
            this.product = product;
            this.completionTask = completionTask;
            Padding = new Thickness(30);

            var body = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(15)
            };
            body.Children.Add(new Label { Text = product.Name, FontSize = 18, TextColor = Color.Black, FontAttributes = FontAttributes.Bold });

            foreach (ProductAttributeModel attribute in product.ProductAttributes)
            {
                // Each value is copied into a wrapper, so the checkboxes and list cells bind to
                // the copies and the product's own value models are left unchanged.
                var values = new ObservableCollection<ProductAttributeValueModelWrapper>();
                foreach (var value in attribute.Values)
                {
                    values.Add(new ProductAttributeValueModelWrapper
                    {
                        Name = value.Name,
                        Id = value.Id,
                        PriceAdjustment = value.PriceAdjustment,
                        IsPreSelected = value.IsPreSelected,
                        ColorSquaresRgb = value.ColorSquaresRgb,
                        PictureId = value.PictureId
                    });
                }

                // Only radio lists and colour squares can be chosen here, as on the product page.
                switch (attribute.AttributeControlType)
                {
                    case AttributeControlType.RadioList:
                        body.Children.Add(new Label { Text = attribute.Name + ":", TextColor = Color.Black });
                        // Each checkbox is paired with its value id as a string; this list is what
                        // goes into attributesList for the attribute.
                        var radioButtons = new List<Tuple<View, string>>();
                        var radioRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                        foreach (var value in values)
                        {
                            // The handlers are attached only after every box exists, so
                            // pre-selection is applied without the mutual unchecking; if several
                            // values are pre-selected, several boxes start checked.
                            var radioButton = new CheckboxWrapper { VerticalOptions = LayoutOptions.Center, Checked = value.IsPreSelected };
                            radioButtons.Add(new Tuple<View, string>(radioButton, value.Id.ToString()));
                            radioRow.Children.Add(radioButton);
                            radioRow.Children.Add(new Label { Text = value.ToString(), TextColor = Color.Black, VerticalOptions = LayoutOptions.Center });
                        }
                        // Checking one box unchecks the others, so one value stays chosen.
                        foreach (var radio in radioButtons)
                        {
                            ((CheckboxWrapper)radio.Item1).CheckedChanged += (s, e) =>
                            {
                                // Unchecking a box also raises CheckedChanged. Returning here
                                // stops a cascade: checking B sets A to false, and A's handler
                                // then fires and returns at once. The handler never re-checks a
                                // box, so unchecking the only checked box leaves none chosen.
                                if (!((CheckboxWrapper)s).Checked)
                                    return;
                                // Boxes are compared by reference against the sender, so only the
                                // box just checked stays on.
                                foreach (var other in radioButtons.Where(r => r.Item1 != (View)s))
                                    ((CheckboxWrapper)other.Item1).Checked = false;
                            };
                        }
                        body.Children.Add(radioRow);
                        attributesList.Add(new Tuple<List<Tuple<View, string>>, AttributeControlType, string>(radioButtons, AttributeControlType.RadioList, attribute.Id.ToString()));
                        break;

                    case AttributeControlType.ColorSquares:
                        body.Children.Add(new Label { Text = attribute.Name + ":", TextColor = Color.Black });
                        // The selected row is the chosen colour: the first pre-selected value, or
                        // null if there is none. The height gives 40 per row, for example 3
                        // colours give 120, so the list can show every row.
                        var colorListView = new ListView
                        {
                            ItemsSource = values,
                            ItemTemplate = new DataTemplate(typeof(ColorListCell)),
                            SelectedItem = values.Where(x => x.IsPreSelected).FirstOrDefault(),
                            HeightRequest = 40 * values.Count,
                            Footer = ""
                        };
                        body.Children.Add(colorListView);
                        // The ListView itself is stored rather than a value id, so the selection
                        // made by the time Add is pressed is what gets read.
                        attributesList.Add(new Tuple<List<Tuple<View, string>>, AttributeControlType, string>(new List<Tuple<View, string>>() { new Tuple<View, string>(colorListView, "") }, AttributeControlType.ColorSquares, attribute.Id.ToString()));
                        break;
                }
            }

            var cancelButton = new BorderButton
            {
                Text = AppResources.Cancel,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#f58220"),
                CornerRadius = 5
            };
            cancelButton.Clicked += CancelButton_Clicked;
            var addButton = new BorderButton
            {
                Text = AppResources.ADDTOCART,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#f58220"),
                CornerRadius = 5
            };
            addButton.Clicked += AddButton_Clicked;
            activity = new ActivityIndicator { Color = Color.FromHex("#F58220"), IsVisible = false, IsRunning = true };

            body.Children.Add(activity);
            body.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Margin = 10,
                Children = { cancelButton, addButton }
            });
            // Wrapping the body in a ScrollView keeps the buttons reachable when there are many
            // attributes.
            Content = new ScrollView { Content = body };
        }

        /// <summary>
        /// Adds one piece with the chosen attributes off the UI thread; the server's warnings are
        /// shown and keep the popup open.
        /// </summary>
        void AddButton_Clicked(object sender, EventArgs e)
        {
            activity.IsVisible = true;
            // addToCart is called synchronously, so it runs on a pool thread to keep the UI
            // responsive; the button stays enabled while the request runs.
            Task.Run(() =>
            {
                var result = WebApiServices.addToCart(cartId, product, "1", attributesList);
                // The indicator, toast and navigation are UI work, so the result is handled back
                // on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    activity.IsVisible = false;
                    // Item2 of -1 marks a rejected add. Item3 holds the messages joined by commas,
                    // and they are shown one per line, for example "A,B" becomes two lines.
                    if (result.Item2 == -1)
                    {
                        Toast.ShowError(result.Item3.Replace(',', '\n'));
                    }
                    else
                    {
                        // The result is set before the popup closes, so the awaiting caller sees
                        // true. TrySetResult ignores any later attempt once a result is set.
                        completionTask.TrySetResult(true);
                        Navigation.PopPopupAsync(true);
                    }
                });
            });
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Resolves the caller with false, meaning nothing was added.
            completionTask.TrySetResult(false);
            Navigation.PopPopupAsync(true);
        }
    }
}
