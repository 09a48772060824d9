// Stand-in for the Xamarin.RangeSlider.Forms plugin, written from the app's use of it.
// A view keeping a lower and an upper value within [MinimumValue, MaximumValue]; each change of
// either raises its event. The upper value starts at, and follows, the maximum until moved.
using System;
using Xamarin.Forms;

namespace Xamarin.RangeSlider.Forms
{
    public class RangeSlider : View
    {
        float minimumValue, maximumValue, lowerValue, upperValue;

        public float MinimumValue
        {
            get { return minimumValue; }
            set
            {
                minimumValue = value;
                UpperValue = Math.Max(upperValue, value);
                LowerValue = Math.Max(lowerValue, value);
            }
        }

        public float MaximumValue
        {
            get { return maximumValue; }
            set
            {
                bool upperAtMaximum = upperValue == maximumValue;
                maximumValue = value;
                LowerValue = Math.Min(lowerValue, value);
                UpperValue = upperAtMaximum ? value : Math.Min(upperValue, value);
            }
        }

        public float LowerValue
        {
            get { return lowerValue; }
            set
            {
                value = Math.Min(Math.Max(value, minimumValue), upperValue);
                if (value == lowerValue)
                    return;
                lowerValue = value;
                OnPropertyChanged();
                LowerValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public float UpperValue
        {
            get { return upperValue; }
            set
            {
                value = Math.Max(Math.Min(value, maximumValue), lowerValue);
                if (value == upperValue)
                    return;
                upperValue = value;
                OnPropertyChanged();
                UpperValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool ShowTextAboveThumbs { get; set; }

        public Color ActiveColor { get; set; }

        public event EventHandler LowerValueChanged;

        public event EventHandler UpperValueChanged;
    }
}
