/*
 * Holds part of the home page: a cart-button handler, a connectivity-change handler, and two
 * builders that create the data templates for category items and slider images. The templates are
 * built in code and bind to property names on each item, so those names must stay in step with the
 * item models.
 */
using Acr.UserDialogs;
using Draderex.ViewModels;
using Draderex.Views.Controls;
using FFImageLoading.Forms;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Multilingual;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Web;
using Draderex.Models;
using Draderex.Helper;
using Draderex.Services;
using Xamarin.RangeSlider.Forms;
using Xamarin.Forms.PancakeView;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Maps;
using ImageCircle.Forms.Plugin.Abstractions;

namespace Draderex.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Passes the same sender and arguments on to cartButton_Clicked, so both entry points act
        /// the same way.
        /// </summary>
        async void OnCartBtnClicked(object sender, EventArgs args)
        {
            cartButton_Clicked(sender, args);
        }

        async void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs args)
        {
            // Connectivity is checked again after each alert is dismissed, so the alert keeps
            // returning until a connection exists. If the event fires while already connected,
            // nothing is shown.
            while (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(Draderex.Resources.AppResources.error, Draderex.Resources.AppResources.checkyourconnection, Draderex.Resources.AppResources.tryagain);
            }
        }

        /// <summary>
        /// Each category cell is a stack holding a hidden Id label, a 75×75 circular image and a
        /// centered name label. It binds Id, MobileFullSizeImageUrl and Name from the item.
        /// </summary>
        DataTemplate CreateCategoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(10, 0, 10, 0)
                };

                var tapGesture = new TapGestureRecognizer();
                // Every cell built from this template attaches the same handler, and the sender is
                // that cell's layout.
                tapGesture.Tapped += TapGestureRecognizer_Tapped_1;
                layout.GestureRecognizers.Add(tapGesture);

                var idLabel = new Label
                {
                    IsVisible = false
                };
                idLabel.SetBinding(Label.TextProperty, "Id");
                layout.Children.Add(idLabel);

                var image = new CircleImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill,
                    WidthRequest = 75,
                    HeightRequest = 75
                };
                image.SetBinding(Xamarin.Forms.Image.SourceProperty, "MobileFullSizeImageUrl");
                layout.Children.Add(image);

                var nameLabel = new Label
                {
                    FontSize = 15,
                    FontFamily = "MyAwesomeCustomFont",
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Black
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                layout.Children.Add(nameLabel);

                return layout;
            });
        }

        /// <summary>
        /// Each slider image is cached by FFImageLoading for 30 days, bound to FullSizeImageUrl,
        /// and stretched to fill its space.
        /// </summary>
        DataTemplate CreateSliderImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    CacheDuration = TimeSpan.FromDays(30),
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                image.SetBinding(CachedImage.SourceProperty, "FullSizeImageUrl");
                return image;
            });
        }
    }
}
