/*
 * Shows one product's details through a ProductsViewModel and lets the user choose size, color,
 * picture and quantity, add the item to the cart, and open image and review popups. The
 * constructor stores the product id on the view model, and OnAppearing runs the load. Tap handlers
 * read ids from hidden labels inside tapped layouts, remember the previous selection in fields to
 * reset its visual state, and update the view model's option lists. Cart and review calls run on
 * background tasks, and their UI changes go back through Device.BeginInvokeOnMainThread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Nop.Core.Domain.Catalog;
using System.Web;
using Nop.Web.Models.Catalog;
using Xamarin.Forms.Xaml;
using Draderex.Helper;
using Draderex.ViewModels;
using Xamarin.Forms;
using Grand.Plugin.Misc.Mobile.Models;
using Rg.Plugins.Popup.Extensions;
namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailsPage : ContentPage
    {
        /// <summary>
        /// Each new page overwrites this static field, so it refers to the most recently
        /// constructed instance.
        /// </summary>
        public static Page page;
        ProductsViewModel viewModel;
        public ProductDetailsPage(string productId)
        {
            InitializeComponent();
            collcolor.ItemTemplate = new DataTemplate(CreateColorItem);
            collimages.ItemTemplate = new DataTemplate(CreateImageItem);
            SizeColl.ItemTemplate = new DataTemplate(CreateSizeItem);
            page = this;
            BindingContext = viewModel = new ProductsViewModel();
            stkFooter.Children.Add(new Draderex.Views.Controls.Footer(string.Empty, this));
            Title = viewModel.Title;
            // The id has to be set here, before OnAppearing runs the load command that depends on
            // it.
            viewModel.productId = productId;
            // This reads the view model's rate before the details have loaded; the rating is
            // refreshed later only after a review is added.
            ratingBar.Rating = viewModel.rate;
            // The main image and both collections get a third of the screen height minus 20; for a
            // screen height of 900 that is 280.
            img.HeightRequest = IniProperties.screenHeigth / 3-20;
            img.WidthRequest = IniProperties.screenWidth;
            collimages.HeightRequest = IniProperties.screenHeigth / 3 - 20;
            collcolor.HeightRequest = IniProperties.screenHeigth / 3 - 20;
          
            // The stored LanguageId is copied into the static WebApiServices.LanguageId, falling
            // back to 1 when the key is missing; a non-numeric stored value makes Convert.ToInt32
            // throw.
            object languageId; Application.Current.Properties.TryGetValue("LanguageId", out languageId); WebApiServices.LanguageId = languageId == null ? 1 : Convert.ToInt32(languageId.ToString());

            // Language id 1 lays the review stack out right-to-left and aligns it to the end;
            // every other id uses left-to-right and the start.
            if (WebApiServices.LanguageId == 1)
            {
                stackreview.HorizontalOptions = LayoutOptions.EndAndExpand;
                stackreview.FlowDirection = FlowDirection.RightToLeft;

            }
            else 
            {
                stackreview.HorizontalOptions = LayoutOptions.StartAndExpand;
                stackreview.FlowDirection = FlowDirection.LeftToRight;


            }



        }

        protected override void OnAppearing()
        {
            // Details load only while ProductDetailsModel is null, so coming back from a popup
            // keeps the loaded product, but the wishlist reloads on every appearance.
            if (viewModel.ProductDetailsModel == null)
            {
                viewModel.LoadProductDetailsCommand.Execute(null);
            }
            viewModel.LoadWishlistCommand.Execute(null);
            base.OnAppearing();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The cart call runs off the UI thread; toasts are posted back to the main thread.
            Task.Run(async () => {

                var qty =lblQuantity.Text;
                // The quantity goes in as the label's text, together with the attribute list built
                // up by the size selections.
                var result = WebApiServices.addToCart(1, viewModel.ProductDetailsModel,qty,viewModel.myProductAttributesList);

                // An Item2 of -1 means the add failed, and Item3 holds the messages separated by
                // commas. Out-of-stock lists in either language get a heading, and each comma
                // becomes a line break.
                if (result.Item2 == -1)
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        if (result.Item3.Contains("إنتهى من المخزن")||(result.Item3.Contains("Out of stock") && result.Item3.Contains(",")))
                        {
                            Toast.ShowError(Draderex.Resources.AppResources.pleasecorrectfollowingmistakes+":\n"+result.Item3.Replace(',','\n'));
                        }
                        else
                            Toast.ShowError(result.Item3.Replace(',', '\n'));
                    });

                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        Toast.ShowInfo(viewModel.ProductDetailsModel.Name+" "+Draderex.Resources.AppResources.producthasbeenaddedtocart);
                    });
                    // The icon refresh is started as a separate task and is not awaited.
                    Task.Run(() => {
                        WebApiServices.setIcon();
                        
                    });
                }


            });
        }

        /// <summary>
        /// Holds the previously selected size frame so its visual state can be set back to
        /// UnSelected.
        /// </summary>
        Frame lastElementSelected = null;

        private void TapGestureRecognizer_Tapped_selectSize(object sender, EventArgs e)
        {
            // The tapped StackLayout must have the option id label as its first child and the
            // frame as its second, or the casts throw.
            var idHoleder = ((Label)((StackLayout)sender).Children.ElementAt<View>(0));
            var frame = ((Frame)((StackLayout)sender).Children.ElementAt<View>(1));

            if (lastElementSelected != null)
            {

                VisualStateManager.GoToState(lastElementSelected, "UnSelected");
            }

            VisualStateManager.GoToState((Frame)((StackLayout)sender).Children.ElementAt<View>(1), "Selected");
            lastElementSelected = ((Frame)((StackLayout)sender).Children.ElementAt<View>(1));



            // Only the entries whose Item2 equals the tapped id are checked, and all others are
            // unchecked, so the attribute list reflects the latest tap.
            foreach (Tuple<View, string> rb in viewModel.radioButtonsList)
            {
                if (rb.Item2 == idHoleder.Text)
                {
                    ((CheckboxWrapper)rb.Item1).Checked = true;
                    Device.BeginInvokeOnMainThread(() => {
                        frame.BackgroundColor = Color.FromHex("#f58220");
                    });
                }
                else
                {
                    ((CheckboxWrapper)rb.Item1).Checked = false;

                }
            }
        }


        Frame lastElementSelectColor = null;
        StackLayout lastElementSelectImage = null;
        private void TapGestureRecognizer_Tapped_selectColor(object sender, EventArgs e)
        {
            // In a color item the first label holds the color id and the second holds a picture
            // id; the highlighted frame is the sender's parent.
            var idHoleder = ((Label)((StackLayout)sender).Children.ElementAt<View>(0));
            var PictureidHoleder = ((Label)((StackLayout)sender).Children.ElementAt<View>(1));
            Frame frame = ((Frame)((StackLayout)sender).Parent);

            if (lastElementSelectColor != null)
            {

                VisualStateManager.GoToState(lastElementSelectColor, "UnSelected");
            }

            VisualStateManager.GoToState((Frame)((StackLayout)sender).Parent, "Selected");
            lastElementSelectColor = ((Frame)((StackLayout)sender).Parent);

            // A picture id above 0 makes the main image and the picture collection switch to the
            // picture whose string PictureId equals the label text.
            if (Convert.ToInt32(PictureidHoleder.Text) > 0)


            {

                var pic = viewModel.ProductDetailsModel.PictureModels.Where(s=>s.PictureId== PictureidHoleder.Text).FirstOrDefault();
                collimages.SelectedItem = pic;
                img.Source = pic.FullSizeImageUrl;
            }

            // The color id is matched against ColorList, and the first match, or null, becomes the
            // color list's selected item.
            Device.BeginInvokeOnMainThread(() => {
                var colorId= Convert.ToInt32(idHoleder.Text);
                frame.BackgroundColor = Color.FromHex("#f58220");
                viewModel.colorListView.SelectedItem = viewModel.ColorList.Where(x => x.Id == colorId).FirstOrDefault();
            });

        }


        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // For thumbnails, the tapped StackLayout itself is highlighted, and its first child
            // label holds the picture id.
            var idHoleder = ((Label)((StackLayout)sender).Children.ElementAt<View>(0));
            StackLayout thumbnailStack = ((StackLayout)sender);

            if (lastElementSelectImage != null)
            {

                VisualStateManager.GoToState(lastElementSelectImage, "UnSelected");
            }

            VisualStateManager.GoToState((StackLayout)sender, "Selected");
            lastElementSelectImage = ((StackLayout)sender);
            thumbnailStack.BackgroundColor = Color.FromHex("#f58220");


            // As with colors, only ids above 0 change the displayed picture, using the same string
            // comparison on PictureId.
            if (Convert.ToInt32(idHoleder.Text) > 0)


            {
                var pic = viewModel.ProductDetailsModel.PictureModels.Where(s => s.PictureId == idHoleder.Text).FirstOrDefault();
                collimages.SelectedItem = pic;
                img.Source = pic.FullSizeImageUrl;
            }
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // Toggles the extra details and switches the label text and arrow icon to match the
            // new state.
            if(stackdetails.IsVisible)
            {

                stackdetails.IsVisible = false;
                moreLess.Text = Draderex.Resources.AppResources.more;
                plusmin.Source = "downorange.png";
            }
            else if(!stackdetails.IsVisible)
            {
                stackdetails.IsVisible = true;
                moreLess.Text = Draderex.Resources.AppResources.less;
                plusmin.Source = "uporange.png";
            }
        }

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            // The quantity lives only in the label text and is parsed on each press.
            lblQuantity.Text =(Convert.ToInt32(lblQuantity.Text) + 1).ToString() ;
        }

        private void Button_Clicked_2(object sender, EventArgs e)
        {
            // The quantity never drops below 1: a value of 3 becomes 2, and a value of 1 stays 1.
            if (Convert.ToInt32(lblQuantity.Text) > 1)
            {
                lblQuantity.Text = (Convert.ToInt32(lblQuantity.Text) - 1).ToString();
            }
            
        }

        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            // The popup receives the current main image source as a string.
            await Navigation.PushPopupAsync(new DisplayImagePopupPage(img.Source.ToString()));

        }

        private async Task<bool> waitForReviewToSubmit()
        {
            // The popup gets this completion source, and the method returns only after the popup
            // sets a result on it.
            var tcs = new TaskCompletionSource<bool>();

            await Navigation.PushPopupAsync(new AddReviewPopupPage(tcs, viewModel.ProductDetailsModel.Id.ToString()));

            return await tcs.Task;


        }

        private async void TapGestureRecognizer_Tapped_AddReview(object sender, EventArgs e)
        {

            // After a successful review, the product is fetched again in the background so the
            // rating bar and review count show the new totals.
            if (await waitForReviewToSubmit() == true)
            {
                Helper.Toast.ShowInfo(Draderex.Resources.AppResources.productreviewadded);
                Task.Run(() => {
                    ProductDetailsMobileModel product = WebApiServices.getProductById(viewModel.ProductDetailsModel.Id.ToString());

                    Device.BeginInvokeOnMainThread(() => {

                        // The average is computed from the freshly fetched review overview, not
                        // from the view model's stored rate.
                        ratingBar.Rating = ProductsViewModel.AverageRating(product.ProductReviewOverview);
                        ratingLabel.Text = product.ProductReviewOverview.TotalReviews.ToString();
                        
                    });

                });

            }

        }

        private void TapGestureRecognizer_Tapped_AllReviews(object sender, EventArgs e)
        {
            // The popup push is not awaited, so the handler returns immediately.
            Navigation.PushPopupAsync(new ReviewListPopupPage(viewModel.ProductDetailsModel.Id.ToString()));

        }
    }
}
