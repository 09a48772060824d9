/*
 * Builds a settings screen that loads its XAML, appends a Footer to stkFooter, and pushes a
 * policy, about or certificate page onto the shared master-detail page's detail stack when the
 * matching tap fires.
 */
using System;
using FFImageLoading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Draderex.Helper;
using Plugin.FacebookClient;
using Draderex.Models;
using Plugin.Multilingual;
using Draderex.CustomControl;
using Draderex.Views.Controls;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settingpage : ContentPage
    {
        /// <summary>
        /// Each constructor call overwrites this, so it holds the latest instance.
        /// </summary>
        public static Page page;
        public Settingpage()
        {
            // Must run first, because stkFooter exists only after the XAML loads.
            InitializeComponent();
            page = this;
            stkFooter.Children.Add(new Footer("", this));
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new PolicyPage());
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new AboutUs());
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await App.masterDetailPage.Detail.Navigation.PushAsync(new CertifcatePage());
        }
    }
}
