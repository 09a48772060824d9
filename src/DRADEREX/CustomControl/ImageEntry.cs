using Xamarin.Forms;

namespace Draderex.CustomControl
{
    /// <summary>
    /// An Entry drawn with an underline in LineColor; the platform renderer draws the line.
    /// </summary>
    public class ImageEntry : Entry
    {
        public static readonly BindableProperty LineColorProperty =
            BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(ImageEntry), Color.Default);

        public Color LineColor
        {
            get { return (Color)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }
    }
}
