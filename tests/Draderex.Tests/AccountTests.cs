/*
 * Drives the app through its account screens on a simulated phone and checks the results both on
 * screen and in the in-process shop store. Each test starts a fresh phone on the home page, steps
 * through it with text commands, and reads back the rendered screen text, alerts and recorded
 * notices. The private helpers find entries, links and labels by their visible text, so a test
 * names what a user would see rather than element numbers. Orders and extra customers are created
 * directly in `Server.Store`, bypassing the app, so a test only has to exercise the screens it is
 * about.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Draderex.Helper;
using Draderex.Views;
using Host;
using ShopServer;
using Xamarin.Forms;
using Xunit;

namespace Draderex.Tests
{
    /// <summary>Jobs 20-28: login, register, password recovery, my account, info, password, addresses, orders, returns.</summary>
    public class AccountTests
    {
        const string Demo = "demo@draderex.test";

        static CustomerRow Customer(string email) => Server.Store.Customers.First(c => c.Email == email);

        static void Type(Phone phone, string placeholder, string text) => phone.Do("type " + phone.NumberOf("(" + placeholder + ")") + " " + text);

        static void Link(Phone phone, string text) =>
            phone.Do("link " + Regex.Match(phone.Screen(), @"link (\d+): " + Regex.Escape(text)).Groups[1].Value);

        static bool Said(Phone phone, string notice) => phone.Notices.Any(n => n.Contains(notice));

        static void Login(Phone phone, string login, string password)
        {
            phone.Do("menu");
            phone.Tap("Sign in");
            Type(phone, "Phone number", login);
            Type(phone, "Password", password);
            phone.Tap("label Login");
        }

        static Phone LoggedIn(string login = Demo, string password = "Demo1234")
        {
            var phone = TestPhone.StartHome();
            Login(phone, login, password);
            // Fails the test at the login itself rather than in some later step that depends on
            // it.
            Assert.True(WebApiServices.loggedIn);
            return phone;
        }

        /// <summary>An order of the demo customer, placed from its cart, delivered to its address.</summary>
        static OrderRow PlaceOrder(int productId, int quantity)
        {
            var c = Customer(Demo);
            // Works on the server side only, so the app sees the order the next time it loads it.
            // With product 5 and quantity 2, the later checks expect a 520.00 LE unit price and a
            // 1,040.00 LE total. `Addresses[0]` requires the seeded customer to have at least one
            // address.
            Server.Store.AddToCart(c, 1, productId, quantity, new List<int>(), out _);
            return Server.Store.PlaceOrder(c, c.Addresses[0], null, out _);
        }

        [Fact]
        public void LoginKeepsTheGuestsCartAndShowsHomeWithTheLoggedInMenuWhoseSignOutMakesANewGuest()
        {
            var phone = TestPhone.StartHome();
            WebApiServices.addToCart(1, WebApiServices.getProductById("8"));
            Login(phone, Demo, "Demo1234");
            Assert.True(Said(phone, "toast: You are now logged in"));
            Assert.IsType<HomePage>(phone.CurrentPage);
            Assert.Contains("Linen Blouse", Server.Store.Items(Customer(Demo), 1).Select(i => Server.Store.Product(i.ProductId).Name));
            string key = (string)Application.Current.Properties["PublicKey"];
            phone.Do("menu");
            phone.Tap("label Logout");
            Assert.False(WebApiServices.loggedIn);
            Assert.NotEqual(key, Application.Current.Properties["PublicKey"]);
            Assert.Empty(WebApiServices.getShoppingCartItems().Items);
            phone.Do("menu");
            Assert.Contains("label Sign in", phone.Screen());
            phone.Dispose();
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithTheServersMessage()
        {
            var phone = TestPhone.StartHome();
            Login(phone, Demo, "Demo12345");
            Assert.True(Said(phone, "error: The credentials provided are incorrect"));
            Assert.False(WebApiServices.loggedIn);
            Assert.IsType<LoginPage>(phone.CurrentPage);
            phone.Dispose();
        }

        static void FillRegister(Phone phone, string username, string email, string password, string confirm)
        {
            // The name and phone fields are fixed, so callers vary only the username, email and
            // the password pair.
            Type(phone, "First name", "Sara");
            Type(phone, "Last name", "Nabil");
            Type(phone, "Username", username);
            Type(phone, "Email", email);
            Type(phone, "Phone number", "0100000001");
            Type(phone, "Password", password);
            Type(phone, "Confirm password", confirm);
            phone.Tap("label Register");
        }

        [Fact]
        public void RegisterSignsTheNewCustomerInUnderItsUsername()
        {
            var phone = TestPhone.StartHome();
            phone.Do("menu");
            phone.Tap("Sign in");
            phone.Tap("Sign up");
            FillRegister(phone, "sara", "sara@example.com", "secret1", "secret1");
            Assert.True(Said(phone, "toast: You are now logged in"));
            Assert.True(WebApiServices.loggedIn);
            phone.Tap("ACCOUNT");
            Assert.Contains("label Sara Nabil", phone.Screen());
            Assert.Contains("label sara@example.com", phone.Screen());
            Assert.Equal("sara", Customer("sara@example.com").Username);
            phone.Dispose();
        }

        [Fact]
        public void RegisterRefusesAnIncompleteFormATakenUsernameOrEmailAndAPasswordMismatch()
        {
            var phone = TestPhone.StartHome();
            phone.Do("menu");
            phone.Tap("Sign in");
            phone.Tap("Sign up");
            // Tapping Register on an empty form is stopped by the app's own check before anything
            // is sent to the server.
            phone.Tap("label Register");
            Assert.True(Said(phone, "error: Please correct the highlighted mistakes"));
            FillRegister(phone, Demo, "sara@example.com", "secret1", "secret2");
            // Both server errors arrive as one notice joined by a newline, so one substring check
            // covers both.
            Assert.True(Said(phone, "The specified username already exists\nThe new password and confirmation password do not match"));
            FillRegister(phone, "sara", Demo, "secret1", "secret1");
            Assert.True(Said(phone, "The specified email already exists"));
            Assert.False(WebApiServices.loggedIn);
            Assert.IsType<RegisterPage>(phone.CurrentPage);
            phone.Dispose();
        }

        [Fact]
        public void PasswordRecoveryRefusesAnUnknownEmailAndSendsToAKnownOneThenOpensLogin()
        {
            var phone = TestPhone.StartHome();
            phone.Do("menu");
            phone.Tap("Sign in");
            phone.Tap("Forgot your password?");
            Type(phone, "Email", "nobody@example.com");
            phone.Tap("button Reset password");
            // The notice is checked without a prefix, and the page must stay on password recovery
            // so that another email can be tried.
            Assert.True(Said(phone, "Email not found."));
            Assert.IsType<PasswordRecovery>(phone.CurrentPage);
            Type(phone, "Email", Demo);
            phone.Tap("button Reset password");
            Assert.True(Said(phone, "success: Email with instructions has been sent to you."));
            Assert.IsType<LoginPage>(phone.CurrentPage);
            phone.Dispose();
        }

        [Fact]
        public void MyAccountShowsInfoOrdersAndAddressesAndItsLogoutAsksThenGoesHomeAsANewGuest()
        {
            var phone = LoggedIn();
            var order = PlaceOrder(5, 2);
            phone.Tap("ACCOUNT");
            Assert.IsType<MyAccountPage>(phone.CurrentPage);
            Assert.Contains("label Ahmed Hassan\n", phone.Screen());
            Assert.Contains("label 01001234567\n", phone.Screen());
            phone.Tap("Order summary");
            // The order was placed after login, so this shows that the order summary is fetched
            // when the account page opens.
            Assert.Contains("label " + order.Id + "\n", phone.Screen());
            Assert.Contains("label 1,040.00 LE\n", phone.Screen());
            phone.Tap("label Address");
            Assert.Contains("label 15 El Nozha St., Heliopolis", phone.Screen());
            phone.Tap("label Logout");
            phone.Do("2");
            Assert.True(WebApiServices.loggedIn);
            phone.Tap("label Logout");
            Assert.Contains("Are you sure you want to log out?", phone.Alert);
            phone.Do("1");
            Assert.False(WebApiServices.loggedIn);
            Assert.IsType<HomePage>(phone.CurrentPage);
            // After logout, the new guest starts with no addresses, so none of the customer's
            // addresses remain visible.
            Assert.Empty(WebApiServices.getAddresses().Addresses);
            phone.Dispose();
        }

        [Fact]
        public void WithTheShopUnreachableMyAccountStillOpens()
        {
            var phone = LoggedIn();
            // The shop goes away; its stopping needs the phone's main loop running.
            var stop = System.Threading.Tasks.Task.Run(Server.Stop);
            // The wait loop pumps the phone's main loop in 50 ms steps until the stop task
            // finishes.
            while (!stop.IsCompleted)
                phone.Wait(50);
            phone.Tap("ACCOUNT");
            Assert.IsType<MyAccountPage>(phone.CurrentPage);
            // Opening the page must not record any "exception:" notice, whatever the account page
            // shows without the shop.
            Assert.False(Said(phone, "exception:"));
            phone.Dispose();
        }

        [Fact]
        public void EditMyInfoRefusesABadOrTakenEmailAndSavesTheChangedNameEmailAndPhone()
        {
            var phone = LoggedIn();
            // Registers a second customer straight in the store, through a fresh guest, so that
            // its email is already taken when the demo customer tries to use it.
            Server.Store.Register(Server.Store.CreateGuest(), new CustomerRow { FirstName = "Sara", LastName = "Nabil", Email = "sara@example.com", Password = "secret1" }, "secret1");
            phone.Tap("ACCOUNT");
            phone.Tap("button Edit");
            Type(phone, "Email", "sara@example.com");
            phone.Tap("button Save");
            Assert.True(Said(phone, "error: The specified email already exists"));
            phone.Do("back");
            phone.Tap("button Edit");
            // After the refused save, reopening Edit shows the stored email again, not the
            // rejected one that was typed.
            Assert.Contains("entry [" + Demo + "] (Email)", phone.Screen());
            Type(phone, "First name", "Ahmad");
            Type(phone, "Mobile", "01119998877");
            Type(phone, "Email", "ahmad@draderex");
            phone.Tap("button Save");
            Assert.True(Said(phone, "error: Please correct the highlighted mistakes"));
            Assert.Equal(Demo, Customer(Demo).Email);
            Type(phone, "Email", "ahmad@draderex.test");
            phone.Tap("button Save");
            Assert.IsType<MyAccountPage>(phone.CurrentPage);
            Assert.Contains("label Ahmad Hassan\n", phone.Screen());
            // The old `Demo` email no longer matches, so the customer is looked up by the new one.
            var c = Customer("ahmad@draderex.test");
            Assert.Equal(("Ahmad", "01119998877"), (c.FirstName, c.Phone));
            phone.Dispose();
        }

        [Fact]
        public void ChangePasswordNeedsTheOldOneAndTwoThatAgreeThenLoginTakesTheNewOne()
        {
            var phone = LoggedIn();
            phone.Tap("ACCOUNT");
            phone.Tap("button Change password");
            Type(phone, "Old password", "wrong");
            Type(phone, "Password", "NewPass99");
            Type(phone, "Confirm password", "NewPass98");
            phone.Tap("button Change password");
            Assert.True(Said(phone, "Old password doesn't match, The new password and confirmation password do not match"));
            Type(phone, "Old password", "Demo1234");
            // Only the old and confirm fields are retyped; the new-password entry keeps
            // "NewPass99" from the first attempt.
            Type(phone, "Confirm password", "NewPass99");
            phone.Tap("button Change password");
            Assert.True(Said(phone, "success: Password was changed"));
            phone.Do("menu");
            phone.Tap("label Logout");
            Login(phone, Demo, "Demo1234");
            // The old password must now fail, which proves the change reached the server.
            Assert.False(WebApiServices.loggedIn);
            Login(phone, Demo, "NewPass99");
            Assert.True(WebApiServices.loggedIn);
            phone.Dispose();
        }

        static void AddressTab(Phone phone)
        {
            phone.Tap("ACCOUNT");
            phone.Tap("label Address");
        }

        [Fact]
        public void AnAddressIsAddedWithAStateOfTheCountryEditedWithItsStateKeptAndDeletedAfterAsking()
        {
            var phone = LoggedIn();
            AddressTab(phone);
            phone.Tap("Add new address");
            // The new address form opens with no state chosen ("-") and lists five states to pick
            // from.
            Assert.Contains("picker State / province: - (Cairo | Giza | Alexandria | Qalyubia | Dakahlia)", phone.Screen());
            Type(phone, "First name", "Mona");
            Type(phone, "Last name", "Ali");
            Type(phone, "Email", "mona@example.com");
            phone.Do("pick " + phone.NumberOf("picker State") + " Giza");
            Type(phone, "City", "Giza");
            Type(phone, "Address", "5 Pyramids Rd");
            Type(phone, "Zip / postal code", "12511");
            Type(phone, "Phone number", "0122334455");
            phone.Tap("button Save");
            phone.Tap("label Address");
            Assert.Contains("label 5 Pyramids Rd", phone.Screen());
            var a = Customer(Demo).Addresses.Last();
            Assert.Equal("Giza", Server.Store.State(a.StateId).Name);

            phone.Do("tap " + (phone.NumberOf("label 5 Pyramids Rd") + 7));
            Assert.Contains("picker State / province: Giza (", phone.Screen());
            Type(phone, "City", "6th of October");
            phone.Tap("button Save");
            Assert.Equal("6th of October", Customer(Demo).Addresses.Last().City);

            phone.Tap("label Address");
            phone.Do("tap " + (phone.NumberOf("label 5 Pyramids Rd") + 6));
            Assert.Contains("Are you sure you want to delete this address?", phone.Alert);
            phone.Do("1");
            Assert.DoesNotContain("Pyramids", phone.Screen());
            // Only the seeded address is left, which shows the delete was done on the server too.
            Assert.Single(Customer(Demo).Addresses);
            phone.Dispose();
        }

        [Fact]
        public void AnAddressNeedsItsFieldsFromTheAppAndTheServerAlike()
        {
            var phone = LoggedIn();
            AddressTab(phone);
            phone.Tap("Add new address");
            phone.Tap("button Save");
            // With every field empty, the app's own check refuses the form.
            Assert.True(Said(phone, "error: Please fill in the empty fields"));
            Type(phone, "Email", "mona@example.com");
            phone.Do("pick " + phone.NumberOf("picker State") + " Giza");
            Type(phone, "City", "Giza");
            Type(phone, "Address", "5 Pyramids Rd");
            Type(phone, "Zip / postal code", "12511");
            Type(phone, "Phone number", "0122334455");
            // The names are still empty, yet this save passes the app's check and is refused by
            // the server, whose messages arrive joined by a newline.
            phone.Tap("button Save");
            Assert.True(Said(phone, "First name is required\nLast name is required"));
            Assert.IsType<AddEditAddressPage>(phone.CurrentPage);
            // The refused save leaves the customer with only the seeded address.
            Assert.Single(Customer(Demo).Addresses);
            phone.Dispose();
        }

        /// <summary>
        /// Collects the text of every `Label` under an element, depth first. Cells of a `TableView`
        /// are not reached through its logical children, so the walk goes through its `Root`
        /// sections and descends into each `ViewCell`'s view; other cell types are skipped. For
        /// example, a `ViewCell` holding a layout with two labels yields both texts.
        /// </summary>
        static IEnumerable<string> Texts(Element e) =>
            (e is Label l ? new[] { l.Text } : Enumerable.Empty<string>())
            .Concat(e is TableView t ? t.Root.SelectMany(s => s).OfType<ViewCell>().SelectMany(c => Texts(c.View))
                : ((IElementController)e).LogicalChildren.SelectMany(Texts));

        [Fact]
        public void TheOrderPageShowsTheOrderAndItsReorderAsksThenPutsTheItemsInTheCartAndOpensIt()
        {
            var phone = LoggedIn();
            var order = PlaceOrder(5, 2);
            phone.Tap("ACCOUNT");
            phone.Tap("Order summary");
            phone.Tap("button Details");
            var texts = Texts(phone.CurrentPage).ToList();
            // `Assert.Contains` on the list compares whole strings, so each entry must equal one
            // label's full text exactly. For example, the 1,040.00 LE total is 2 × 520.00.
            foreach (var text in new[] { "Order number: " + order.Id, "Chino Trousers", "Quantity: 2", "Unit price: 520.00 LE", "Total price: 1,040.00 LE",
                "15 El Nozha St., Heliopolis", "Payment method: Cash on delivery", "Shipping method: Home delivery", "1,040.00 LE", "0.00 LE" })
                Assert.Contains(text, texts);
            Assert.Empty(WebApiServices.getShoppingCartItems().Items);
            phone.Tap("button Reorder");
            Assert.Contains("Are you sure you want to reorder?", phone.Alert);
            phone.Do("1");
            Assert.IsType<CartPage>(phone.CurrentPage);
            Assert.Contains("label Chino Trousers", phone.Screen());
            // `Single` also proves that the reorder added one cart line rather than several.
            Assert.Equal(2, Server.Store.Items(Customer(Demo), 1).Single().Quantity);
            phone.Dispose();
        }

        [Fact]
        public void AReturnPickedOnTheWebPageIsRecordedForTheOrderAndTheAppGoesHome()
        {
            var phone = LoggedIn();
            var order = PlaceOrder(5, 2);
            phone.Tap("ACCOUNT");
            phone.Tap("Order summary");
            phone.Tap("button Return item");
            // The return form is a web page whose address ends in the order id.
            Assert.Contains("web " + IniProperties.Api_URL + "ReturnRequestMobile/" + order.Id, phone.Screen());
            Link(phone, "Submit return request");
            // Submitting with nothing chosen keeps the web page open with this message, and "Back"
            // returns to the form.
            Assert.Contains("Please choose at least one item and its quantity", phone.Screen());
            Link(phone, "Back");
            Link(phone, "Return 1");
            Link(phone, "Damaged item");
            Link(phone, "Exchange");
            Link(phone, "Submit return request");
            Assert.Contains("Your request has been created successfully", phone.Alert);
            Assert.IsType<HomePage>(phone.CurrentPage);
            var r = Server.Store.Returns.Single();
            // The chosen item, quantity 1, and the reason and action picked on the page are
            // recorded as ids 2 and 2, all checked in one tuple comparison.
            Assert.Equal((order.Id, order.Items[0].Id, 1, 2, 2), (r.OrderId, r.OrderItemId, r.Quantity, r.ReasonId, r.ActionId));
            phone.Dispose();
        }
    }
}
