/*
 * Builds, in code, the per-item view trees for a product details page: a color swatch, an image
 * thumbnail and a circular size chip. Each factory creates a fresh tree on every call and returns
 * it as object. In each tree, item properties are bound to visible elements, and invisible labels
 * hold the item's Id or PictureId. A tap recognizer on a stack inside the tree routes taps to one
 * of the page's handlers.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;

namespace Draderex.Views
{
    public partial class ProductDetailsPage : ContentPage
    {
        /// <summary>
        /// Makes a color swatch: a black-bordered frame holding a stack with two hidden id labels
        /// and a 30x30 colored box.
        /// </summary>
        private object CreateColorItem()
        {
            // A new recognizer is made on each call, so every generated item has its own
            // subscription to the color handler.
            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped_selectColor;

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
            // The swatch's only visible content is this box, so the item's color comes wholly from
            // its ColorSquaresRgb value.
            colorBox.SetBinding(VisualElement.BackgroundColorProperty, "ColorSquaresRgb");

            var stack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children = { idLabel, pictureLabel, colorBox }
            };
            // The recognizer sits on the stack, so a tap raises the event with that stack, hidden
            // labels included, as the sender.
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

        /// <summary>
        /// Makes an image thumbnail whose stack pairs a hidden PictureId label with a cached image.
        /// </summary>
        private object CreateImageItem()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped_1;

            // This hidden label must stay the first child of the stack, because
            // TapGestureRecognizer_Tapped_1 reads Children[0] as the picture id.
            var pictureLabel = new Label { IsVisible = false };
            pictureLabel.SetBinding(Label.TextProperty, "PictureId");

            // RetryCount 0 means a failed download is not tried again. A loaded image is kept in
            // FFImageLoading's cache for 30 days.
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
            // Aspect.Fill stretches the image to exactly 30x40, so it may be distorted rather than
            // cropped.
            image.SetBinding(CachedImage.SourceProperty, "FullSizeImageUrl");

            var stack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Children = { pictureLabel, image }
            };
            stack.GestureRecognizers.Add(tap);

            return stack;
        }

        /// <summary>
        /// Makes a size chip: the item's Name centered in a round frame, with a hidden Id label,
        /// wrapped in a one-cell grid.
        /// </summary>
        private object CreateSizeItem()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped_selectSize;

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

            // CornerRadius 20 is half of the 40x40 size, which turns the frame into a circle.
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
            // Row 0 is the grid's only row, added below.
            Grid.SetRow(stack, 0);

            var grid = new Grid
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            // The fixed 45-unit row leaves 5 units beyond the 40-unit chip, and the Auto column is
            // as wide as the chip.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.Children.Add(stack);

            return grid;
        }
    }
}
