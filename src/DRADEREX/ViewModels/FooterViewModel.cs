/*
 * Sets the footer stack height to half the screen height minus 40, for example 800 becomes 360.
 */
using Draderex.Helper;

namespace Draderex.ViewModels
{
    public class FooterViewModel : BaseViewModel
    {
        public int stackHeight { get; set; }

        public FooterViewModel()
        {
            this.stackHeight = (IniProperties.screenHeigth / 2) - 40;
        }
    }
}
