/*
 * Builds a page that stores itself in a static field, adds a footer, and starts a background load
 * of the AboutUsMobile topic into wv.
 */
using System.Threading.Tasks;
using Draderex.Helper;
using Draderex.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUs : ContentPage
    {

        public static Page page;

        public AboutUs()
        {
            page = this;
            InitializeComponent();
            stkFooter.Children.Add(new Footer("", this));
            // Not awaited, so the constructor returns before the load ends.
            Task.Run(() =>
            {
                return WebApiServices.getNewsPageTopic(wv, "AboutUsMobile");
            });
        }
    }
}
