using Draderex.Helper;
using Xamarin.Forms;

namespace Draderex
{
    /// <summary>
    /// A row of a colour attribute's list: the colour square and the colour's name.
    /// </summary>
    class ColorListCell : ViewCell
    {
        readonly BoxView colorBox;

        public ColorListCell()
        {
            colorBox = new BoxView
            {
                WidthRequest = 30,
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center
            };
            var label = new Label
            {
                TextColor = Color.Black,
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, "Name");
            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 2),
                Children = { colorBox, label }
            };
        }

        /// <summary>
        /// The square takes the value's colour, given as "#RRGGBB"; a value without one leaves it
        /// transparent.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var value = BindingContext as ProductAttributeValueModelWrapper;
            colorBox.Color = value == null || string.IsNullOrEmpty(value.ColorSquaresRgb) ? Color.Transparent : Color.FromHex(value.ColorSquaresRgb);
        }
    }
}
