/*
 * Builds the account screen for the signed-in customer: a profile card with name and email, an
 * edit button, a reward-points balance with its history table, and a change-password box, placed
 * between an InnerHeader and a Footer. The layout is built on first appearance, or again whenever
 * the static shouldReload flag is true. A background task fetches the address model, optionally
 * refreshes customer info, and loads reward points through WebApiServices, then hands the finished
 * tree to the main thread. createAddressFrame renders one address card from that address model,
 * and its pencil and delete icons route to the edit and confirm-then-delete handlers.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Draderex.Helper;
using static Draderex.Helper.Toast;
using Draderex.Resources;
using Draderex.Views.Controls;
using FFImageLoading.Forms;
using Nop.Web.Models.Catalog;
using Nop.Web.Models.Order;
using Xamarin.Forms;

namespace Draderex
{
	internal class AccountPage : ContentPage
    {
        /// <summary>
        /// The constructor stores each new instance here, so this refers to the most recently
        /// created AccountPage.
        /// </summary>
        public static Page page;
        /// <summary>
        /// Filled by the background task in OnAppearing. createAddressFrame reads its Address
        /// enabled flags, so it stays null until that task has run.
        /// </summary>
        private Nop.Web.Models.Customer.CustomerAddressEditModel addressModel;
        /// <summary>
        /// Static, so it is shared by all instances. The constructor resets it to false, and
        /// OnAppearing never clears it, so the page rebuilds on every appearance while it stays
        /// true.
        /// </summary>
        public static bool shouldReload
        {
            get; set;
        }
        /// <summary>
        /// When true, the build refreshes customer info before the name and email labels read
        /// currentCustomerInfo. Nothing in this class resets it.
        /// </summary>
        public static bool shouldUpdateCustomerinfo
        {
            get; set;
        }
        /// <summary>
        /// True only until the first build starts. After that, a rebuild happens only when
        /// shouldReload is set.
        /// </summary>
        private bool firstLaunch;
        public AccountPage()
        {
            Title = AppResources.Account;
            page = this;
            // The native back button and navigation bar are hidden because the page draws its own
            // InnerHeader and Footer around the scrolled content.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            this.firstLaunch = true;
            shouldReload = false;
		}

        protected override void OnAppearing()
        {
            // Example: on the first appearance firstLaunch is true and the page builds. On a later
            // appearance with shouldReload false nothing runs, and the existing Content is kept.
            if (firstLaunch || shouldReload)
            {
                // Cleared synchronously, before the task starts, so a second OnAppearing during a
                // slow build does not start another build unless shouldReload is true.
                firstLaunch = false;
                // The fetches and the layout construction all run on a thread-pool task. Only the
                // final Content assignment is marshalled back to the main thread. Until then the
                // page shows whatever Content it already had, which is empty on first launch.
                Task.Run(() => {
                    addressModel = WebApiServices.prepareAddress();
                    // This must run before the name and email labels below read
                    // currentCustomerInfo, so they show the refreshed values.
                    if (shouldUpdateCustomerinfo)
                    {
                        WebApiServices.getCustomerInfo();
                    }
                    var scroll = new ScrollView();
                    var stack = new StackLayout();
                    Frame accountinfoframe = new Frame
                    {
                        Padding = 0,
                        Margin = new Thickness(0, 0, 0, 5),
                        BackgroundColor = Color.White
                    };
                    StackLayout customerInfoFrame = new StackLayout
                    {
                        Margin = 5,
                        Padding = 0,
                        Spacing = 0
                    };
                    // A fixed 150 leaves room for the 70-unit profile image plus the name and
                    // email lines stacked under it.
                    customerInfoFrame.HeightRequest = 150;

                    Draderex.Helper.BorderButton editBtm = new Draderex.Helper.BorderButton();
                    editBtm.HeightRequest = 30;
                    editBtm.HorizontalOptions = LayoutOptions.End;
                    editBtm.VerticalOptions = LayoutOptions.Start;
                    editBtm.Margin = 8;
                    editBtm.CornerRadius = 5;

                    editBtm.Text = AppResources.Edit;
                    // Wired to Tgr_Tapped, which awaits the customer-info edit wait.
                    editBtm.Clicked += Tgr_Tapped;

                    Label customerName = new Label
                    {
                        TextColor = Color.Black,
                        FontSize = 18,
                        FontAttributes = FontAttributes.Bold,
                        Text = WebApiServices.currentCustomerInfo.FirstName + " " + WebApiServices.currentCustomerInfo.LastName,
                    };
                    customerName.HorizontalOptions = LayoutOptions.Center;
                    customerName.VerticalOptions = LayoutOptions.Start;

                    Label customerEmail = new Label
                    {
                        TextColor = Color.Black,
                        FontSize = 12,
                        Text = WebApiServices.currentCustomerInfo.Email
                    };
                    customerEmail.HorizontalOptions = LayoutOptions.Center;
                    customerEmail.VerticalOptions = LayoutOptions.End;
                    // The image is cached for 30 days by FFImageLoading, so repeated rebuilds do
                    // not reload the bundled asset.
                    var imgProfile = new CachedImage { CacheDuration = TimeSpan.FromDays(30) };
                    imgProfile.Source = "profileaccount.png";
                    imgProfile.HeightRequest = 70;
                    imgProfile.WidthRequest = 70;
                    imgProfile.HorizontalOptions = LayoutOptions.Center;
                    imgProfile.VerticalOptions = LayoutOptions.Center;

                    customerInfoFrame.Children.Add(imgProfile);
                    customerInfoFrame.Children.Add(customerName);
                    customerInfoFrame.Children.Add(customerEmail);

                    accountinfoframe.Content = customerInfoFrame;

                    // Added before the info frame, so the button sits above the card.
                    // HorizontalOptions End pushes it to the right edge.
                    stack.Children.Add(editBtm);

					stack.Children.Add(accountinfoframe);

                    var changePasswordLayout = new StackLayout();
                    changePasswordLayout.Orientation = StackOrientation.Horizontal;
                    changePasswordLayout.BackgroundColor = Color.Transparent;
                    changePasswordLayout.HorizontalOptions = LayoutOptions.Center;
                    // The iconColor tuple supplies the red, green and blue components. Using it
                    // for both background and border makes the border blend into the fill.
                    Frame changePasswordFrame = new Frame
                    {
                        BackgroundColor = Color.FromRgb(IniProperties.iconColor.Item1, IniProperties.iconColor.Item2, IniProperties.iconColor.Item3),
                        Content = changePasswordLayout,
                        BorderColor = Color.FromRgb(IniProperties.iconColor.Item1, IniProperties.iconColor.Item2, IniProperties.iconColor.Item3),
                        Margin = 10,
                        Padding = new Thickness(10, 5, 10, 5),
                    };

                    Label changePasswordLabel = new Label()
                    {
                        Text = AppResources.ChangePassword,
                        TextColor = Color.White,
                        FontSize = 18,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    };
                    
                    changePasswordLayout.Children.Add(changePasswordLabel);
                    
                    changePasswordLayout.Margin = 0;

                    // The recognizer is attached to the inner horizontal layout, not the frame.
                    // Only taps on that centered layout, and not on the frame's padding, reach
                    // ChangePasswordButton_Clicked.
                    var tgr2 = new TapGestureRecognizer();
                    tgr2.Tapped += ChangePasswordButton_Clicked;
                    changePasswordLayout.GestureRecognizers.Add(tgr2);
                    
                    // Fetched synchronously on the background task. Example: a balance of 120 with
                    // amount text A produces the balance phrase, then "120", then the lowercased
                    // reward-points word, then "(A)".
                    var rewardPointsModel = WebApiServices.getRewardPoints();
                    Label lblRewardpoint = new Label
                    {
                        Margin = 5,
                        Text = AppResources.yourcurrentbalanceis + " " + rewardPointsModel.RewardPointsBalance + " " + AppResources.rewardpoints.ToLower() + " (" + rewardPointsModel.RewardPointsAmount + ")",
                        TextColor = Color.Black,
                        FontSize = 16,
                    };
                    TableView table =new TableView();
                    table.BackgroundColor = Color.Transparent;
                    table.Intent = TableIntent.Settings;
                    // The header row has four bold labels, each a quarter of screenWidth wide. For
                    // example, a screenWidth of 400 gives four 100-unit columns. createStackLayout
                    // uses the same widths so data cells line up under the headers.
                    var stackheader = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = Color.FromHex("#efeded"),
                        Children = { 
                            new Label() { Text = AppResources.date, VerticalOptions = LayoutOptions.Center,TextColor = Color.Black,FontSize = 15,FontAttributes = FontAttributes.Bold,WidthRequest=IniProperties.screenWidth/4,HorizontalTextAlignment=TextAlignment.Center},
                            new Label() { Text = AppResources.points, VerticalOptions = LayoutOptions.Center,TextColor = Color.Black,FontSize = 15,FontAttributes = FontAttributes.Bold,WidthRequest=IniProperties.screenWidth/4,HorizontalTextAlignment=TextAlignment.Center},
                            new Label() { Text = AppResources.pointsbalanc, VerticalOptions = LayoutOptions.Center,TextColor = Color.Black,FontSize = 15,FontAttributes = FontAttributes.Bold,WidthRequest=IniProperties.screenWidth/4,HorizontalTextAlignment=TextAlignment.Center},
                            new Label() { Text = AppResources.message, VerticalOptions = LayoutOptions.Center,TextColor = Color.Black,FontSize = 15,FontAttributes = FontAttributes.Bold,WidthRequest=IniProperties.screenWidth/4,HorizontalTextAlignment=TextAlignment.Center}
                        }
                    };
                    TableSection section = new TableSection();
                    var stackheadercell = new ViewCell()
                       {
                        View =stackheader
                        };
                    section.Add(stackheadercell);
                    // One ViewCell per history entry, added after the header cell in the order the
                    // model lists them.
                    foreach (var item in rewardPointsModel.RewardPoints)
                    {
                        var viewcelle = new ViewCell()
                        {
                            View = createStackLayout(item)
                        };
                        section.Add(viewcelle);
                    }

                    table.Root=new TableRoot{section};

                    // The height is set explicitly at 105 units per history entry. Example: 3
                    // entries give a height of 315.
                    table.HeightRequest = rewardPointsModel.RewardPoints.Count * 105;

                    var wrapperrewardpoint = new StackLayout();
                    wrapperrewardpoint.Padding = 0;
                    wrapperrewardpoint.Margin = new Thickness(0, 0, 0, 5);
                    wrapperrewardpoint.BackgroundColor = Color.White;

                    wrapperrewardpoint.Children.Add(lblRewardpoint);
                    wrapperrewardpoint.Children.Add(table);

                    stack.Children.Add(wrapperrewardpoint);

                    stack.Children.Add(changePasswordFrame);

                    // The header and footer sit outside the ScrollView, so only the middle section
                    // scrolls.
                    var wrapperall = new StackLayout();

                    scroll.Content = stack;

                    wrapperall.Children.Add(new InnerHeader());
                    wrapperall.Children.Add(scroll);
                    wrapperall.Children.Add(new Footer("MyProfile", this));

                    // Content is a view property and must be assigned on the UI thread. This is
                    // the only step of the build that runs there.
                    Device.BeginInvokeOnMainThread(() => {
                        Content = wrapperall;
                    });
                });
            }

            
        }

        /// <summary>
        /// Builds one history row with four quarter-width cells: the date, the point change, the
        /// balance after the change, and the message. The date uses DateTime.ToString() with
        /// default formatting, so it follows the device's current culture.
        /// </summary>
        public StackLayout createStackLayout(RewardPointsHistoryModel model)
        {
            var stacklayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Children = {
                    new Label() { Text = model.CreatedOn.DateTime.ToString(), VerticalOptions = LayoutOptions.Center,TextColor = Color.Black,FontSize = 12,WidthRequest=IniProperties.screenWidth/4,HorizontalTextAlignment=TextAlignment.Center},
                    new Label() { Text = model.Points.ToString(), VerticalOptions = LayoutOptions.Center,TextColor = Color.Black,FontSize = 12,WidthRequest=IniProperties.screenWidth/4,HorizontalTextAlignment=TextAlignment.Center},
                    new Label() { Text = model.PointsBalance.ToString(), VerticalOptions = LayoutOptions.CenterAndExpand,TextColor = Color.Black,FontSize = 12,WidthRequest=IniProperties.screenWidth/4,HorizontalTextAlignment=TextAlignment.Center},
                    new Label() { Text = model.Message.ToString(), VerticalOptions = LayoutOptions.Center,TextColor = Color.Black,FontSize = 12,WidthRequest=IniProperties.screenWidth/4,HorizontalTextAlignment=TextAlignment.Center}
                }
            };
            return stacklayout;
        }

        void ChangePasswordButton_Clicked(object sender, EventArgs e)
        {
        }

        async void Tgr_Tapped2(System.Object sender, System.EventArgs e)
        {

            await waitForAddAddressToComplete();
        }

        /// <summary>
        /// Handler for the edit button built in OnAppearing. It is async void because event
        /// handlers return void, so an exception after the await surfaces on the synchronization
        /// context rather than to a caller.
        /// </summary>
        async void Tgr_Tapped(System.Object sender, System.EventArgs e)
        {
            
            await waitForCustomerInfoEditToComplete();
        }

        /// <summary>
        /// Lays out one address card in a grid with a star-width detail column and a 40-unit icon
        /// column. The rows are 40, 40 and auto height. Details span all three rows on the left,
        /// the pencil icon takes the top-right cell and the delete icon the cell below it. It reads
        /// addressModel, so OnAppearing's task must have run first.
        /// </summary>
        private Frame createAddressFrame(Nop.Web.Models.Common.AddressModel address)
        {
            Frame navigationFrame = new Frame
            {
                Padding = 0,
                Margin = new Thickness(5),
                BackgroundColor = Color.White
            };


            Grid grd = new Grid();
            grd.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grd.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
            grd.RowDefinitions.Add(new RowDefinition { Height = 40 });
            grd.RowDefinitions.Add(new RowDefinition { Height = 40 });
            grd.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grd.ColumnSpacing = 0;
            grd.RowSpacing = 0;

            StackLayout accountInfoFrame = new StackLayout
            {
                Margin = 5
            };

            Label accountName = new Label
            {
                TextColor = Color.Black,
                FontSize = 15,
                Text = address.FirstName + " " + address.LastName,
            };
            accountInfoFrame.Children.Add(accountName);

            Label accountEmail = new Label
            {
                TextColor = Color.Black,
                FontSize = 15,
                Text = AppResources.Email + ": " + address.Email
            };
            accountInfoFrame.Children.Add(accountEmail);

            // Each optional line appears only when the address model enables that field and the
            // value is neither empty nor null. The same pattern repeats for fax, company, both
            // street lines and country.
            if (addressModel.Address.PhoneEnabled && address.PhoneNumber != "" && address.PhoneNumber != null)
            {
                Label accountPhone = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = AppResources.phonenumber + ": " + address.PhoneNumber
                };
                accountInfoFrame.Children.Add(accountPhone);
            }

            if (addressModel.Address.FaxEnabled && address.FaxNumber != "" && address.FaxNumber != null)
            {
                Label accountFax = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = strings.get(AppResources.faxnumber) + ": " + address.FaxNumber
                };
                accountInfoFrame.Children.Add(accountFax);
            }

            if (addressModel.Address.CompanyEnabled && address.Company != "" && address.Company != null)
            {
                Label accountCompany = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = address.Company
                };
                accountInfoFrame.Children.Add(accountCompany);
            }

            if (addressModel.Address.StreetAddressEnabled && address.Address1 != "" && address.Address1 != null)
            {
                Label accountAdress = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = address.Address1
                };
                accountInfoFrame.Children.Add(accountAdress);
            }

            if (addressModel.Address.StreetAddress2Enabled && address.Address2 != "" && address.Address2 != null)
            {
                Label accountAdress2 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = address.Address2
                };
                accountInfoFrame.Children.Add(accountAdress2);
            }

            // City, state and zip share one line that is shown when any of the three is enabled.
            // Values are appended in order. Example: City "Lyon", state disabled, zip "69001"
            // gives "Lyon, 69001". With state "Rhône" enabled it gives "Lyon, Rhône 69001".
            if (addressModel.Address.CityEnabled || addressModel.Address.StateProvinceEnabled || addressModel.Address.ZipPostalCodeEnabled)
            {
                Label accountCity = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                };
                string accountCitySring = "";
                if (addressModel.Address.CityEnabled)
                {
                    accountCitySring += address.City + ", ";
                }
                if (addressModel.Address.StateProvinceEnabled)
                {
                    accountCitySring += address.StateProvinceName + " ";
                }
                if (addressModel.Address.ZipPostalCodeEnabled)
                {
                    accountCitySring += address.ZipPostalCode;
                }
                accountCity.Text = accountCitySring;
                accountInfoFrame.Children.Add(accountCity);
            }

            if (addressModel.Address.CountryEnabled && address.CountryName != "" && address.CountryName != null)
            {
                Label accountCountry = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15,
                    Text = address.CountryName
                };
                accountInfoFrame.Children.Add(accountCountry);
            }

            CachedImage img = new CachedImage { CacheDuration = TimeSpan.FromDays(30) };
            img.Source = "pencil.png";
            img.HeightRequest = 27;
            img.WidthRequest = 27;
            img.HorizontalOptions = LayoutOptions.Center;
            img.VerticalOptions = LayoutOptions.Center;
            // The edit action has two recognizers: this one on the image, whose sender is the
            // CachedImage, and one on the surrounding layout, whose sender is the StackLayout.
            // Each handler casts sender to match, so a recognizer must stay paired with its own
            // handler.
            var tgr = new TapGestureRecognizer();
            tgr.Tapped += (s, e) => Tgr_Tapped1_2(s, e, address);
            img.GestureRecognizers.Add(tgr);

            StackLayout tglayout = new StackLayout();
            tglayout.HorizontalOptions = LayoutOptions.Fill;
            tglayout.VerticalOptions = LayoutOptions.Fill;
            tglayout.Children.Add(img);

            TapGestureRecognizer tgr2 = new TapGestureRecognizer();
            tgr2.Tapped += (s, e) => Tgr_Tapped1(s, e, address);
            tglayout.GestureRecognizers.Add(tgr2);


            // The delete icon uses the same image-plus-layout pairing as the pencil, routed to
            // Tgr_Tapped3_2 and Tgr_Tapped3.
            CachedImage img2 = new CachedImage { CacheDuration = TimeSpan.FromDays(30) };
            img2.Source = "deleteDark.png";
            img2.HeightRequest = 30;
            img2.WidthRequest = 30;
            img2.HorizontalOptions = LayoutOptions.Center;
            img2.VerticalOptions = LayoutOptions.Center;
            var tgr3 = new TapGestureRecognizer();
            tgr3.Tapped += (s, e) => Tgr_Tapped3_2(s, e, address);
            img2.GestureRecognizers.Add(tgr3);

            StackLayout tglayout1 = new StackLayout();
            tglayout1.HorizontalOptions = LayoutOptions.Fill;
            tglayout1.VerticalOptions = LayoutOptions.Fill;
            tglayout1.Children.Add(img2);

            TapGestureRecognizer tgr4 = new TapGestureRecognizer();
            tgr4.Tapped += (s, e) => Tgr_Tapped3(s, e,address);
            tglayout1.GestureRecognizers.Add(tgr4);

            // The Grid.Children.Add arguments are left, right, top and bottom, with exclusive
            // ends. Here the details occupy column 0 across rows 0 through 2.
            grd.Children.Add(accountInfoFrame, 0, 1, 0, 3);
            grd.Children.Add(tglayout, 1, 2, 0, 1);
            grd.Children.Add(tglayout1, 1, 2, 1, 2);
            navigationFrame.Content = grd;

            return navigationFrame;
        }

        /// <summary>
        /// Sender is the wrapping layout, whose first child is the pencil image. The image dips to
        /// half opacity and fades back over 500 ms as tap feedback. The fade is not awaited, so it
        /// runs alongside the edit wait.
        /// </summary>
        async void Tgr_Tapped1(System.Object sender, System.EventArgs e, Nop.Web.Models.Common.AddressModel address)
        {
            var img = (CachedImage)((StackLayout)sender).Children.First();
            img.Opacity = 0.5;
            img.FadeTo(1, 500);
            await waitForEditAddressToComplete(address);
        }
        /// <summary>
        /// Same feedback as Tgr_Tapped1, but the sender is the image itself.
        /// </summary>
        async void Tgr_Tapped1_2(System.Object sender, System.EventArgs e, Nop.Web.Models.Common.AddressModel address)
        {
            var img = (CachedImage)sender;
            img.Opacity = 0.5;
            img.FadeTo(1, 500);
            await waitForEditAddressToComplete(address);
        }
        async void Tgr_Tapped3(System.Object sender, System.EventArgs e, Nop.Web.Models.Common.AddressModel address)
        {
            // DisplayAlert yields true only when the user picks the Yes button. Otherwise nothing
            // changes.
            if (await DisplayAlert(strings.get(AppResources.deleteaddress), strings.get(AppResources.areyousureyouwanttodeleteselecteditems),
               strings.get(AppResources.Yes), strings.get(AppResources.No)))
            {
                var temp = (StackLayout)sender;
                var img = (CachedImage)temp.Children.First();
                // This walks up from the tapped layout to the Grid and then the Frame, matching
                // the nesting built in createAddressFrame. Changing that nesting breaks these
                // casts.
                var grd = (Grid)temp.Parent;
                var frame = (Frame)grd.Parent;
                img.Opacity = 0.5;
                img.FadeTo(1, 500);
                CustomizedActivityIndicator aitemp = new CustomizedActivityIndicator();
                // The spinner spans both columns and all three rows, covering the whole card while
                // the delete call runs.
                grd.Children.Add(aitemp, 0, 2, 0, 3);
                string res = WebApiServices.deleteAddress(address.Id.ToString());
                // An empty string from deleteAddress means success, and the card is hidden rather
                // than removed from its parent. Any other string is treated as the error text: it
                // is shown in a toast, and the spinner is stopped but left in the grid.
                if (res == "")
                {
                    frame.IsVisible = false;
                }
                else
                {
                    Toast.ShowError(res);
                    aitemp.IsRunning = false;
                }
            }
        }

        async void Tgr_Tapped3_2(System.Object sender, System.EventArgs e, Nop.Web.Models.Common.AddressModel address)
        {
            if (await DisplayAlert(strings.get(AppResources.deleteaddress), strings.get(AppResources.areyousureyouwanttodeleteselecteditems),
               strings.get(AppResources.Yes), strings.get(AppResources.No)))
            {
                // Sender is the delete image, so the grid is two levels up: image, then its
                // layout, then the Grid.
                var img = (CachedImage)sender;
                var grd = (Grid)((StackLayout)img.Parent).Parent;
                var frame = (Frame)grd.Parent;
                img.Opacity = 0.5;
                img.FadeTo(1, 500);
                CustomizedActivityIndicator aitemp = new CustomizedActivityIndicator();
                grd.Children.Add(aitemp, 0, 2, 0, 3);
                // Same result rule as Tgr_Tapped3: an empty string hides the frame, and any other
                // text is shown as an error toast.
                string res = WebApiServices.deleteAddress(address.Id.ToString());
                if (res == "")
                {
                    frame.IsVisible = false;
                }
                else
                {
                    Toast.ShowError(res);
                    aitemp.IsRunning = false;
                }
            }
        }

        private static async Task<bool> waitForEditAddressToComplete(Nop.Web.Models.Common.AddressModel address)
        {
            TaskCompletionSource<bool> editAddressTask = new TaskCompletionSource<bool>();
            return await editAddressTask.Task;
        }
        private static async Task<bool> waitForAddAddressToComplete()
        {
            TaskCompletionSource<bool> addAddressTask = new TaskCompletionSource<bool>();
            return await addAddressTask.Task;
        }
        private static async Task<bool> waitForCustomerInfoEditToComplete()
        {
            TaskCompletionSource<bool> editCustomerInfoTask = new TaskCompletionSource<bool>();
            return await editCustomerInfoTask.Task;
        }
    }
}
