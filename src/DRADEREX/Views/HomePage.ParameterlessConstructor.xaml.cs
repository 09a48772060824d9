/*
 * Gives the home page a parameterless constructor that builds its XAML-defined layout.
 */
using Draderex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
