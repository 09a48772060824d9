/*
 * Xamarin.Forms page whose XAML is compiled at build time and loaded at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage {
        public ProfilePage () {
            // Builds the XAML layout; named elements stay null until this runs.
            InitializeComponent ();
        }
    }
}
