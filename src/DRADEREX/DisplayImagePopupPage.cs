using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Draderex
{
    /// <summary>
    /// Shows one product picture large; a tap on it closes the popup.
    /// </summary>
    class DisplayImagePopupPage : PopupPage
    {
        /// <summary>
        /// imageSource is the text of the picture's image source, "Uri: address" or "File: name";
        /// the part after the first ": " is what is shown.
        /// </summary>
        public DisplayImagePopupPage(string imageSource)
        {
            Padding = new Thickness(20);
            string source = imageSource ?? "";
            int separator = source.IndexOf(": ", StringComparison.Ordinal);
            if (separator >= 0)
                source = source.Substring(separator + 2);

            var image = new Image
            {
                Source = source,
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Navigation.PopPopupAsync();
            image.GestureRecognizers.Add(tap);
            Content = image;
        }
    }
}
