// Stand-in for the FFImageLoading.Forms plugin (CachedImage), written from the app's use of it.
// It is a plain Xamarin.Forms Image: the platform loads and caches the source as for any image.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty RetryCountProperty = BindableProperty.Create(
            nameof(RetryCount), typeof(int), typeof(CachedImage), 3);

        public static readonly BindableProperty CacheDurationProperty = BindableProperty.Create(
            nameof(CacheDuration), typeof(TimeSpan?), typeof(CachedImage), null);

        public int RetryCount
        {
            get { return (int)GetValue(RetryCountProperty); }
            set { SetValue(RetryCountProperty, value); }
        }

        public TimeSpan? CacheDuration
        {
            get { return (TimeSpan?)GetValue(CacheDurationProperty); }
            set { SetValue(CacheDurationProperty, value); }
        }
    }
}
