/*
 * Button preset to white text on black with a one-unit black border.
 */
using Xamarin.Forms;

namespace Draderex.Helper
{
    public class BorderButton : Button
    {
        public BorderButton()
        {
            BackgroundColor = Color.Black;
            TextColor = Color.White;
            BorderColor = Color.Black;
            BorderWidth = 1;
        }
    }
}
