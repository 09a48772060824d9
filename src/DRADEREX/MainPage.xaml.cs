/*
 * Code-behind for a designer-hidden content page that only loads its XAML layout.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Draderex
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
