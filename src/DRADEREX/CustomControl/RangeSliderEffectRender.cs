/*
 * Adds four bindable styling values to the range slider: MinColor, MaxColor, ThumbColor and
 * ThumbImage. Each CLR property only wraps SetValue and GetValue on its static BindableProperty.
 * The values therefore live in the bindable store, where bindings, styles or XAML can set them.
 * The code here stores these values but does not draw with them.
 */
using System;
using Xamarin.Forms;
using Xamarin.RangeSlider.Forms;
namespace Draderex.CustomControl
{
    /// <summary>
    /// Range slider with color and thumb image customization.
    /// </summary>
    public class RangeSliderEffectRender : Xamarin.RangeSlider.Forms.RangeSlider
    {
        /// <summary>
        /// Defaults to Color.Default, so no color is forced until one is set; MinColor follows the
        /// same rule.
        /// </summary>
        public static readonly BindableProperty MaxColorProperty = BindableProperty.Create(
           "MaxColor",
           typeof(Color),
           typeof(RangeSliderEffectRender),
           Color.Default);

        public static readonly BindableProperty MinColorProperty = BindableProperty.Create(
            "MinColor",
            typeof(Color),
            typeof(RangeSliderEffectRender),
            Color.Default);

        public static readonly BindableProperty ThumbColorProperty = BindableProperty.Create(
           "ThumbColor",
           typeof(Color),
           typeof(RangeSliderEffectRender),
           Color.Black);

        /// <summary>
        /// Defaults to an empty string rather than null, so the getter's cast returns empty until a
        /// value is set.
        /// </summary>
        public static readonly BindableProperty ThumbImageProperty = BindableProperty.Create(
          "ThumbImage",
          typeof(string),
          typeof(RangeSliderEffectRender),
          string.Empty);

        public RangeSliderEffectRender()
        {
            // Assigns black, the value the property already defaults to, as a local value on every
            // new instance.
            this.ThumbColor = Color.Black;
        }

        public Color MaxColor
        {
            set { this.SetValue(MaxColorProperty, value); }
            get { return (Color)this.GetValue(MaxColorProperty); }
        }

        public Color MinColor
        {
            set { this.SetValue(MinColorProperty, value); }

            get { return (Color)this.GetValue(MinColorProperty); }
        }

        public Color ThumbColor
        {
            set { this.SetValue(ThumbColorProperty, value); }
            get { return (Color)this.GetValue(ThumbColorProperty); }
        }

        public String ThumbImage
        {
            set { this.SetValue(ThumbImageProperty, value); }
            get { return (String)this.GetValue(ThumbImageProperty); }
        }
    }
}
