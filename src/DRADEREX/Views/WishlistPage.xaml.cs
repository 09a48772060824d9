/*
 * Shows a wishlist through a CartViewModel that reloads its items each time the page appears. The
 * user can delete an item, move one or all items to the cart, open a product's details or go home.
 * Row handlers find the item's id by walking up from the tapped control to its Grid or StackLayout
 * and reading the Text of the first child Label, so the XAML row layout must keep that Label
 * first. Moves go through WebApiServices.moveToCart, and both an empty reply and "error" lead to
 * CartPage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Draderex.Helper;
using Draderex.Resources;
using Draderex.ViewModels;
using Draderex.Views.Controls;
using Nop.Web.Models.ShoppingCart;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;




namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishlistPage : ContentPage
    {
        CartViewModel viewModel;
        /// <summary>
        /// Static, so it holds whichever WishlistPage was constructed last.
        /// </summary>
        public static Page page;

        public WishlistPage()
        {
            InitializeComponent();
            page = this;
            BindingContext = viewModel = new CartViewModel();
            stkFooter.Children.Add(new Footer("wishlist", this));

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not once, so coming back from the cart or a product page
            // refreshes the list.
            viewModel.LoadWishListModelCommand.Execute(null);
            

        }

        /// <summary>
        /// Expects an ImageButton inside a StackLayout inside a Grid whose first child is the id
        /// Label; any other nesting makes a cast yield null, and the next member access throws.
        /// </summary>
        async void ImageButton_Clicked(System.Object sender, System.EventArgs e)
        {
            var content = sender as ImageButton;
            StackLayout outerStack = content.Parent as StackLayout;
            Grid innerGrid = outerStack.Parent as Grid;

            Label cartIdLbl = innerGrid.Children.ElementAt(0) as Label;


            // The Any check keeps the id from being added twice when the same row is tapped again
            // before the prompt is answered.
            if (!viewModel.DeletedItemsWishList.Where(g => g == cartIdLbl.Text).Any())
            {
                viewModel.DeletedItemsWishList.Add(cartIdLbl.Text);
            }
            if (viewModel.DeletedItemsWishList.Count>0)
            {
                var result = await DisplayAlert("", 
                                        AppResources.areyousureyouwanttodeleteselecteditems,
                                        AppResources.Yes,
                                        AppResources.No);
                // Deletion runs only after the user confirms; on "No" the Id is taken out of
                // DeletedItemsWishList.
                if(result){
                    // The delete command reloads the list once the ids are sent, so the removed row
                    // disappears.
                    viewModel.DeleteItemFromShoppingCartCommand.Execute(null);

                }
                else
                    viewModel.DeletedItemsWishList.Remove(cartIdLbl.Text);


                

            }

        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {

            // The web call runs on a worker thread, and navigation goes back through
            // BeginInvokeOnMainThread because page changes have to happen on the main thread.
            Task.Run(async () =>
            {
                var content = sender as Button;
                StackLayout outerStack = content.Parent as StackLayout;
                Grid innerGrid = outerStack.Parent as Grid;

                var strresponce = WebApiServices.moveToCart((innerGrid.Children.ElementAt(0) as Label).Text);

                    // Both an empty reply and "error" open the cart; any other reply text shows
                    // the error toast instead.
                    if (strresponce == ""){
                       
                       Device.BeginInvokeOnMainThread(async () =>

                       {
                           Navigation.PushAsync(new CartPage());
                       });
                    }
                    else if (strresponce == "error")
                    {
                       
                       Device.BeginInvokeOnMainThread(async () =>

                       {
                           Navigation.PushAsync(new CartPage());
                       });
                    }
                    else
                    {
                        Toast.ShowError(strings.get(AppResources.pleaseselectatleastoneitem));

                    }





            });

        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)

        {
            var result = await DisplayAlert("",
                                                AppResources.areyousureyouwanttoaddselecteditems,
                                                AppResources.Yes,
                                                AppResources.No);

            if(result){
                // IsBusy is cleared on the early return as well as on the success path.
                IsBusy = true;

            // Items move one at a time in list order. The first reply other than "" or "error"
            // stops the loop without undoing earlier calls, and the page stays open.
            foreach (WishlistItemModel product in viewModel.WishListModel.Items)
            {
                var strresponce = WebApiServices.moveToCart(product.Id.ToString());
                if (strresponce != "" && strresponce != "error")
                {
                    Toast.ShowError(strings.get(AppResources.pleaseselectatleastoneitem));
                    IsBusy = false;
                    return;

                }



            }



            IsBusy = false;

            Device.BeginInvokeOnMainThread(async () =>
            {
                Navigation.PushAsync(new CartPage());
            });
            }

        }

        void TapGestureRecognizer_Tapped_1(System.Object sender, System.EventArgs e)
        {
            // Replaces the whole main page instead of pushing onto the stack, so this page's
            // navigation stack is dropped.
            Application.Current.MainPage = IniProperties.createMasterDetailPage(new HomePage(false));
        }

        void TapGestureRecognizer_Tapped_2(System.Object sender, System.EventArgs e)
        {
            StackLayout sl = sender as StackLayout;
            // The first child Label of the tapped StackLayout holds the product id that is passed
            // to ProductDetailsPage.
            Label productIdLbl = sl.Children.ElementAt(0) as Label;

            Navigation.PushAsync(new ProductDetailsPage(productIdLbl.Text));
        }

    }
}
