// Stand-in for the ImageCircle.Forms.Plugin (CircleImage), written from the app's use of it.
// A plain Xamarin.Forms Image: only a platform renderer would clip it to a circle.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
    }
}
