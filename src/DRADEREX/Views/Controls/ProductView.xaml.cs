using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views.Controls
{
    /// <summary>
    /// A product card on the home page: the hidden Id label comes first, and the wishlist heart
    /// sits in a StackLayout directly inside the card, as the home page's tap handlers expect.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductView : Grid
    {
        public ProductView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The home page that shows this card, found through the card's parents; null while the
        /// card is not on one.
        /// </summary>
        HomePage OwnerPage()
        {
            Element element = Parent;
            while (element != null && !(element is HomePage))
                element = element.Parent;
            return (HomePage)element;
        }

        void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            OwnerPage()?.TapGestureRecognizer_Tapped_2(sender, e);
        }

        void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            OwnerPage()?.TapGestureRecognizer_Tapped_5(sender, e);
        }
    }
}
