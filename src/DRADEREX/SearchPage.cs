/*
 * Builds a search screen as a three-row grid: an InnerHeader on top, a grey panel with a search
 * bar and checkbox rows in the middle, and a Footer at the bottom. The search bar's command checks
 * for keyword text and a checked search type. It then pushes a ProductsPage for the keyword, but
 * only when the product checkbox is checked; if a check fails it shows an error toast instead. A
 * non-empty category id adds a checkbox that switches the placeholder between the category name
 * and the app-wide text. Each constructed instance is stored in the static page field, and
 * OnAppearing focuses the bar.
 */
using System;
using Draderex.Helper;
using Draderex.Resources;
using Draderex.Views.Controls;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace Draderex
{
    /// <summary>
    /// The search state lives in the fields and checkbox wrappers below, which the constructor sets
    /// up and the search handlers read.
    /// </summary>
    class SearchPage : ContentPage
    {
        SearchBar sb;
        Page root;
        Helper.CheckboxWrapper searchInCategoryCheckBox;
        /// <summary>
        /// Both category fields come from the constructor arguments, which default to empty
        /// strings.
        /// </summary>
        string searchInCategoryId;
        /// <summary>
        /// Any search that passes the checks overwrites this with the localized "All" text. The
        /// placeholder handler reads this field, so toggling the category box after a search shows
        /// that text.
        /// </summary>
        string searchInCategoryName;
        Helper.CheckboxWrapper searchInProductCheckBox;
        Helper.CheckboxWrapper searchBransCheckBox;
        /// <summary>
        /// Holds the most recently constructed SearchPage; each new instance replaces the previous
        /// one.
        /// </summary>
        public static Page page;
        public SearchPage(string searchInCategoryName = "", string searchInCategoryId = "")
        {
            page = this;
            var grid = new Grid();
            // The two star rows split the leftover height equally between header and footer, and
            // the Auto middle row takes only the height its content needs.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Title = "Draderex";
            NavigationPage.SetHasNavigationBar(this, false);
            this.searchInCategoryId = searchInCategoryId;
            this.searchInCategoryName = searchInCategoryName;

            StackLayout container = new StackLayout()
            {
                BackgroundColor = Color.FromHex("#e2e2e2")
            };

            StackLayout searchBarLayout = new StackLayout();
            searchBarLayout.Padding = new Thickness(10);
            container.Children.Add(searchBarLayout);


            sb = new SearchBar();
            object langVal;
            bool isGetLang;
            // A missing key leaves langVal null, which falls to Start. A stored value whose string
            // form is "2" aligns text End, and any other value aligns Start.
            isGetLang = App.Current.Properties.TryGetValue("LanguageId", out langVal);
            if (langVal != null)
            {
                if (langVal.ToString() == "2")
                {
                    sb.HorizontalTextAlignment = TextAlignment.End;
                }else
                {
                    sb.HorizontalTextAlignment = TextAlignment.Start;
                }
            }
            else
            {
                sb.HorizontalTextAlignment = TextAlignment.Start;
            }
            
            sb.HeightRequest = 40;
            sb.BackgroundColor = Color.White;
            // Builds the cancel button color from the three components of the tintColor tuple.
            sb.CancelButtonColor = Color.FromRgb(IniProperties.tintColor.Item1, IniProperties.tintColor.Item2, IniProperties.tintColor.Item3);
            
            
            sb.Placeholder = AppResources.searchin + " " + AppResources.Draderex + "...";
            sb.SearchCommand = new Xamarin.Forms.Command(() =>
            {
                if (!String.IsNullOrEmpty(sb.Text))
                {
                    // At least one search type must be checked, otherwise the user gets the
                    // select-type toast.
                    if(searchBransCheckBox.Checked || searchInProductCheckBox.Checked)
                    {
                        searchInCategoryName = AppResources.All;
                        // The type follows a fixed order. Brand alone gives 4, product alone gives
                        // 1, and both checked also gives 1 because the product test runs last.
                        int type = 0;
                        if (searchBransCheckBox.Checked)
                        {
                            type = 4;
                        }
                        if (searchInProductCheckBox.Checked)
                        {
                            type = 1;
                        }
                        // Only type 1 navigates. Type 4 leaves the method without navigating and
                        // without a toast.
                        if (type != 4)
                        {
                            // The pushed page gets a category model whose Name is the localized
                            // search-result text followed by the keyword, and the keyword is also
                            // passed as its own argument.
                            this.Navigation.PushAsync(new Views.ProductsPage(1, new Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel() { Name = AppResources.searchresult + " " + sb.Text }, 20, 0, sb.Text, false, true));
                        }
                        
                    }
                    else
                    {
                        Toast.ShowError(AppResources.pleaseselectsearchtype);
                    }
                    
                    
                }
                else
                {
                    Toast.ShowError(AppResources.pleaseenterkeyword);
                }
            });
            sb.CancelButtonColor = Color.FromRgb(IniProperties.tintColor.Item1, IniProperties.tintColor.Item2, IniProperties.tintColor.Item3);
            searchBarLayout.Children.Add(sb);

            // The category row is built only when a category id was supplied.
            if(!string.IsNullOrEmpty(searchInCategoryId))
            {
                searchInCategoryCheckBox = new Helper.CheckboxWrapper();
                // The handler is attached before Checked is set to true below, so that assignment
                // goes through any change notification the wrapper raises.
                searchInCategoryCheckBox.CheckedChanged += (s, e) => {
                    if (searchInCategoryCheckBox.Checked)
                    {
                        sb.Placeholder = AppResources.searchin + " " + this.searchInCategoryName + "...";
                    }
                    else
                    {
                        sb.Placeholder = AppResources.searchin + " " + AppResources.Draderex + "...";
                    }
                };
                searchInCategoryCheckBox.Checked = true;
                Label searchInCategoryLabel = new Label();
                searchInCategoryLabel.Text = AppResources.searchin + " " + this.searchInCategoryName;
                searchInCategoryLabel.TextColor = Color.Black;

                searchInCategoryLabel.VerticalOptions = LayoutOptions.Center;
                var tapGestureRecognizer = new TapGestureRecognizer();
                // Tapping the label toggles the checkbox, so the label text acts as part of the
                // control.
                tapGestureRecognizer.Tapped += (s, e) => {
                    searchInCategoryCheckBox.Checked = !searchInCategoryCheckBox.Checked;
                };
                searchInCategoryLabel.GestureRecognizers.Add(tapGestureRecognizer);
                var searchincategoryLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal
                };
                searchincategoryLayout.Children.Add(searchInCategoryCheckBox);
                searchincategoryLayout.Children.Add(searchInCategoryLabel);
                searchBarLayout.Children.Add(searchincategoryLayout);
            }


            searchInProductCheckBox = new Helper.CheckboxWrapper();
            searchInProductCheckBox.Checked = true;
            // The box is disabled, so only taps on its label change its state.
            searchInProductCheckBox.IsEnabled = false;
            Label searchInProductLabel = new Label();
            searchInProductLabel.Text = AppResources.searchproduct;
            searchInProductLabel.TextColor = Color.Black;

            searchInProductLabel.VerticalOptions = LayoutOptions.Center;
            var tapGesture = new TapGestureRecognizer();
            // A tap flips the product box and then queues the brand box to be cleared on the main
            // thread. Tapping while the box is checked leaves both boxes unchecked, and the next
            // search shows the select-type toast.
            tapGesture.Tapped += (s, e) => {
                searchInProductCheckBox.Checked = !searchInProductCheckBox.Checked;
                Device.BeginInvokeOnMainThread(() =>
                {
                    searchBransCheckBox.Checked = false;
                });
                
            };
            searchInProductLabel.GestureRecognizers.Add(tapGesture);
            var searchInProductLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };
            searchInProductLayout.Children.Add(searchInProductCheckBox);
            searchInProductLayout.Children.Add(searchInProductLabel);

            // The brand box starts unchecked and disabled, so its label tap is the only way to
            // change it.
            searchBransCheckBox = new Helper.CheckboxWrapper();
            
            Label searchInBrandsLabel = new Label();
            searchInBrandsLabel.Text = AppResources.searchbrands;
            searchInBrandsLabel.TextColor = Color.Black;
            searchBransCheckBox.IsEnabled = false;
            searchInBrandsLabel.VerticalOptions = LayoutOptions.Center;
            var searchInBrandsTapGestore = new TapGestureRecognizer();
            // This mirrors the product tap: it flips the brand box, then clears the product box on
            // the main thread.
            searchInBrandsTapGestore.Tapped += (s, e) => {
                searchBransCheckBox.Checked = !searchBransCheckBox.Checked;
                Device.BeginInvokeOnMainThread(() =>
                {
                    searchInProductCheckBox.Checked = false;
                });

            };
            searchInBrandsLabel.GestureRecognizers.Add(searchInBrandsTapGestore);
            var searchInBrandsLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };
            searchInBrandsLayout.Children.Add(searchBransCheckBox);
            searchInBrandsLayout.Children.Add(searchInBrandsLabel);
            // The product row is added after the optional category row, so it sits below it in the
            // panel.
            searchBarLayout.Children.Add(searchInProductLayout);

            // The header, content panel and footer fill grid rows 0, 1 and 2 of the single column.
            grid.Children.Add(new InnerHeader(), 0, 0);
            grid.Children.Add(container, 0, 1);
            grid.Children.Add(new Footer("", this), 0, 2);
            Content = grid;
            
        }
        /// <summary>
        /// This handler runs the same checks as the search command. Here the title text passes
        /// through strings.get and the model's Id is set to an empty string.
        /// </summary>
        void SearchButton_Clicked(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(sb.Text))
            {
                if (searchBransCheckBox.Checked || searchInProductCheckBox.Checked)
                {
                    searchInCategoryName = AppResources.All;
                    int type = 0;
                    if (searchBransCheckBox.Checked)
                    {
                        type = 4;
                    }
                    if (searchInProductCheckBox.Checked)
                    {
                        type = 1;
                    }
                    if (type != 4)
                    {
                        this.Navigation.PushAsync(new Views.ProductsPage(1, new Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel() { Name = strings.get(AppResources.searchresult) + " " + sb.Text, Id = "" }, 20, 0, sb.Text, false, true));
                    }

                }
                else
                {
                    Toast.ShowError(AppResources.pleaseselectsearchtype);
                }
            }
            else
            {
                Toast.ShowError(AppResources.pleaseenterkeyword);
            }
        }

        /// <summary>
        /// Closes the top popup on the popup navigation stack.
        /// </summary>
        void CancelButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Gives the search bar input focus each time the page appears, not only the first
            // time.
            sb.Focus();
        }
    }


}
