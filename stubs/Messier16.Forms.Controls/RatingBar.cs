// Stand-in for the Messier16.Forms.Controls plugin (RatingBar), written from the app's use of it.
// A row of MaxRating stars, the first Rating of them filled. A star is an image (FilledImage or
// Image) where one is set, otherwise a star sign. Tapping a star sets the rating while enabled.
using System.Linq;
using Xamarin.Forms;

namespace Messier16.Forms.Controls
{
    public class RatingBar : StackLayout
    {
        int maxRating;
        ImageSource image, filledImage;
        Color fillColor = Color.Default;

        public RatingBar()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public int MaxRating
        {
            get { return maxRating; }
            set { maxRating = value; ShowStars(); }
        }

        /// <summary>Bindable (the product page binds it), both ways by default as the stars also set it.</summary>
        public static readonly BindableProperty RatingProperty = BindableProperty.Create(nameof(Rating), typeof(int), typeof(RatingBar), 0,
            BindingMode.TwoWay, propertyChanged: (bar, oldValue, newValue) => ((RatingBar)bar).ShowStars());

        public int Rating
        {
            get { return (int)GetValue(RatingProperty); }
            set { SetValue(RatingProperty, value); }
        }

        public Color FillColor
        {
            get { return fillColor; }
            set { fillColor = value; ShowStars(); }
        }

        public ImageSource Image
        {
            get { return image; }
            set { image = value; ShowStars(); }
        }

        public ImageSource FilledImage
        {
            get { return filledImage; }
            set { filledImage = value; ShowStars(); }
        }

        void ShowStars()
        {
            Children.Clear();
            foreach (int star in Enumerable.Range(1, maxRating))
            {
                bool filled = star <= Rating;
                var source = filled ? filledImage : image;
                View view = source != null
                    ? new Image { Source = source }
                    : new Label { Text = filled ? "★" : "☆", TextColor = filled ? fillColor : Color.Default };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => { if (IsEnabled) Rating = star; };
                view.GestureRecognizers.Add(tap);
                Children.Add(view);
            }
        }
    }
}
