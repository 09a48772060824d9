/*
 * Navigation page that passes its root page unchanged to the animated base navigation page.
 */
using FormsControls.Base;
using Xamarin.Forms;

namespace Draderex.Animation
{
    public class SpaceNavigationPage : AnimationNavigationPage
    {
        public SpaceNavigationPage(Page root) : base(root)
        {
            
        }
    }
}
