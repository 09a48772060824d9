// Stand-in for the Plugin.InputKit plugin (RadioButton), written from the app's XAML.
// A Xamarin.Forms RadioButton whose Text is shown as its content; IsChecked, TextColor and
// FontFamily are the base's, TextFontSize is its FontSize; the colours and spacing are kept
// for a renderer to draw.
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButton : Xamarin.Forms.RadioButton
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(RadioButton), null,
            propertyChanged: (b, o, n) => ((RadioButton)b).Content = n);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color CircleColor { get; set; }

        public Color Color { get; set; }

        public double TextFontSize
        {
            get { return FontSize; }
            set { FontSize = value; }
        }

        public double Spacing { get; set; }
    }
}
