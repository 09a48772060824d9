/*
 * Entry subclass whose own code adds no members or behavior to Entry.
 */
using Xamarin.Forms;

namespace Draderex.CustomControl
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
