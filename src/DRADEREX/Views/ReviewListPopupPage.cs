/*
 * Shows a product's reviews in a popup: the page first shows only a spinner, then a background
 * task fetches the reviews for the stored product id and builds the whole layout off the UI
 * thread. The header, the count line, one grid per review (or a no-reviews label) and a back
 * button are wrapped in a ScrollView and swapped in as the page content on the main thread.
 * prepareReviewLayout turns each review into a grid. Both the back button and the error path close
 * the popup through PopPopupAsync.
 */
using System;
using System.Linq;
using Draderex.Helper;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Draderex.Views
{
    class ReviewListPopupPage : PopupPage
    {
        string productId;
        public ReviewListPopupPage(string productId)
        {
            this.productId = productId;
            Padding = new Thickness(30);
    
            // The spinner stays as the only content until the background task replaces it, so the
            // popup opens without waiting for the fetch.
            var progress = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true
            };
            this.Content = progress;

            // Runs the fetch and the layout building on a thread-pool thread, and only the final
            // Content assignment is sent back to the main thread.
            System.Threading.Tasks.Task.Run(async () =>
            {
                var content = new StackLayout { Padding =15,BackgroundColor=Color.White};
                System.Collections.Generic.List<Nop.Web.Models.Catalog.ProductReviewModel> reviews;
                try
                {
                    // getReviews runs synchronously inside the task, so any exception it throws
                    // reaches the catch below.
                    reviews = Helper.WebApiServices.getReviews(productId);
                }
                catch (Exception)
                {
                    // A failed fetch shows an error and closes the popup rather than leave the spinner.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Toast.ShowError(Draderex.Resources.AppResources.happen);
                        Navigation.PopPopupAsync();
                    });
                    return;
                }

                var headerDescription = new StackLayout { 
                    Orientation = StackOrientation.Horizontal, 
                    Spacing = 2 
                };

                var customerLabel = new Label { 
                    FontSize = 18,
                    Text = Draderex.Resources.AppResources.customer, 
                    HorizontalOptions = LayoutOptions.Start ,
                    TextColor = Color.FromHex("#054427")
                };

                var reviewLabel = new Label
                {
                    FontSize = 18,
                    FontAttributes= FontAttributes.Bold,
                    Text = Draderex.Resources.AppResources.Reviews,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.Black
                };


                // The count comes before the localized title: three reviews give "(3) " followed
                // by the reviewtitle text.
                var reviewCountLabel = new Label { 
                    TextColor=Color.Black , 
                    Text="("+reviews.Count+") "+Draderex.Resources.AppResources.reviewtitle, 
                    HorizontalOptions = LayoutOptions.Start, 
                    Margin=new Thickness(0,15,0,15)
                    
                };


                headerDescription.Children.Add(customerLabel);
                headerDescription.Children.Add(reviewLabel);
                content.Children.Add(headerDescription);
                content.Children.Add(reviewCountLabel);

                // An empty list gets a centred notice; otherwise one grid per review is appended
                // in list order.
                if (reviews.Any() == false)
                {
                    content.Children.Add(new Label { Text = Draderex.Resources.AppResources.thisproducthasnoreviews, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize= 16 });
                }
                else
                {
                    foreach (var review in reviews)
                    {
                        content.Children.Add(prepareReviewLayout(review));
                    }
                }

                var button = new BorderButton
                {
                    Text = Draderex.Resources.AppResources.backtoproduct,
                    WidthRequest = 200,
                    HeightRequest = 50,
                    CornerRadius = 5,
                    FontFamily = "MyAwesomeCustomFont",
                    VerticalOptions=LayoutOptions.EndAndExpand,
                    HorizontalOptions=LayoutOptions.Center

                };


                button.Clicked += CancelButton_Clicked;
                button.TextColor = Color.White;
                button.BackgroundColor = Color.FromHex("#f58220");
                content.VerticalOptions = LayoutOptions.FillAndExpand;
                content.Children.Add(button);
                var scroll = new ScrollView { Content = content };

                // This assignment is the only step that touches the live page, so it runs on the
                // main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Content = scroll;
                });
      
            });

        }

        /// <summary>
        /// Lays out one review as a single-column grid with five auto-height rows: the reviewer
        /// line, the title, the text, the star rating and a separator.
        /// </summary>
        Grid prepareReviewLayout(Nop.Web.Models.Catalog.ProductReviewModel review)
        {
            var grid = new Grid();

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


            var reviewerDescription = new Label { TextColor = Color.Black};
          
            reviewerDescription.Text = Draderex.Resources.AppResources.by+" "+ review.CustomerName + " ...."+Draderex.Resources.AppResources.on+" " + review.WrittenOnStr;
            reviewerDescription.TextColor = Color.Black;
            reviewerDescription.FontSize = 16;
    
            // Children.Add(view, left, right, top, bottom) spans column 0 to 1 and row 0 to 1,
            // which is the first cell. Each later add moves the row range down by one.
            grid.Children.Add(reviewerDescription, 0,1, 0, 1);

            var title = new Label { TextColor=Color.Black};
            title.Text = review.Title;
            title.FontSize = 14;
            title.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(title, 0, 1, 1, 2);

            var reviewDesc = new Label { TextColor = Color.Black };
            reviewDesc.Text = review.ReviewText;
            reviewDesc.FontSize = 14;
            grid.Children.Add(reviewDesc, 0, 1, 2, 3);


            var rating = new Messier16.Forms.Controls.RatingBar
            {
                FillColor = Color.FromHex("#faa21b"),
                MaxRating = 5,
                HeightRequest = 20,
            };

            // On Android the bar keeps its default star images at width 100. Other platforms get a
            // wider bar, explicit star images and a shift.
            if (Device.RuntimePlatform == Device.Android)
            {
                rating.WidthRequest = 100;
            }
            else
            {
          
                rating.WidthRequest = 130;
                rating.Image = "star_outline_big.png";
                rating.FilledImage = "star_big.png";
                // Slides the bar 12 units to the left over 5000 ms. The animation task is not
                // awaited, so the grid is returned while it runs.
                rating.TranslateTo(-12, 0, 5000);
            }


            rating.HorizontalOptions = LayoutOptions.Start;
            rating.VerticalOptions = LayoutOptions.Center;
            rating.Rating = review.Rating;
            // Disabled so the stars only show the review's rating and can't be changed by taps.
            rating.IsEnabled = false;
           
            grid.Children.Add(rating, 0, 1, 3, 4);

            // A one-unit light gray BoxView in the last row separates this review from the next
            // one.
            grid.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor =Color.LightGray}, 0, 1, 4, 5);
            return grid;
        }



        /// <summary>
        /// Closes the popup without awaiting the pop, as the error path also does.
        /// </summary>
        void CancelButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();

        }
    }
}
