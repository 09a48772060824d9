// Stand-in for the Xamarin.Forms.Maps package, written from the app's use of it.
// A Map view keeps its pins and the region last moved to; spans are worked out on a sphere.
using System;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90), 90);
            Longitude = Math.Min(Math.Max(longitude, -180), 180);
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public struct Distance
    {
        const double MetersPerMile = 1609.344;

        Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMiles(double miles)
        {
            return new Distance(miles * MetersPerMile);
        }
    }

    public class MapSpan
    {
        const double EarthRadiusMeters = 6371000;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, 0), 180);
            LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, 0), 360);
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latitudeDegrees = 2 * radius.Meters / EarthRadiusMeters * 180 / Math.PI;
            double cos = Math.Cos(center.Latitude * Math.PI / 180);
            double longitudeDegrees = cos > 1e-9 ? latitudeDegrees / cos : 360;
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }

        /// <summary>The same centre with the span divided by the factor.</summary>
        public MapSpan WithZoom(double zoomFactor)
        {
            return new MapSpan(Center, LatitudeDegrees / zoomFactor, LongitudeDegrees / zoomFactor);
        }
    }

    public class Pin
    {
        public Position Position { get; set; }

        public string Label { get; set; }
    }

    public class Map : View
    {
        /// <summary>
        /// A pin with a null Label is accepted here, whereas Xamarin.Forms.Maps throws when one is
        /// added.
        /// </summary>
        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            // VisibleRegion changes at once here, while in Xamarin.Forms.Maps it changes only when
            // the platform map reports its new region.
            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}
