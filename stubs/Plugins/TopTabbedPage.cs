// Stand-in for the Naxam.Controls.Forms TopTabbedPage, written from the app's use of it.
// A Xamarin.Forms TabbedPage with tabs on top; the indicator colour is kept for a renderer.
using Xamarin.Forms;

namespace Naxam.Controls.Forms
{
    public class TopTabbedPage : TabbedPage
    {
        public Color BarIndicatorColor { get; set; }
    }
}
