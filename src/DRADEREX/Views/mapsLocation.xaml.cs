using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using Draderex.Views.Controls;
using Draderex.Models;
using Grand.Plugin.Misc.Mobile.Models;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class mapsLocation : ContentPage
    {
        public static Page page;
        double lat, lng;
        Map map;
        public mapsLocation(StoreLocationModel model)
        {
            InitializeComponent();
            // This static field holds only the most recently built instance of the page.
            page = this;

            map = new Map();
            stacmap.Children.Add(map);

            stkFooter.Children.Add(new Footer("",this));

            txtname.Text = model.Name;
            // A null phone is treated like an empty one, so the row is hidden in both cases.
            if (!string.IsNullOrEmpty(model.Phone))
            {
                stkPhone.IsVisible = true;
            }
            else {
                stkPhone.IsVisible = false;
            }
            if (!string.IsNullOrEmpty(model.Description))
            {
                stkdesc.IsVisible = true;
            }
            else {
                stkdesc.IsVisible = false;
            }
            txtDes.Text = model.Description;
            txtPhone.Text = model.Phone;

           
             // The shop sends the coordinates with a dot decimal, whatever the phone's culture. If
             // Lat or Long is null or does not parse, TryParse sets the value to 0, so the map
             // centres and pins at 0 instead of failing.
             double.TryParse(model.Lat, NumberStyles.Float, CultureInfo.InvariantCulture, out lat);
            double.TryParse(model.Long, NumberStyles.Float, CultureInfo.InvariantCulture, out lng);
            // The map takes half the screen height plus 50. For a screen height of 800, that is
            // 450.
            map.HeightRequest = Helper.IniProperties.screenHeigth/2 + 50;
            map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(lat, lng), Distance.FromMiles(3)).WithZoom(10));
            Pin p = new Pin
            {
                Position = new Position(lat, lng),
                Label = Draderex.Resources.AppResources.here,
            };
            map.Pins.Add(p);
        }

    }
}
