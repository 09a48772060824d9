// Stand-in for the Xamarin.Forms.PancakeView plugin, written from the app's XAML.
// A ContentView that keeps the border, corner and gradient settings for a renderer to draw.
namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// Holds six bindable properties (corner radius, border thickness and colour, and gradient
    /// start colour, end colour and angle), each property a plain GetValue/SetValue wrapper. The
    /// defaults are zero thickness and angle, Color.Default colours and a default CornerRadius, and
    /// values are stored with no change callbacks.
    /// </summary>
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
            nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
            nameof(BorderThickness), typeof(float), typeof(PancakeView), 0f);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(PancakeView), Color.Default);

        public static readonly BindableProperty BackgroundGradientStartColorProperty = BindableProperty.Create(
            nameof(BackgroundGradientStartColor), typeof(Color), typeof(PancakeView), Color.Default);

        public static readonly BindableProperty BackgroundGradientEndColorProperty = BindableProperty.Create(
            nameof(BackgroundGradientEndColor), typeof(Color), typeof(PancakeView), Color.Default);

        public static readonly BindableProperty BackgroundGradientAngleProperty = BindableProperty.Create(
            nameof(BackgroundGradientAngle), typeof(int), typeof(PancakeView), 0);

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public float BorderThickness
        {
            get { return (float)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Color BackgroundGradientStartColor
        {
            get { return (Color)GetValue(BackgroundGradientStartColorProperty); }
            set { SetValue(BackgroundGradientStartColorProperty, value); }
        }

        public Color BackgroundGradientEndColor
        {
            get { return (Color)GetValue(BackgroundGradientEndColorProperty); }
            set { SetValue(BackgroundGradientEndColorProperty, value); }
        }

        public int BackgroundGradientAngle
        {
            get { return (int)GetValue(BackgroundGradientAngleProperty); }
            set { SetValue(BackgroundGradientAngleProperty, value); }
        }
    }
}
