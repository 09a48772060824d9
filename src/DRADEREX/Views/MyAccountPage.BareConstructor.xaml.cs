/*
 * Gives this XAML-compiled page a parameterless constructor that only builds the controls declared
 * in its markup.
 */
using Draderex.APIData;
using Draderex.Class;
using Draderex.Data;
using Draderex.Models;
using Draderex.Services;
using Draderex.ViewModels;
using Microsoft.OData.Client;
using Plugin.Connectivity;
using Plugin.Multilingual;
using Plugin.Multilingual.Abstractions.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountPage : ContentPage {
        public MyAccountPage() {
            // Named elements from the XAML stay null until this call creates them, so any setup
            // code that touches them must come after it.
            InitializeComponent();
        }
    }
}
