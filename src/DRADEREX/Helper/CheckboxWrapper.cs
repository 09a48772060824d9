/*
 * A 30 by 30 black checkbox with a white tick, plus a plain settable flag that carries no
 * behaviour here.
 */
using Messier16.Forms.Controls;
using Xamarin.Forms;

namespace Draderex.Helper
{
    public class CheckboxWrapper : Checkbox
    {
        public bool isUncheckedProgramatically
        {
            get;
            set;
        }
        public CheckboxWrapper()
        {
            HeightRequest = 30;
            WidthRequest = 30;
            CheckboxBackgroundColor = Color.Black;
            TickColor = Color.FromRgb(255, 255, 255);
        }
    }
}
