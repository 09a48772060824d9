// Stand-in for the FormsControls.Base AnimationNavigationPage, written from the app's use of it.
// A Xamarin.Forms NavigationPage: page transitions are a renderer's part.
using Xamarin.Forms;

namespace FormsControls.Base
{
    public class AnimationNavigationPage : NavigationPage
    {
        public AnimationNavigationPage(Page root) : base(root)
        {
        }
    }
}
