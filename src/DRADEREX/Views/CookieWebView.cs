using Xamarin.Forms;

namespace Draderex.Views
{
    /// <summary>
    /// Separate WebView type for the shop's web pages that need the customer's session cookies, so
    /// that renderers can target it and keep the cookies between its pages.
    /// </summary>
    public class CookieWebView : WebView
    {
        public CookieWebView()
        {
        }
    }
}
