/*
 * A Xamarin.Forms page for adding or editing an address. The constructor picks one of two title
 * keys from the edit flag, keeps a non-null address, and shows only an activity indicator as
 * content. The focusOnNextEntry handler moves focus to the next view in entryList, in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draderex.Helper;
using Nop.Web.Models.Common;
using Nop.Web.Models.Customer;
using Xamarin.Forms;

namespace Draderex
{
    class AddressEditPage : ContentPage
    {
        Entry address1Entry;

        Entry address2Entry;

        CustomerAddressEditModel addressModel;

        Entry cityEntry;

        Entry companyEntry;

        Picker countryPicker;

        Entry emailEntry;

        Entry faxEntry;

        Entry firstNameEntry;

        Entry lastNameEntry;

        Entry phoneEntry;

        Picker statePicker;

        Entry zipCodeEntry;

        List<View> entryList;

        TaskCompletionSource<bool> tcs;

        bool edit;

        AddressModel address;

        ActivityIndicator ActivityIndicator;

        public AddressEditPage(TaskCompletionSource<bool> tcs, bool edit, Nop.Web.Models.Common.AddressModel address = null)
        {
            Title = edit ? "xamarin.edit" : "xamarin.add";
            BackgroundImage = "backgrounimg.jpg";
            if (address != null)
            {
                this.address = address;
            }

            Content = new ActivityIndicator();
        }

        void focusOnNextEntry(object sender, EventArgs e)
        {
            View our = (View)sender;
            int currentIndex = entryList.IndexOf(our);

            // The last view in entryList has no successor, so focus stays where it is. A sender
            // not in the list gives IndexOf -1, so when the list is not empty the first view gets
            // focus.
            if (currentIndex != entryList.Count - 1)
            {
                entryList.ElementAt(currentIndex + 1).Focus();
            }
        }
    }
}
