/*
 * A distinct WebView type that adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace Draderex.Helper
{
    public class NewsPageWebView:WebView
    {
       public  NewsPageWebView()
        {
          
        }
    }
}
