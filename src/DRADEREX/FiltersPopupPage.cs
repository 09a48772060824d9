/*
 * Builds a right-side filter panel from a flat list of specification-attribute options and a price
 * slider, and writes the chosen filters into static state on ProductsViewModel. The options are
 * grouped by attribute id. Each group gets a gray heading and one checkbox row per option, and
 * every checkbox is paired with its option id in radioButtonsList. Checkboxes whose ids are
 * already in ProductsViewModel.filteredSpecIds start checked, and the slider starts at the stored
 * price bounds. Nothing is saved until Apply, which rebuilds the selection from radioButtonsList,
 * calls refresh on ProductsPage.page and closes the popup; the close button pops without saving.
 */
using Draderex.CustomControl;
using Draderex.Helper;
using Draderex.Models;
using Draderex.Resources;
using Draderex.ViewModels;
using Draderex.Views;
using Draderex.Views.Controls;
using Grand.Plugin.Misc.Mobile.Models;
using Messier16.Forms.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace Draderex
{
    /// <summary>
    /// Side panel of filters. Options of one specification attribute behave as a radio group. The
    /// price range slider's bounds reach ProductsViewModel only when the filters are applied.
    /// </summary>
    class FiltersPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        double StepValue;
        public bool isSearchPage { get; set; }
        StackLayout wrapper;
        RangeSliderEffectRender rangeslider;
        /// <summary>
        /// Pairs each checkbox with its option id as a string. Both the pre-check loop and Apply
        /// scan this list and parse the id with int.Parse, which throws on text that is not an
        /// integer.
        /// </summary>
        List<Tuple<View, string>> radioButtonsList;
        /// <summary>
        /// These start as the stored bounds, so a thumb that is never moved leaves its bound
        /// unchanged on Apply. That includes a null bound, which the slider only displays as 0 or
        /// 2000.
        /// </summary>
        decimal? minPrice = ProductsViewModel.MinPrice, maxPrice = ProductsViewModel.MaxPrice;
        public FiltersPopupPage(List<SpecificationAttributeOptionFilterModel> filters, bool isSearchPage)
        {
            // A left padding of half the screen width pushes the content into the right half.
            // Together with the move animation from the right, this makes the popup a side panel.
            this.Padding = new Thickness(IniProperties.screenWidth / 2, 0, 0, 0);
            this.Animation = new MoveAnimation(MoveAnimationOptions.Right, MoveAnimationOptions.Right);

            this.isSearchPage = isSearchPage;

            ScrollView sw = new ScrollView()
            {
                Content = wrapper = new StackLayout()
                {
                    BackgroundColor = Color.White,
                    Padding = 10
                },
                BackgroundColor = Color.White
            };

            var cancelBtn = new ImageButton()
            {
                BackgroundColor = Color.Transparent,
                Source = "Close.png",
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            cancelBtn.Clicked += CancelButton_Clicked;

            wrapper.Children.Add(
                    new StackLayout()
                    {
                        Padding = new Thickness(0, 8, 10, 8),
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                                new Label
                                {
                                    Text = AppResources.filter,
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    FontAttributes = FontAttributes.Bold,
                                     TextColor = Color.Black,
                                    FontSize =26
                                },
                                cancelBtn
                        }
                    });

            // Groups keep the order in which each attribute id first appears in filters. Each
            // heading takes its name from the group's first option.
            List<IGrouping<string, SpecificationAttributeOptionFilterModel>> groupedFilters = filters.GroupBy(x => x.SpecificationAttributeId).ToList();
            radioButtonsList = new List<Tuple<View, string>>();
            foreach (var group in groupedFilters)
            {
                var title = new Label()
                {
                    Text = group.First().SpecificationAttributeName + ":",
                    FontSize = 18,
                    TextColor = Color.Black
                };

                wrapper.Children.Add(new Frame
                {
                    BackgroundColor = Color.FromHex("#efeded"),
                    Content = title,
                    HorizontalOptions = LayoutOptions.Fill,
                    Padding = 5,
                    HasShadow = false
                });

                // Holds only this group's checkboxes. The closure below captures it, so checking
                // one option clears the others of the same attribute and leaves other groups
                // alone.
                List<CheckboxWrapper> radioButtons = new List<CheckboxWrapper>();
                foreach (var filterModel in group)
                {
                    var radioButton = new CheckboxWrapper
                    {
                        VerticalOptions = LayoutOptions.Center
                    };


                    // radioButton is declared inside the loop, so each handler captures its own
                    // checkbox rather than the last one created.
                    radioButton.CheckedChanged += (s, e) =>
                    {
                        Check_changed(s, e, radioButton, radioButtons);
                    };

                    radioButtonsList.Add(new Tuple<View, string>(radioButton, filterModel.SpecificationAttributeOptionId));

                    var label = new Label
                    {
                        VerticalOptions = LayoutOptions.Center,
                        Text = filterModel.SpecificationAttributeOptionName.ToString(),
                        TextColor = Color.Black
                    };
                    // Tapping the option's label flips its checkbox, so the text works as a tap
                    // target too.
                    var tgrOnItemTitle = new TapGestureRecognizer();
                    tgrOnItemTitle.Tapped += (s, e) =>
                    {
                        RadioButtonItemTitleTapped_Tapped2(s, e, radioButton);
                    };
                    label.GestureRecognizers.Add(tgrOnItemTitle);

                    StackLayout row = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal
                    };
                    row.Children.Add(radioButton);
                    radioButtons.Add(radioButton);

                    row.Children.Add(label);

                    wrapper.Children.Add(row);
                }

                // Runs once per group over every pair added so far, so checkboxes from earlier
                // groups are visited again. Setting Checked on a stored id here goes through the
                // same CheckedChanged handler as a user tap.
                foreach (var itme in radioButtonsList)
                {
                    if (ProductsViewModel.filteredSpecIds.Contains(int.Parse(itme.Item2)))
                    {
                        if (itme.Item1.GetType() == typeof(CheckboxWrapper))
                            ((CheckboxWrapper)itme.Item1).Checked = true;
                    }
                }
            }
            //begin price filter
            rangeslider = new RangeSliderEffectRender()
            {
                MinimumValue = 0,
                MaximumValue = 2000,
                LowerValue = (float)(ProductsViewModel.MinPrice ?? 0),
                UpperValue = (float)(ProductsViewModel.MaxPrice ?? 2000),
                ShowTextAboveThumbs = true,
                ActiveColor = Color.Black
            };
            // The slider handlers keep the moved bounds for Apply; closing the popup drops them.
            rangeslider.LowerValueChanged += RangeSliderOnLowerValueChanged;
            rangeslider.UpperValueChanged += RangeSliderOnUpperValueChanged;
            var priceTitle = new StackLayout();
            var title2 = new Label
            {
                Text = AppResources.priceFilter + " :",
                FontSize = 18,
                TextColor = Color.Black
            };
            priceTitle.Children.Add(new Frame
            {
                BackgroundColor = Color.FromHex("#efeded"),
                Content = title2,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = 5,
                HasShadow = false
            });

            priceTitle.Children.Add(rangeslider);
            // The price block goes after all attribute groups, just above the Apply button.
            wrapper.Children.Add(priceTitle);
            //end price filter

            var sp = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Margin = 15
            };

            var btnsubmit = new BorderButton()
            {
                Text = AppResources.applyFilter,
                FontFamily = "MyAwesomeCustomFont",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 80,
            };

            btnsubmit.Clicked += FilterButton_Clicked;

            sp.Children.Add(btnsubmit);

            wrapper.Children.Add(sp);

            var outter = new Frame()
            {
                Content = sw,
                CornerRadius = 0
            };
            this.Content = outter;
        }

        void RangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
            // Converts the float thumb value to decimal, e.g. 150.5f becomes 150.5m. From here on
            // this bound is non-null, even if it started as null.
            maxPrice = Convert.ToDecimal(rangeslider.UpperValue);
        }

        void RangeSliderOnLowerValueChanged(object sender, EventArgs eventArgs)
        {
            // Same conversion for the lower thumb. After any move the stored lower bound is a
            // number, even where it was null before.
            minPrice = Convert.ToDecimal(rangeslider.LowerValue);
        }

        /// <summary>
        /// Makes the checkboxes of one group act as radio buttons. When c becomes checked, every
        /// other box in its group is marked isUncheckedProgramatically and then cleared. If
        /// clearing raises this handler for that box, the else-branch sees the flag and resets it.
        /// If the user unchecks c, the group has no option selected, which Apply accepts.
        /// </summary>
        private void Check_changed(object sender, System.EventArgs e, CheckboxWrapper c, List<CheckboxWrapper> radioButtons)
        {
            if (c.Checked)
            {
                foreach (var check in radioButtons)
                {
                    if (!c.Equals(check))
                    {
                        check.isUncheckedProgramatically = true;
                        c.isUncheckedProgramatically = false;
                        check.Checked = false;
                    }
                }
            }
            else if (c.isUncheckedProgramatically)
            {
                c.isUncheckedProgramatically = false;
                return;
            }
        }

        /// <summary>
        /// Toggles rather than only checking, so tapping the label of the selected option clears
        /// it.
        /// </summary>
        private void RadioButtonItemTitleTapped_Tapped2(object sender, System.EventArgs e, CheckboxWrapper c)
        {
            c.Checked = !c.Checked;
        }

        /// <summary>
        /// Checkbox changes are discarded as well; the stored ids and prices stay as they were.
        /// </summary>
        void CancelButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync(true);
        }

        /// <summary>
        /// This replaces the stored selection with only the options checked now and the slider's
        /// price range, refreshes the open products page, and then closes the popup.
        /// </summary>
        private void FilterButton_Clicked(object sender, System.EventArgs e)
        {
            // Example: with pairs for ids 12 and 15 where only 15 is checked, this collection ends
            // up holding just 15.
            ObservableCollection<int> categorySpecId = new ObservableCollection<int>();
            foreach (var item in radioButtonsList)
            {
                if (item.Item1.GetType() == typeof(CheckboxWrapper) && ((CheckboxWrapper)item.Item1).Checked == true)
                {
                    categorySpecId.Add(int.Parse(item.Item2));
                }
            }

            ProductsViewModel.filteredSpecIds = categorySpecId;
            ProductsViewModel.MinPrice = minPrice;
            ProductsViewModel.MaxPrice = maxPrice;

            // Runs after the three static assignments above, so the open products page is
            // refreshed with the new selection and price bounds already in place.
            ProductsPage.page.refresh();

            Navigation.PopPopupAsync(true);
        }
    }
}
