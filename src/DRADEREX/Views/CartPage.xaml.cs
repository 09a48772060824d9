/*
 * Code-behind for the cart screen. It binds a CartViewModel, reloads the cart whenever the page
 * appears, and routes taps on cart rows into the view model's pending lists: DeletedItemsList for
 * removals and UpdateItemsList for quantity changes. The matching view-model command then runs.
 * Row handlers find their labels by walking a fixed chain of parents and child indexes from the
 * tapped control, so those handlers depend on the XAML layout. Checkout branches on
 * WebApiServices.loggedIn: guests get a choice of guest checkout, login or registration, and
 * logged-in users are stopped if any item is unpublished.
 */
using Draderex.Helper;
using Draderex.Resources;
using Draderex.ViewModels;
using Draderex.Views.Controls;
using Nop.Web.Models.ShoppingCart;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : ContentPage
    {
        /// <summary>
        /// The one view model shared by the bindings and every handler; its pending lists are
        /// filled here before the commands that read them are executed.
        /// </summary>
        CartViewModel viewModel;
        /// <summary>
        /// Set in the constructor to the most recently constructed CartPage, so other code can
        /// reach it without holding a reference.
        /// </summary>
        public static Page page;
        /// <summary>
        /// Collects names of unpublished items during a logged-in checkout attempt; it is reset to
        /// empty after the toast so the next attempt starts fresh.
        /// </summary>
        public string ErrorProduct;
        public CartPage()
        {
            InitializeComponent();
            ErrorProduct = "";
            page = this;
            // The same instance serves as BindingContext and as the handlers' field, so XAML
            // bindings and code-behind see the same lists and commands.
            BindingContext = viewModel = new CartViewModel();
            stkFooter.Children.Add(new Footer("Cart", this));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The cart loads each time the page appears, so returning to it shows the shop's cart.
            viewModel.LoadCartModelCommand.Execute(null);


        }

        async void ImageButton_Clicked(object sender, EventArgs e)
        {
            // From the button up to its StackLayout, then to the row Grid, whose first child must
            // be the Label holding the cart item Id; if the layout changes, an as-cast yields null
            // and reading Text throws NullReferenceException.
            var cartIdLbl = (((((sender as ImageButton).Parent as StackLayout).Parent as Grid).Children.ElementAt(0)) as Label);
            // The Id is added only if absent, so repeated taps on the same row leave one entry.
            if (!viewModel.DeletedItemsList.Where(g => g == cartIdLbl.Text).Any())
                viewModel.DeletedItemsList.Add(cartIdLbl.Text);
            // The Id is already in the list when the prompt opens; if the user answers No, it
            // is taken out again.
            if (viewModel.DeletedItemsList.Count > 0)
            {
                // DisplayAlert returns true when the Yes button is chosen.
                if (await DisplayAlert("", AppResources.areyousureyouwanttodeleteselecteditems, AppResources.Yes, AppResources.No))
                {
                    viewModel.DeleteItemFromShoppingCartCommand.Execute(null);
                }
                else
                    viewModel.DeletedItemsList.Remove(cartIdLbl.Text);

            }

        }
        /// <summary>
        /// Checkout tap. Both paths refuse checkout while any item has IsPublished false.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (!WebApiServices.loggedIn)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Activity.IsVisible = true;
                });
                var tcs = new TaskCompletionSource<bool>();

                // Not awaited: the handler reaches the return below at once while the
                // guest-checkout query runs off the UI thread, which is why each UI change inside
                // is posted with BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    if (WebApiServices.isCheckoutAsGuestEnabled())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // DisplayActionSheet returns the chosen button's text, which is
                            // compared with the resource strings; BACK or dismissing matches no
                            // branch and nothing happens.
                            var action = await DisplayActionSheet(AppResources.arelogin, AppResources.BACK, null, new string[]{
                        AppResources.checkoutasgest,AppResources.Login,AppResources.Register
                    });
                            if (action == AppResources.checkoutasgest)
                            {
                                // Guest checkout gets only the generic message, while the
                                // logged-in branch below also lists the offending product names.
                                if (viewModel.CartModel.Items.Where(x => !x.IsPublished).Any())
                                {
                                    await DisplayAlert("", AppResources.cannotCheckout, AppResources.Ok);
                                }
                                else
                                    await App.masterDetailPage.Detail.Navigation.PushAsync(new CheckOut());
                            }
                            else if (action == AppResources.Login)
                            {
                                await App.masterDetailPage.Detail.Navigation.PushAsync(new LoginPage());
                            }
                            else if (action == AppResources.Register)
                            {
                                await App.masterDetailPage.Detail.Navigation.PushAsync(new RegisterPage());
                            }
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await App.masterDetailPage.Detail.Navigation.PushAsync(new LoginPage());
                        });
                    }
                    // Queued right after the dialog or navigation is queued, without waiting for
                    // the user's choice, so the indicator is hidden while the action sheet is
                    // still open.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Activity.IsVisible = false;
                    });

                });

                return;
            }
            else
            {
                if (viewModel.CartModel.Items.Where(x => !x.IsPublished).Any())
                {
                    foreach (var item in viewModel.CartModel.Items.Where(x => !x.IsPublished))
                    {
                        // Builds one name per line, for example items "Mug" and "Cap" give
                        // "Mug\nCap\n", appended after the message and a colon.
                        ErrorProduct = ErrorProduct + item.ProductName + "\n";
                    }
                    Toast.ShowError(AppResources.cannotCheckout + ":\n" + ErrorProduct);
                    ErrorProduct = "";

                }
                else
                    await App.masterDetailPage.Detail.Navigation.PushAsync(new CheckOut());
            }


        }

        /// <summary>
        /// Decrement for the Frame-based control. Path: Frame, StackLayout, Frame, StackLayout, row
        /// Grid. The Id is the row's child 0, the quantity is child 1 of the tapped Frame's parent,
        /// and the unit price is child 2 of the row's third child.
        /// </summary>
        void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var cartIdLbl = ((((((sender as Frame).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Children.ElementAt(0) as Label);
            var quantityLbl = (((sender as Frame).Parent as StackLayout).Children.ElementAt(1) as Label);
            var unitPriceLbl = (((((((sender as Frame).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Children.ElementAt(2) as StackLayout).Children.ElementAt(2) as Label);
            var subtotalLbl = (((((((((((sender as Frame).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Parent as StackLayout).Parent as CollectionView).Parent as Grid)
                .Children.ElementAt(1) as StackLayout).Children.ElementAt(0) as StackLayout).Children.ElementAt(1) as Label);

            // Convert.ToInt32 throws FormatException on non-numeric text. For example "3" becomes
            // 2 and is applied, while "1" becomes 0, fails the check below and leaves everything
            // unchanged, so quantity never drops below 1.
            var quentity = Convert.ToInt32(quantityLbl.Text) - 1;
            if (quentity >= 1)
            {
                quantityLbl.Text = quentity.ToString();

                // UpdateItemsList keeps at most one pending entry per cart Id: a new Id adds an
                // entry, a known Id has its quantity overwritten.
                var obj = viewModel.UpdateItemsList.Where(g => g.Id == cartIdLbl.Text).FirstOrDefault();
                if (obj == null)
                {
                    viewModel.UpdateItemsList.Add(new BaseModel { Id = cartIdLbl.Text, Quentity = quentity.ToString() });
                }
                else
                {
                    obj.Quentity = quentity.ToString();
                }

                try
                {
                    var currency = unitPriceLbl.Text.Split(' ')[1];
                    var total = Convert.ToDecimal(unitPriceLbl.Text.Split(' ')[0]);
                }
                catch (Exception)
                {

                }
                // Runs after every accepted change, carrying the whole UpdateItemsList to the view
                // model.
                viewModel.UpdateItemFromShoppingCartCommand.Execute(null);
            }
        }

        /// <summary>
        /// Increment counterpart of the handler above; starting from "2" the quantity becomes 3.
        /// The floor check passes for any starting quantity of 0 or more.
        /// </summary>
        void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            var cartIdLbl = ((((((sender as Frame).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Children.ElementAt(0) as Label);
            var quantityLbl = (((sender as Frame).Parent as StackLayout).Children.ElementAt(1) as Label);
            var unitPriceLbl = (((((((sender as Frame).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Children.ElementAt(2) as StackLayout).Children.ElementAt(2) as Label);
            var subtotalLbl = (((((((((((sender as Frame).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Parent as StackLayout).Parent as CollectionView).Parent as Grid)
                .Children.ElementAt(1) as StackLayout).Children.ElementAt(0) as StackLayout).Children.ElementAt(1) as Label);

            // A negative label value such as "-5" gives -4, which fails the check and changes
            // nothing.
            var quentity = Convert.ToInt32(quantityLbl.Text) + 1;
            if (quentity >= 1)
            {
                quantityLbl.Text = quentity.ToString();

                var obj = viewModel.UpdateItemsList.Where(g => g.Id == cartIdLbl.Text).FirstOrDefault();
                if (obj == null)
                {
                    viewModel.UpdateItemsList.Add(new BaseModel { Id = cartIdLbl.Text, Quentity = quentity.ToString() });
                }
                else
                {
                    obj.Quentity = quentity.ToString();
                }

                try
                {
                    var currency = unitPriceLbl.Text.Split(' ')[1];
                    var total = Convert.ToDecimal(unitPriceLbl.Text.Split(' ')[0]);
                }
                catch (Exception)
                {

                }
                viewModel.UpdateItemFromShoppingCartCommand.Execute(null);
            }
        }

        /// <summary>
        /// Button-based decrement. It walks the same path as the Frame version, except that the
        /// subtotal label is looked up under the outer Grid's child 2 instead of child 1.
        /// </summary>
        void Button_Clicked(object sender, EventArgs e)
        {
            var cartIdLbl = ((((((sender as Button).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Children.ElementAt(0) as Label);
            var quantityLbl = ((sender as Button).Parent as StackLayout).Children.ElementAt(1) as Label;
            var unitPriceLbl = (((((((sender as Button).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Children.ElementAt(2)
                as StackLayout).Children.ElementAt(2) as Label);
            var subtotalLbl = (((((((((((sender as Button).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Parent as StackLayout).Parent as CollectionView).Parent as Grid)
                .Children.ElementAt(2) as StackLayout).Children.ElementAt(0) as StackLayout).Children.ElementAt(1) as Label);

            // Same floor of 1: "1" gives 0 and the tap is ignored.
            var quentity = Convert.ToInt32(quantityLbl.Text) - 1;
            if (quentity >= 1)
            {
                quantityLbl.Text = quentity.ToString();

                // As in the other quantity handlers, one pending entry per Id is kept in
                // UpdateItemsList.
                var obj = viewModel.UpdateItemsList.Where(g => g.Id == cartIdLbl.Text).FirstOrDefault();
                if (obj == null)
                {
                    viewModel.UpdateItemsList.Add(new BaseModel { Id = cartIdLbl.Text, Quentity = quentity.ToString() });
                }
                else
                {
                    obj.Quentity = quentity.ToString();
                }
                try
                {
                    // The unit price text must be "amount currency", for example "12.50 USD",
                    // giving 12.50 and "USD". If it does not split that way or the amount does not
                    // parse, the exception is swallowed; the update command runs either way.
                    var currency = unitPriceLbl.Text.Split(' ')[1];
                    var total = Convert.ToDecimal(unitPriceLbl.Text.Split(' ')[0]);
                }
                catch (Exception)
                {

                }
                viewModel.UpdateItemFromShoppingCartCommand.Execute(null);
            }
        }

        /// <summary>
        /// Button-based increment, mirroring Button_Clicked apart from adding 1.
        /// </summary>
        void Button_Clicked_1(object sender, EventArgs e)
        {

            var cartIdLbl = ((((((sender as Button).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Children.ElementAt(0) as Label);
            var quantityLbl = ((sender as Button).Parent as StackLayout).Children.ElementAt(1) as Label;
            var unitPriceLbl = (((((((sender as Button).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Children.ElementAt(2)
                as StackLayout).Children.ElementAt(2) as Label);
            var subtotalLbl = (((((((((((sender as Button).Parent as StackLayout).Parent as Frame).Parent as StackLayout).Parent as Grid).Parent as StackLayout).Parent as CollectionView).Parent as Grid)
                .Children.ElementAt(2) as StackLayout).Children.ElementAt(0) as StackLayout).Children.ElementAt(1) as Label);

            var quentity = Convert.ToInt32(quantityLbl.Text) + 1;
            if (quentity >= 1)
            {
                quantityLbl.Text = quentity.ToString();

                var obj = viewModel.UpdateItemsList.Where(g => g.Id == cartIdLbl.Text).FirstOrDefault();
                if (obj == null)
                {
                    // The quantity is stored as text in the same format it was read from the
                    // label.
                    viewModel.UpdateItemsList.Add(new BaseModel { Id = cartIdLbl.Text, Quentity = quentity.ToString() });
                }
                else
                {
                    obj.Quentity = quentity.ToString();
                }
                try
                {
                    var currency = unitPriceLbl.Text.Split(' ')[1];
                    var total = Convert.ToDecimal(unitPriceLbl.Text.Split(' ')[0]);
                }
                catch (Exception)
                {

                }
                // Executes the update command with the current pending list, as the other quantity
                // handlers do.
                viewModel.UpdateItemFromShoppingCartCommand.Execute(null);
            }
        }

        /// <summary>
        /// The tapped StackLayout's first child must be the Label holding the product Id. PushAsync
        /// is not awaited and uses this page's own Navigation, not
        /// App.masterDetailPage.Detail.Navigation as checkout does.
        /// </summary>
        void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            var productIdLAb = ((sender as StackLayout).Children.ElementAt(0) as Label);
            Navigation.PushAsync(new ProductDetailsPage(productIdLAb.Text));
        }

    }
}
