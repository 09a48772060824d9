/*
 * Builds a popup form for a product review, with a title entry, a text editor and a five-star
 * rating bar, and reports the outcome through the TaskCompletionSource the caller passes in. A
 * caller can await that task: Cancel sets it to false, and a successful submission sets it to
 * true, each just before the popup is popped. Submission checks the three inputs and posts the
 * review with WebApiServices.addReview off the UI thread. Alerts, toasts and navigation are sent
 * back to the main thread.
 */
using System;
using System.Threading.Tasks;
using Draderex.Helper;
using Draderex.Resources;
using Messier16.Forms.Controls;
using Newtonsoft.Json.Linq;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Draderex
{
    class AddReviewPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        string productId;

        Entry reviewTitleEntry;
        Editor reviewText;
        RatingBar ratingBar;
        /// <summary>
        /// Shared with the caller, which learns from it whether a review was added. TrySetResult is
        /// used, so a second completion from a later tap does nothing instead of throwing.
        /// </summary>
        TaskCompletionSource<bool> reviewAddingCompletionTask;

        public AddReviewPopupPage (TaskCompletionSource<bool> reviewAddingCompletionTask, string productId)
        {
            this.productId = productId;
            this.reviewAddingCompletionTask = reviewAddingCompletionTask;


            // Keeps the form 30 units away from every edge of the screen.
            this.Padding = 30;
            StackLayout outerWrap;

            ScrollView sw = new ScrollView()
            {
                Content = outerWrap = new StackLayout()
                {
                    Padding = 15,
                    BackgroundColor = Color.White
                }
            };

            var revtitle = new Label { Text = AppResources.reviewtitle+": ", TextColor = Color.Black };
            reviewTitleEntry = new Entry();

            var revtext = new Label { Text = AppResources.reviewtext + ": ", TextColor = Color.Black };
            reviewText = new Editor()
            {
                HeightRequest = 100,
                BackgroundColor = Color.White,
            };

            // The 1-unit padding on a light gray layout around the white editor draws a thin gray
            // border. This wrapper is added only on iOS, further down.
            var twrap = new StackLayout()
            {
                BackgroundColor = Color.LightGray,
                Padding=1,
                Children = {
                        { reviewText }
                }
            };

            Label revRatingLabel = new Label()
            {
                Text = AppResources.rating+": ",
                TextColor = Color.Black
            };

            ratingBar = new RatingBar() { Margin = 0 };
            ratingBar.FillColor = Color.FromHex("#f0ad4e");
            ratingBar.MaxRating = 5;

            ratingBar.HeightRequest = 20;
            // On Android the bar is narrower and keeps the control's default star images. Other
            // platforms get a wider bar with the larger outline and filled star images.
            if(Device.RuntimePlatform == Device.Android)
            {
                ratingBar.WidthRequest = 100;
            }
            else
            {
                ratingBar.WidthRequest = 130;
                ratingBar.Image = "star_outline_big.png";
                ratingBar.FilledImage = "star_big.png";
            }
            ratingBar.HorizontalOptions = LayoutOptions.Start;
            ratingBar.VerticalOptions = LayoutOptions.Center;

            StackLayout starwrapper = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    { revRatingLabel },
                    { ratingBar }
                }
            };

            Button btncancel = new BorderButton()
            {
                Text = AppResources.Cancel,
                TextColor= Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 5,
                BackgroundColor = Color.FromHex("#f58220")
            };
            btncancel.Clicked += CancelButton_Clicked;

            var btnsubmit = new BorderButton()
            {
                Text = AppResources.sumbit,
                CornerRadius=5                
            };
            btnsubmit.TextColor = Color.White;
            btnsubmit.BackgroundColor = Color.FromHex("#f58220");
            btnsubmit.VerticalOptions = LayoutOptions.Center;
            btnsubmit.HorizontalOptions = LayoutOptions.EndAndExpand;
            btnsubmit.CornerRadius = 5;
            btnsubmit.Clicked += SubmitReviewButton_Clicked;


            var buttonSpace = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin=10,
                Children =
                {
                    btncancel,
                    btnsubmit
                }
            };

            outerWrap.Children.Add(revtitle);
            outerWrap.Children.Add(reviewTitleEntry);

            outerWrap.Children.Add(revtext);

            if (Device.RuntimePlatform == Device.iOS)
            {
                outerWrap.Children.Add(twrap);//iOS Editor doesn't get borders. work around
            }
            else
            {
                // Other platforms add the editor directly, without the gray border wrapper.
                outerWrap.Children.Add(reviewText);
            }

            outerWrap.Children.Add(starwrapper);
            outerWrap.Children.Add(buttonSpace);
            // Only the scroll view becomes the page content, so a form taller than the screen can
            // scroll.
            this.Content = sw;
        }

        /// <summary>
        /// Returns at once. The work is queued with Task.Run and not awaited, so validation, the
        /// network call and result handling all run after the click event has finished.
        /// </summary>
        async void SubmitReviewButton_Clicked(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                // A missing title or text, or a rating of 0 (no star chosen), stops submission
                // with an alert. The task is left uncompleted and the popup stays open for another
                // try.
                if (String.IsNullOrEmpty(reviewTitleEntry.Text) ||
                    String.IsNullOrEmpty(reviewText.Text) ||
                    ratingBar.Rating == 0)
                {
                    Device.BeginInvokeOnMainThread(() => DisplayAlert("", AppResources.fillallinfo, AppResources.Ok));
                    return;
                }

                // A blocking call on the background thread; the string it returns decides the
                // branch below.
                string resut = WebApiServices.addReview(productId, reviewTitleEntry.Text, reviewText.Text, ratingBar.Rating);

                // An empty result counts as success: the task completes with true and the popup
                // closes with animation. Any other text is shown as an error toast, and the user
                // can edit the form and submit again.
                if (resut == "")
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        reviewAddingCompletionTask.TrySetResult(true);
                        Navigation.PopPopupAsync(true);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Toast.ShowError(resut);
                    });
                }
            });
        }
        /// <summary>
        /// Completes the caller's task with false before closing, so a caller awaiting it is not
        /// left waiting.
        /// </summary>
        void CancelButton_Clicked(object sender, EventArgs e)
        {
            reviewAddingCompletionTask.TrySetResult(false);
            Navigation.PopPopupAsync(true);
        }
    }
}
