/*
 * Shows the customer's saved addresses as cards. On the first OnAppearing, or on a later one after
 * shouldReload is set, the page swaps in a spinner and builds the layout on a background task.
 * That task fetches the address edit model, whose Address flags decide which lines each card
 * shows, and can refresh customer info. It then builds an add-address row, one card per address
 * and a Footer, and sets Content on the main thread. Each card has edit and delete icons. Delete
 * asks for confirmation, calls deleteAddress off the UI thread, and hides the card when the result
 * is an empty string.
 */
using Draderex.CustomControl;
using Draderex.Helper;
using Draderex.Resources;
using Draderex.Views;
using Draderex.Views.Controls;
using FFImageLoading.Forms;
using Nop.Web.Models.Common;
using Nop.Web.Models.Customer;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Draderex
{
    class AddressPage : ContentPage
    {

        /// <summary>
        /// Set elsewhere to make the next OnAppearing rebuild the list; the constructor and that
        /// rebuild reset it to false.
        /// </summary>
        public static bool shouldReload { get; set; }

        /// <summary>
        /// When true, the background build in OnAppearing also calls WebApiServices.getCustomerInfo
        /// before building views. Nothing in this class resets it.
        /// </summary>
        public static bool shouldUpdateCustomerinfo { get; set; }
        /// <summary>
        /// Assigned by the background build before any card is made. createAddressFrame reads its
        /// Address enable flags, so cards can only be built after prepareAddress has returned.
        /// </summary>
        CustomerAddressEditModel addressModel;
        /// <summary>
        /// Page-wide overlay spinner, created hidden in the same grid cell as the main layout.
        /// Tgr_Tapped3 shows it during a delete and hides it when the result arrives. It stays null
        /// until the first build has run.
        /// </summary>
        ActivityIndicator ActivityIndicator;

        /// <summary>
        /// Refers to the most recently constructed AddressPage, assigned in the constructor.
        /// </summary>
        public static Page page;

        /// <summary>
        /// Lets the first OnAppearing build the list without shouldReload being set; it is cleared
        /// on that first build.
        /// </summary>
        bool firstLaunch;

        public AddressPage()
        {
            page = this;
            Title = AppResources.Address;
            BackgroundImage = "backgrounimg.jpg";
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            firstLaunch = true;
            shouldReload = false;
        }

        protected override void OnAppearing()
        {
            if (firstLaunch || shouldReload)
            {
                // Both cleared before the background work starts, so a second OnAppearing during
                // loading does not start another build.
                firstLaunch = false;
                shouldReload = false;
                // A plain spinner stands in while the real layout is built off the UI thread.
                Content = new ActivityIndicator();
                Task.Run(() => {
                    // This must finish before the cards below are created, because
                    // createAddressFrame reads addressModel.Address for every field it shows.
                    addressModel = WebApiServices.prepareAddress();
                    if (shouldUpdateCustomerinfo)
                    {
                        WebApiServices.getCustomerInfo();
                    }
                    ScrollView sv = new ScrollView();
                    StackLayout sl = new StackLayout();
                    StackLayout addressLayout = new StackLayout();


                    // Add-address row: a plus icon and a label side by side inside a white frame.
                    // The tap recognizer is attached to this inner layout, not to the frame, so
                    // only taps on the icon-and-label area open the add page.
                    StackLayout frameTextLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.Center,
                    };
                    Frame frame = new Frame()
                    {
                        BackgroundColor = Color.White,
                        BorderColor = Color.WhiteSmoke,
                        Content = frameTextLayout,
                        Margin = 10,
                        Padding = new Thickness(10, 5, 10, 5)
                    };

                    CachedImage image = new CachedImage
                    {
                        CacheDuration = TimeSpan.FromDays(30),
                        Source = "plus.png",
                        HeightRequest = 30,
                        WidthRequest = 30,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                    };

                    Label label = new Label
                    {
                        Text = AppResources.AddNewAddress,
                        TextColor = Color.Black,
                        FontSize = 18,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                    };

                    frameTextLayout.Children.Add(image);
                    frameTextLayout.Children.Add(label);
                    frameTextLayout.Margin = 0;

                    TapGestureRecognizer tgr2 = new TapGestureRecognizer();
                    tgr2.Tapped += Tgr_Tapped2;
                    frameTextLayout.GestureRecognizers.Add(tgr2);

                    // One card per address returned by getAddresses. An empty list leaves only the
                    // add row and the footer.
                    foreach (var addr in WebApiServices.getAddresses().Addresses)
                    {
                        addressLayout.Children.Add(createAddressFrame(addr));
                    }

                    // Only the address list scrolls; the add row above it and the Footer below it
                    // stay fixed in the outer StackLayout.
                    sv.Content = addressLayout;
                    sl.Children.Add(frame);
                    sl.Children.Add(sv);
                    sl.Children.Add(new Footer("MyProfile", this));
                    // A one-cell grid places the hidden overlay spinner on top of the main layout,
                    // so showing it covers the content instead of pushing it aside.
                    Grid grid = new Grid();
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star, });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star, });
                    ActivityIndicator = new ActivityIndicator();
                    ActivityIndicator.IsVisible = false;
                    grid.Children.Add(sl, 0, 1, 0, 1);
                    grid.Children.Add(ActivityIndicator, 0, 1, 0, 1);
                    // Views are created on the worker thread but are attached to the page only on
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Content = grid;
                    });
                });

            }
        }

        private void ChangePasswordButton_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Tap on the add-address row; opens the add page through waitForAddAddressToComplete.
        /// </summary>
        private async void Tgr_Tapped2(object sender, EventArgs e)
        {
            await waitForAddAddressToComplete();
        }

        async void Tgr_Tapped(object sender, EventArgs e)
        {
            await waitForCustomerInfoEditToComplete();
        }

        /// <summary>
        /// Builds one address card. It uses a grid with three columns (one flexible text column and
        /// two 40-unit icon columns) and three rows (40, 40 and Auto). The text stack spans all
        /// three rows of column 0, while the edit and delete icons sit in row 0 of columns 1 and 2.
        /// </summary>
        Frame createAddressFrame(AddressModel address)
        {
            Frame frame = new Frame
            {
                Padding = 5,
                Margin = 10,
                BackgroundColor = Color.White
            };
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star, });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40), });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnSpacing = 0;
            grid.RowSpacing = 0;
            StackLayout addInfo = new StackLayout
            {
                Margin = 5
            };
            Label label = new Label
            {
                TextColor = Color.Black,
                FontSize = 15,
                Text = address.FirstName + " " + address.LastName
            };
            addInfo.Children.Add(label);

            Label labelEmail = new Label
            {
                TextColor = Color.Black,
                FontSize = 15,
                Text = AppResources.Email + ": " + address.Email,
            };
            addInfo.Children.Add(labelEmail);
            // Each optional line is shown only when its field is enabled in addressModel.Address
            // and the address value is neither null nor empty.
            if (addressModel.Address.PhoneEnabled && address.PhoneNumber != "" && address.PhoneNumber != null)
            {
                Label labelPhone = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.phonenumber + ": " + address.PhoneNumber,
                };
                addInfo.Children.Add(labelPhone);
            }

            if (addressModel.Address.FaxEnabled && address.FaxNumber != "" && address.FaxNumber != null)
            {
                Label labelFax = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.faxnumber + ": " + address.FaxNumber,
                };
                addInfo.Children.Add(labelFax);
            }
            if (addressModel.Address.CompanyEnabled && address.Company != "" && address.Company != null)
            {
                Label labelCompany = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = address.Company,
                };
                addInfo.Children.Add(labelCompany);
            }
            if (addressModel.Address.StreetAddressEnabled && address.Address1 != "" && address.Address1 != null)
            {
                Label labelStreetAddress1 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = address.Address1,
                };
                addInfo.Children.Add(labelStreetAddress1);
            }

            if (addressModel.Address.StreetAddress2Enabled && address.Address2 != "" && address.Address2 != null)
            {
                Label labelStreetAddress2 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = address.Address2,
                };
                addInfo.Children.Add(labelStreetAddress2);
            }

            // City, state and zip are joined into one line from whichever of them are enabled. For
            // example, City "Lyon", state "Rhone" and zip "69001" give "Lyon, Rhone 69001", while
            // only zip enabled gives "69001". Unlike the other lines, these values are not checked
            // for empty, so an enabled city with a null City still adds ", ".
            if (addressModel.Address.CityEnabled || addressModel.Address.StateProvinceEnabled || addressModel.Address.ZipPostalCodeEnabled)
            {
                Label labelAddress1 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                };
                string addres = "";
                if (addressModel.Address.CityEnabled)
                {
                    addres += address.City + ", ";
                }

                if (addressModel.Address.StateProvinceEnabled)
                {
                    addres += address.StateProvinceName + " ";
                }

                if (addressModel.Address.ZipPostalCodeEnabled)
                {
                    addres += address.ZipPostalCode;
                }

                labelAddress1.Text = addres;
                addInfo.Children.Add(labelAddress1);
            }

            if (addressModel.Address.CountryEnabled && address.CountryName != "" && address.CountryName != null)
            {
                Label labelCountry = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = address.CountryName,
                };
                addInfo.Children.Add(labelCountry);
            }

            // The edit icon takes its tint from IniProperties.iconColor. Taps are handled both on
            // the icon itself (Tgr_Tapped1_2, sender is the IconView) and on its container
            // (Tgr_Tapped1, sender is the StackLayout).
            IconView image1 = new IconView
            {
                Foreground = Color.FromRgb(IniProperties.iconColor.Item1, IniProperties.iconColor.Item2, IniProperties.iconColor.Item3),
                Source = "pencil.png",
                HeightRequest = 27,
                WidthRequest = 27,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            TapGestureRecognizer tgr1 = new TapGestureRecognizer();
            // The lambda captures this card's address, so the shared handler knows which address
            // was tapped.
            tgr1.Tapped += (s, e) => Tgr_Tapped1_2(s, e, address);
            image1.GestureRecognizers.Add(tgr1);

            StackLayout edit = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            edit.Children.Add(image1);
            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.Tapped += (s, e) => Tgr_Tapped1(s, e, address);
            edit.GestureRecognizers.Add(tgr);

            // The delete icon follows the same pattern: the icon handler (Tgr_Tapped3_2) and the
            // container handler (Tgr_Tapped3) differ in how they reach the card's Grid and Frame.
            IconView image2 = new IconView
            {
                Foreground = Color.FromRgb(IniProperties.iconColor.Item1, IniProperties.iconColor.Item2, IniProperties.iconColor.Item3),
                Source = "deleteDark.png",
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            TapGestureRecognizer tgr2 = new TapGestureRecognizer();
            tgr2.Tapped += (s, e) => Tgr_Tapped3_2(s, e, address);
            image2.GestureRecognizers.Add(tgr2);

            StackLayout delete = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            delete.Children.Add(image2);
            TapGestureRecognizer tgr32 = new TapGestureRecognizer();
            tgr32.Tapped += (s, e) => Tgr_Tapped3(s, e, address);
            delete.GestureRecognizers.Add(tgr32);

            // Grid.Children.Add takes left, right, top, bottom, so addInfo fills column 0 across
            // rows 0 to 2, and each icon container fills one cell in row 0.
            grid.Children.Add(addInfo, 0, 1, 0, 3);
            grid.Children.Add(edit, 1, 2, 0, 1);
            grid.Children.Add(delete, 2, 3, 0, 1);
            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Handler for the container: sender is the edit StackLayout, whose first child is the
        /// icon. The icon dims to 0.5 and fades back to full over 500 ms; the fade is not awaited,
        /// so the edit wait starts at once.
        /// </summary>
        private async void Tgr_Tapped1(object sender, EventArgs e, AddressModel address)
        {
            View view = (IconView)((StackLayout)sender).Children.First();
            view.Opacity = 0.5;
            view.FadeTo(1, 500);
            await waitForEditAddressToComplete(address);
        }

        /// <summary>
        /// Same as Tgr_Tapped1, except that the sender is the IconView itself.
        /// </summary>
        private async void Tgr_Tapped1_2(object sender, EventArgs e, AddressModel address)
        {
            View view = (IconView)sender;
            view.Opacity = 0.5;
            view.FadeTo(1, 500);
            await waitForEditAddressToComplete(address);
        }

        /// <summary>
        /// Deletes the address only after the user confirms. It walks up from the tapped
        /// StackLayout to the card Grid and then to the Frame, so the whole card can be hidden on
        /// success.
        /// </summary>
        private async void Tgr_Tapped3(object sender, EventArgs e, AddressModel address)
        {
            if (await DisplayAlert(strings.get(AppResources.deleteaddress), strings.get(AppResources.areyousureyouwanttodeleteselecteditems), strings.get(AppResources.Yes), strings.get(AppResources.No)))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ActivityIndicator.IsVisible = true;
                });
                StackLayout button = (StackLayout)sender;
                IconView image = (IconView)button.Children.First();
                Grid grid = (Grid)button.Parent;
                Frame frame = (Frame)grid.Parent;
                image.Opacity = 0.5;
                image.FadeTo(1, 500);
                ActivityIndicator ai = new ActivityIndicator();
                // The per-card spinner spans columns 0 and 1 and all three rows, covering the text
                // and the edit icon but not the delete icon.
                grid.Children.Add(ai, 0, 2, 0, 3);
                Task.Run(() =>
                {
                    // The network call runs off the UI thread. An empty-string result means
                    // success; any other string is shown as the error message, and both paths hide
                    // the overlay on the main thread.
                    var deleteAddressResult = WebApiServices.deleteAddress(address.Id.ToString());
                    if (deleteAddressResult == "")
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // On success the card is hidden but stays in the list layout; the list
                            // is rebuilt only on a later reload.
                            frame.IsVisible = false;
                            ActivityIndicator.IsVisible = false;
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Toast.ShowError(deleteAddressResult);
                            ActivityIndicator.IsVisible = false;
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Icon-level variant of Tgr_Tapped3. Because the sender is the IconView, the Grid is two
        /// parents up. This variant leaves the page-wide overlay spinner untouched and relies only
        /// on the per-card spinner.
        /// </summary>
        private async void Tgr_Tapped3_2(object sender, EventArgs e, AddressModel address)
        {
            if (await DisplayAlert(strings.get(AppResources.deleteaddress), strings.get(AppResources.areyousureyouwanttodeleteselecteditems), strings.get(AppResources.Yes), strings.get(AppResources.No)))
            {
                IconView image = (IconView)sender;
                Grid grid = (Grid)((StackLayout)image.Parent).Parent;
                Frame frame = (Frame)grid.Parent;
                image.Opacity = 0.5;
                image.FadeTo(1, 500);
                ActivityIndicator ai = new ActivityIndicator();
                grid.Children.Add(ai, 0, 2, 0, 3);
                Task.Run(() =>
                {
                    var deleteAddressResult = WebApiServices.deleteAddress(address.Id.ToString());
                    if (deleteAddressResult == "")
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            frame.IsVisible = false;
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Toast.ShowError(deleteAddressResult);
                        });
                    }
                });
            }
        }

        private static async Task<bool> waitForEditAddressToComplete(AddressModel address)
        {
            var tcs = new TaskCompletionSource<bool>();
            return await tcs.Task;
        }

        /// <summary>
        /// Pushes AddEditAddressPage in add mode (null address, false) onto the navigation stack of
        /// App.masterDetailPage.Detail, then awaits the local tcs task.
        /// </summary>
        private async static Task<bool> waitForAddAddressToComplete()
        {
            var tcs = new TaskCompletionSource<bool>();
            await App.masterDetailPage.Detail.Navigation.PushAsync(new AddEditAddressPage(null, false));
            return await tcs.Task;
        }

        private static async Task<bool> waitForCustomerInfoEditToComplete()
        {
            var tcs = new TaskCompletionSource<bool>();
            return await tcs.Task;
        }
    }
}
