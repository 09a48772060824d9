/*
 * Builds, in code, the visual tree that displays one bound address record. The tree is a grid of
 * caption and value rows for full name, email, mobile, address and zip code, plus a tappable image
 * and an Edit button wired to page handlers. Translate turns each caption key into display text,
 * and LoadDataTemplate assembles the controls. Every call creates brand-new controls and handlers,
 * so separate instances never share state. All shown values arrive through string-path bindings
 * against whatever BindingContext the returned layout receives.
 */
using Draderex.Helper;
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Multilingual;

using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
	public partial class MyAccountPage : ContentPage
	{
        /// <summary>
        /// Resolves a caption key by calling the markup extension directly with a null service
        /// provider, which lets code-built controls use the same lookup as XAML markup. The cast
        /// assumes ProvideValue returns a string, and a non-string result would throw here.
        /// </summary>
        static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Returns a new StackLayout on each call rather than reusing one, so every bound item gets
        /// its own labels, gestures and handler subscriptions. The return type is object, and
        /// callers receive the outer padded StackLayout, not the grid.
        /// </summary>
        object LoadDataTemplate()
        {
            // Column 0 takes all remaining width and column 1 is fixed at 50 units for the image.
            // The five explicit rows of 25 units hold the five caption and value lines, with
            // RowSpacing 0 keeping them flush.
            var templateGrid = new Grid
            {
                Margin = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength (50, GridUnitType.Absolute) }
                },
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) },
                },
                GestureRecognizers =
                {
                    new TapGestureRecognizer(),
                }
            };

            // This label stays invisible but keeps the bound Id inside the visual tree. It has no
            // Grid.SetRow or SetColumn call, so it falls at the default cell of row 0, column 0.
            var Id = new Label() { IsVisible = false };
            Id.SetBinding(Label.TextProperty, "Id");
            templateGrid.Children.Add(Id);

            // The first and last name are separate labels in one horizontal row. FirstName uses
            // Start and LastName uses StartAndExpand, so the last name takes up whatever width is
            // left after the caption, colon and first name.
            var firstNameLabel = new Label
            {
                TextColor = Color.Black,
                FontAttributes= FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions=LayoutOptions.Start
            };
            // Binding paths are plain strings that must match property names on the binding
            // context. A misspelled or missing property leaves the label empty without an
            // exception.
            firstNameLabel.SetBinding(Label.TextProperty, "FirstName");

            var lastNameLabel = new Label
            {
                TextColor = Color.Black,
                FontAttributes= FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            lastNameLabel.SetBinding(Label.TextProperty, "LastName");

            // Each info row follows the same pattern: a translated caption, a separate ":" label,
            // then the bold bound value or values. Spacing 1 here packs the parts of the name row
            // closely together.
            var detailsStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Fill,
                Spacing=1,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children =
                {
                    new Label
                    {
                        Text = Translate("fullname"),
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    new Label
                    {
                        Text = ":",
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    firstNameLabel,
                    lastNameLabel
                }
            };
            // Row 0 of column 0, the name line, sits next to the image, which is also anchored at
            // row 0.
            Grid.SetRow(detailsStack, 0);
            Grid.SetColumn(detailsStack, 0);

            templateGrid.Children.Add(detailsStack);

            var emailLabel = new Label
            {
                TextColor = Color.Black,
                FontAttributes= FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            emailLabel.SetBinding(Label.TextProperty, "Email");

            // The email row uses the same caption, colon and value layout. It is placed at row 1.
            var emailStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0),
                Children =
                {
                    new Label
                    {
                        Text = Translate("Email"),
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    new Label
                    {
                        Text = ":",
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    emailLabel
                }
            };
            Grid.SetRow(emailStack, 1);
            Grid.SetColumn(emailStack, 0);

            templateGrid.Children.Add(emailStack);

            // The mobile caption is paired with the PhoneNumber property.
            var phoneLabel = new Label
            {
                TextColor = Color.Black,
                FontAttributes= FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            phoneLabel.SetBinding(Label.TextProperty, "PhoneNumber");

            // The mobile row is placed at row 2 and uses the StackLayout's default spacing.
            var mobileStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label
                    {
                        Text = Translate("Mobile"),
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    new Label
                    {
                        Text = ":",
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    phoneLabel
                }
            };
            Grid.SetRow(mobileStack, 2);
            Grid.SetColumn(mobileStack, 0);

            templateGrid.Children.Add(mobileStack);

            // Address1, Address2, City and StateProvinceName each get their own bold label. All
            // four sit side by side in one horizontal stack.
            var address1Label = new Label
            {
                TextColor = Color.Black,
                FontAttributes= FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            address1Label.SetBinding(Label.TextProperty, "Address1");

            var address2Label = new Label
            {
                TextColor = Color.Black,
                FontAttributes= FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            address2Label.SetBinding(Label.TextProperty, "Address2");

            var cityLabel = new Label
            {
                TextColor = Color.Black,
                FontAttributes= FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            cityLabel.SetBinding(Label.TextProperty, "City");

            var stateLabel = new Label
            {
                TextColor = Color.Black,
                FontAttributes= FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            stateLabel.SetBinding(Label.TextProperty, "StateProvinceName");

            // Six labels (caption, colon and four values) share a single 25-unit row, so long
            // address values compete for the width of column 0.
            var addressStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label
                    {
                        Text = Translate("Address"),
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    new Label
                    {
                        Text = ":",
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    address1Label,
                    address2Label,
                    cityLabel,
                    stateLabel
                }
            };
            // The address line is placed at row 3.
            Grid.SetRow(addressStack, 3);
            Grid.SetColumn(addressStack, 0);

            templateGrid.Children.Add(addressStack);

            // The zip value binds to ZipPostalCode, and its row is placed at row 4.
            var zipLabel = new Label
            {
                TextColor = Color.Black,
                FontAttributes= FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            zipLabel.SetBinding(Label.TextProperty, "ZipPostalCode");

            var zipStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label
                    {
                        Text = Translate("ZipPostal"),
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    new Label
                    {
                        Text = ":",
                        TextColor = Color.Black,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions=LayoutOptions.Start
                    },
                    zipLabel
                }
            };
            Grid.SetRow(zipStack, 4);
            Grid.SetColumn(zipStack, 0);

            templateGrid.Children.Add(zipStack);

            // Each call subscribes a new recognizer to the page's handler, so every generated
            // instance raises the same method independently.
            var deleteTap = new TapGestureRecognizer();
            deleteTap.Tapped += TapGestureRecognizer_Tapped_3;

            // A 30-unit image with a margin of 10 on each side needs 30 + 10 + 10 = 50 units,
            // which exactly fills the fixed 50-unit column 1.
            var deleteImage = new Image
            {
                Source = "deleteDark.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Margin = 10,
                WidthRequest = 30,
                HeightRequest = 30,
                GestureRecognizers = {
                    deleteTap,
                }
            };
            // The image starts at row 0 with a row span of 6 and VerticalOptions Start, so it
            // stays at the top of the right-hand column beside the info rows.
            Grid.SetRow(deleteImage, 0);
            Grid.SetRowSpan(deleteImage, 6);
            Grid.SetColumn(deleteImage, 1);

            templateGrid.Children.Add(deleteImage);

            // This button shows the translated "Edit" text and raises Button_Clicked.
            var editButton = new Button
            {
                Text = Translate("Edit"),
                BackgroundColor = Color.FromRgba(245,130,32,255),
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions= LayoutOptions.Start
            };
            // Because the button lives inside the generated tree, it inherits the same binding
            // context as the labels. Its Clicked event goes to the page's Button_Clicked for every
            // instance.
            editButton.Clicked += Button_Clicked;
            // The Edit button sits below the five info rows, at row 5 in column 0.
            Grid.SetRow(editButton, 5);
            Grid.SetColumn(editButton, 0);
            templateGrid.Children.Add(editButton);

            var lineSep = new BoxView
            {
                BackgroundColor = Color.Gray,
                HeightRequest = 0.3,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The divider goes at row 6 and spans both columns, so it runs under the text and the
            // image alike.
            Grid.SetRow(lineSep, 6);
            Grid.SetColumn(lineSep, 0);
            Grid.SetColumnSpan(lineSep, 2);

            templateGrid.Children.Add(lineSep);

            // The wrapper adds 10 units of padding on the left and right around the grid and is
            // the object the method returns.
            var myStackLayout = new StackLayout()
            {
                Padding = new Thickness(10, 0, 10, 0),
                Children = { templateGrid }
            };

            // Gives the returned tree its own fresh name scope instead of leaving it without one,
            // so each generated instance has a separate scope for name lookups.
            NameScope.SetNameScope(myStackLayout, new NameScope());

            return myStackLayout;
        }
    }
}
