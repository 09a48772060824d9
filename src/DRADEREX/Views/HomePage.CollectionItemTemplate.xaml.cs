/*
 * Builds, in code, the visual tree for one item of a HomePage collection: a Grid containing an
 * invisible Id label and a vertical stack with a cached image above a name label and a caption.
 * The binding paths resolve against whatever item becomes the grid's BindingContext, so one tree
 * is reused per item. Taps on the grid are forwarded to a handler on the owning page held in root,
 * which must be assigned before LoadDataTemplate runs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Draderex.Helper;

namespace Draderex.Views
{
    public partial class HomePage : ContentPage
    {
        private sealed partial class CollectionItemTemplate
        {
            internal object LoadDataTemplate()
            {
                Grid grid = new Grid();
                CachedImage cachedImage = new CachedImage();
                // The name scope lets the image be looked up as "img" from the grid, separately
                // from the page's own names.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                ((INameScope)nameScope).RegisterName("img", cachedImage);
                // A freshly created image has no StyleId, so it normally receives "img", matching
                // its registered name.
                if (cachedImage.StyleId == null)
                {
                    cachedImage.StyleId = "img";
                }

                // Both the grid and the image bind their width to the item's ImageWidth, so each
                // cell is exactly as wide as its image.
                grid.SetBinding(VisualElement.WidthRequestProperty, "ImageWidth");
                grid.Margin = new Thickness(0.0);
                grid.Padding = new Thickness(0.0);

                RowDefinition rowDefinition = new RowDefinition();
                // Row 0 is fixed at 250 units and row 1 takes the remaining height, but
                // contentStack sets no Grid.Row and so sits in row 0.
                rowDefinition.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("250"));
                grid.RowDefinitions.Add(rowDefinition);
                RowDefinition rowDefinition2 = new RowDefinition();
                rowDefinition2.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
                grid.RowDefinitions.Add(rowDefinition2);
                ColumnDefinition columnDefinition = new ColumnDefinition();
                columnDefinition.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
                grid.ColumnDefinitions.Add(columnDefinition);

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // Dereferences root here, so calling this before root is set throws
                // NullReferenceException.
                tapGestureRecognizer.Tapped += root.TapGestureRecognizer_Tapped_3;
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                // Carries the item's Id in the tree through a binding without showing it.
                Label idLabel = new Label();
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.SetValue(VisualElement.IsVisibleProperty, new VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
                grid.Children.Add(idLabel);

                StackLayout contentStack = new StackLayout();
                // Padding is left, top, right, bottom: 10 units on the right and bottom only.
                contentStack.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0.0, 0.0, 10.0, 10.0));

                StackLayout imageStack = new StackLayout();
                imageStack.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                imageStack.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);

                // A retry count of 0 means a failed download is not retried; the image stays empty
                // for that load.
                cachedImage.SetValue(CachedImage.RetryCountProperty, 0);
                cachedImage.SetBinding(VisualElement.WidthRequestProperty, "ImageWidth");
                cachedImage.SetValue(Grid.RowProperty, 0);
                // 180 is only a requested height; FillAndExpand lets the parent stacks stretch it
                // within the 250-unit row.
                cachedImage.SetValue(VisualElement.HeightRequestProperty, 180.0);
                cachedImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                cachedImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                cachedImage.SetValue(Grid.ColumnProperty, 0);
                cachedImage.SetValue(View.MarginProperty, new Thickness(0.0));
                // Downloaded images are cached for 30 days, and Aspect.Fill stretches them to the
                // cell without preserving proportions.
                cachedImage.SetValue(CachedImage.CacheDurationProperty, new TimeSpan?(TimeSpan.FromDays(30)));
                cachedImage.SetValue(CachedImage.AspectProperty, Aspect.Fill);
                cachedImage.SetBinding(CachedImage.SourceProperty, "MobileHomeFullSizeImageUrl");
                imageStack.Children.Add(cachedImage);
                contentStack.Children.Add(imageStack);

                StackLayout textStack = new StackLayout();
                textStack.SetValue(Grid.RowProperty, 1);
                textStack.SetValue(StackLayout.SpacingProperty, 2.0);

                Label nameLabel = new Label();
                nameLabel.SetValue(Label.FontSizeProperty, 22.0);
                nameLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                nameLabel.SetValue(Label.FontFamilyProperty, "MyAwesomeCustomFont");
                nameLabel.SetValue(Grid.RowProperty, 1);
                nameLabel.SetValue(Grid.ColumnProperty, 0);
                nameLabel.SetValue(Label.TextColorProperty, Color.Black);
                nameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                textStack.Children.Add(nameLabel);

                // The caption is resolved once from the "NewCollection" key when the template is
                // built; it is not bound, so every item shows the same text.
                TranslateExtension translateExtension = new TranslateExtension
                {
                    Text = "NewCollection"
                };
                Label captionLabel = new Label();
                captionLabel.Text = (string)translateExtension.ProvideValue(null);
                captionLabel.SetValue(Grid.RowProperty, 2);
                captionLabel.SetValue(Label.TextColorProperty, Color.Black);
                captionLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
                captionLabel.SetValue(Label.FontSizeProperty, 16.0);
                captionLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                captionLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                textStack.Children.Add(captionLabel);

                contentStack.Children.Add(textStack);
                grid.Children.Add(contentStack);
                return grid;
            }
        }

        private sealed partial class CollectionItemTemplate
        {
            /// <summary>
            /// Not read by any code here.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Owning page whose tap handler every generated grid subscribes to.
            /// </summary>
            internal HomePage root;

            /// <summary>
            /// Leaves root null; the creator must assign it before LoadDataTemplate is used.
            /// </summary>
            public CollectionItemTemplate()
            {
            }
        }
    }
}
