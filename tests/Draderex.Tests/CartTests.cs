/*
 * Drives the app through a TestPhone to check the cart, checkout and wishlist screens, against the
 * shop server whose Store the tests read and change directly. Each test starts a phone on the home
 * page and seeds items through WebApiServices calls. It then taps and answers alerts with a choice
 * number, and asserts on both the screen dump and the server's state, read back through
 * WebApiServices or the Store. Each step starts from the page the previous one left, so the order
 * of taps and answers inside a test matters.
 */
using System.Linq;
using Draderex.Helper;
using Draderex.Views;
using Grand.Plugin.Misc.Mobile.Models;
using Host;
using Xunit;

namespace Draderex.Tests
{
    /// <summary>Jobs 17-19: cart, checkout, wishlist.</summary>
    public class CartTests
    {
        /// <summary>
        /// Shortcut to the server's store, so a test can read placed orders and change settings or
        /// products mid-test; the taps that follow see those changes.
        /// </summary>
        static ShopServer.Store Shop => ShopServer.Server.Store;

        [Fact]
        public void TheCartListsItemsChangesQuantitiesWithTheTotalsDeletesAfterAskingAndOpensAProduct()
        {
            using (var phone = TestPhone.StartHome())
            {
                // The first argument 1 puts the items in the cart: Leather Belt (product 11,
                // 240.00 LE) and Linen Blouse (product 8, 390.00 LE), so the total starts at 240 +
                // 390 = 630.00 LE.
                Assert.Equal("", WebApiServices.addToCart(1, new ProductDetailsMobileModel { Id = 11 }).errorMessage);
                Assert.Equal("", WebApiServices.addToCart(1, new ProductDetailsMobileModel { Id = 8 }).errorMessage);
                // The cart is reached twice: first from the footer label, then, after going back,
                // from the header icon, which shows cartfull.png once the cart has items.
                phone.Tap("label CART");
                phone.Do("back");
                phone.Tap("button cartfull.png");
                Assert.IsType<CartPage>(phone.CurrentPage);
                string screen = phone.Screen();
                Assert.Contains("image belt-leather-1.jpg", screen);
                Assert.Contains("label Linen Blouse", screen);
                Assert.Contains("label 240.00 LE", screen);
                Assert.Contains("label 630.00 LE", screen);
                Assert.Contains("image cartfullw.png", screen);

                // The first + belongs to the belt row: two taps make 3 belts, 3 × 240 + 390 =
                // 1,110.00, and the - brings it back to 2 × 240 + 390 = 870.00, matching the
                // server's quantity of 2.
                phone.Tap("button +");
                phone.Tap("button +");
                Assert.Contains("label 1,110.00 LE", phone.Screen());
                phone.Tap("button -");
                Assert.Contains("label 870.00 LE", phone.Screen());
                Assert.Equal(2, WebApiServices.getShoppingCartItems().Items.Single(i => i.ProductId == 11).Quantity);

                // Answer 2 dismisses the delete alert, so both items stay; the next delete,
                // answered 1, removes the first row, which is the belt.
                phone.Tap("deleteicon", "Linen Blouse");
                phone.Do("2");
                Assert.Equal(2, WebApiServices.getShoppingCartItems().Items.Count);
                phone.Tap("deleteicon");
                phone.Do("1");
                Assert.DoesNotContain("Leather Belt", phone.Screen());
                Assert.Contains("label 390.00 LE", phone.Screen());
                Assert.Equal(8, WebApiServices.getShoppingCartItems().Items.Single().ProductId);
                // With only the blouse left, + doubles its line to 2 × 390 = 780.00.
                phone.Tap("button +");
                Assert.Contains("label 780.00 LE", phone.Screen());
                Assert.Equal(2, WebApiServices.getShoppingCartItems().Items.Single().Quantity);

                // Adding from the product page raises the same line rather than adding a row: back
                // on the cart, 3 × 390 = 1,170.00, and the next + makes the server quantity 4.
                phone.Tap("image blouse-linen-1.jpg");
                Assert.IsType<ProductDetailsPage>(phone.CurrentPage);
                Assert.Contains("Linen Blouse", phone.Screen());
                phone.Tap("ADD TO CART");
                phone.Do("back");
                Assert.Contains("label 1,170.00 LE", phone.Screen());
                phone.Tap("button +");
                Assert.Equal(4, WebApiServices.getShoppingCartItems().Items.Single().Quantity);
                phone.Tap("deleteicon");
                phone.Do("1");
                // Deleting the last item leaves the empty-cart label.
                Assert.Contains("label No items", phone.Screen());
                Assert.DoesNotContain("Linen Blouse", phone.Screen());
            }
        }

        [Fact]
        public void AWholeGuestOrderFromAnEmptyCartPlacesTheOrderEmptiesTheCartAndComesHomeWithTheSuccessAlert()
        {
            using (var phone = TestPhone.StartHome())
            {
                // The blouse is added through the UI; answer 1 to the guest alert opens CheckOut,
                // link 1 places the order and returns home, and answer 1 closes the success alert.
                phone.Tap("Linen Blouse");
                phone.Tap("ADD TO CART");
                phone.Tap("label CART");
                phone.Tap("BUY NOW");
                Assert.Contains("Checkout as guest", phone.Alert);
                phone.Do("1");
                Assert.IsType<CheckOut>(phone.CurrentPage);
                Assert.Contains("Total: 420.00 LE", phone.Screen());
                phone.Do("link 1");
                Assert.IsType<HomePage>(phone.CurrentPage);
                Assert.Contains("Your order has been placed successfully", phone.Alert);
                phone.Do("1");

                // Afterwards the server cart is empty, a single pending order holds only product 8
                // with pickup location 1, and the header icon is back to the empty cart.png.
                Assert.Empty(WebApiServices.getShoppingCartItems().Items);
                var order = Shop.Orders.Single();
                Assert.Equal(8, order.Items.Single().ProductId);
                Assert.Equal(390m, order.Total);
                Assert.Equal("1", order.PickupLocationId);
                Assert.Equal(Nop.Core.Domain.Orders.OrderStatus.Pending, order.Status);
                Assert.Contains("button cart.png", phone.Screen());
            }
        }

        [Fact]
        public void BuyNowAsksAGuestWhereGuestCheckoutIsAllowedElseGoesToLoginAndACustomerGoesStraightOnUnlessAnItemIsUnpublished()
        {
            using (var phone = TestPhone.StartHome())
            {
                Assert.Equal("", WebApiServices.addToCart(1, new ProductDetailsMobileModel { Id = 11 }).errorMessage);
                phone.Tap("label CART");
                phone.Tap("BUY NOW");
                // Answer 2 to the guest alert goes to login instead of checkout.
                phone.Do("2");
                Assert.IsType<LoginPage>(phone.CurrentPage);
                phone.Do("back");

                // With guest checkout switched off in the shop settings, BUY NOW skips the alert
                // and goes straight to login.
                Shop.Settings.AnonymousCheckoutAllowed = false;
                phone.Tap("BUY NOW");
                Assert.Null(phone.Alert);
                Assert.IsType<LoginPage>(phone.CurrentPage);
                phone.Do("back");

                // Logging in through the API, not through the page, is enough for the next BUY NOW
                // to reach CheckOut with its delivery section.
                Assert.Equal("Logged in!", WebApiServices.login("demo@draderex.test", "Demo1234"));
                phone.Tap("BUY NOW");
                Assert.IsType<CheckOut>(phone.CurrentPage);
                Assert.Contains("Deliver to:", phone.Screen());
                phone.Do("back");

                // Once the belt is unpublished, the cart is opened again and BUY NOW stays on the
                // cart, with a notice naming the belt.
                Shop.Products.Single(p => p.Id == 11).Published = false;
                phone.Tap("label CART");
                phone.Tap("BUY NOW");
                Assert.IsType<CartPage>(phone.CurrentPage);
                Assert.Contains(phone.Notices, n => n.Contains("Leather Belt"));
            }
        }

        [Fact]
        public void TheServerKeepsQuantitiesWithinTheStockAndTheCartShowsItsWarnings()
        {
            using (var phone = TestPhone.StartHome())
            {
                // The third argument starts the line at quantity 3; the + that follows leaves it
                // at 3, and 4,350.00 LE is 3 × 1,450.00.
                Assert.Equal("", WebApiServices.addToCart(1, new ProductDetailsMobileModel { Id = 7 }, "3").errorMessage);
                phone.Tap("label CART");
                phone.Tap("button +");
                Assert.Contains("label 3", phone.Screen());
                Assert.Contains("label 4,350.00 LE", phone.Screen());

                // Lowering the stock below the cart's quantity makes the reopened cart show the
                // limit. The checkout attempt (guest, then link 1) stays on CheckOut with the same
                // warning, places no order and keeps the cart line.
                Shop.Products.Single(p => p.Id == 7).Stock = 2;
                phone.Tap("label CART");
                Assert.Contains("The maximum quantity allowed is 2", phone.Screen());
                phone.Tap("BUY NOW");
                phone.Do("1");
                phone.Do("link 1");
                Assert.IsType<CheckOut>(phone.CurrentPage);
                Assert.Contains("The maximum quantity allowed is 2", phone.Screen());
                Assert.Empty(Shop.Orders);
                Assert.Single(WebApiServices.getShoppingCartItems().Items);
            }
        }

        [Fact]
        public void TheWishlistListsItemsDeletesAfterAskingMovesOneToTheCartAndGoesOnShopping()
        {
            using (var phone = TestPhone.StartHome())
            {
                // The first argument 2 puts both products in the wishlist instead of the cart.
                Assert.Equal("", WebApiServices.addToCart(2, new ProductDetailsMobileModel { Id = 11 }).errorMessage);
                Assert.Equal("", WebApiServices.addToCart(2, new ProductDetailsMobileModel { Id = 8 }).errorMessage);
                phone.Tap("FAVOURITES");
                Assert.IsType<WishlistPage>(phone.CurrentPage);
                Assert.Contains("label Leather Belt", phone.Screen());
                Assert.Contains("label 390.00 LE", phone.Screen());
                // As in the cart, answer 2 keeps the item, and the confirmed delete of the first
                // row removes the belt.
                phone.Tap("deleteicon", "Linen Blouse");
                phone.Do("2");
                phone.Tap("deleteicon");
                phone.Do("1");
                Assert.DoesNotContain("Leather Belt", phone.Screen());
                Assert.Contains("Linen Blouse", phone.Screen());
                phone.Tap("Continue shopping");
                Assert.IsType<HomePage>(phone.CurrentPage);

                // ADD TO CART on the wishlist moves its only item: the cart page opens with it,
                // the server wishlist is empty, and going back shows the wishlist without it.
                phone.Tap("FAVOURITES");
                phone.Tap("ADD TO CART");
                Assert.IsType<CartPage>(phone.CurrentPage);
                Assert.Contains("label Linen Blouse", phone.Screen());
                Assert.Empty(WebApiServices.getWishlistItems().Items);
                phone.Do("back");
                Assert.DoesNotContain("Linen Blouse", phone.Screen());
            }
        }
    }
}
