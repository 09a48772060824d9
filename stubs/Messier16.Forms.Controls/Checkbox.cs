// Stand-in for the Messier16.Forms.Controls plugin (Checkbox), written from the app's use of it.
// A Xamarin.Forms CheckBox: Checked is its IsChecked, and its CheckedChanged is raised on each change.
using Xamarin.Forms;

namespace Messier16.Forms.Controls
{
    public class Checkbox : CheckBox
    {
        public bool Checked
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }

        public Color CheckboxBackgroundColor { get; set; }

        public Color TickColor { get; set; }
    }
}
