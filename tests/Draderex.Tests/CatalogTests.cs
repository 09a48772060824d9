/*
 * Walks the catalog screens on a TestPhone: category navigation, product lists with paging,
 * filters, sorting, keyword search, the product page and its attributes, add to cart, wishlist
 * hearts, reviews and the picture popup. Most tests reach a list through the footer categories.
 * They then read it back from its ProductsViewModel through Names rather than from the screen
 * text, so the asserted order is the view model's. Results are compared with fixed product names
 * from the shop data. Effects on the server are checked through WebApiServices or the Store.
 */
using System.Linq;
using Draderex.Helper;
using Draderex.ViewModels;
using Draderex.Views;
using Grand.Plugin.Misc.Mobile.Models;
using Host;
using Xamarin.Forms;
using Xunit;

namespace Draderex.Tests
{
    /// <summary>Jobs 7-16: categories, product lists, filters, sorting, search, details, add to cart, hearts, reviews, pictures.</summary>
    public class CatalogTests
    {
        /// <summary>
        /// Shortcut to the server's store; the paging test compares against all of its products,
        /// and the review test reads the last stored review.
        /// </summary>
        static ShopServer.Store Shop => ShopServer.Server.Store;

        /// <summary>
        /// Product names in list order from the current page's ProductsViewModel; this works only
        /// while a page bound to that view model is shown, otherwise the cast throws.
        /// </summary>
        static string[] Names(Phone phone) => ((ProductsViewModel)phone.CurrentPage.BindingContext).ProductsItems.Select(p => p.Name).ToArray();

        /// <summary>
        /// The view model behind an open product page; the cast fails on any other page.
        /// </summary>
        static ProductsViewModel Details(Phone phone) => (ProductsViewModel)((ProductDetailsPage)phone.CurrentPage).BindingContext;

        /// <summary>Opens a product list of all products, a page size of its own, as the menu's lists do.</summary>
        static void OpenAllProducts(Phone phone, int pageSize)
        {
            // The page is pushed straight onto the detail navigation with an empty category Id,
            // which lists every product in the store. RunUntilIdle lets its first load finish
            // before the caller asserts.
            App.masterDetailPage.Detail.Navigation.PushAsync(new ProductsPage(1, new CategoryMobileModel { Name = "All", Id = "" }, pageSize));
            phone.RunUntilIdle();
        }

        /// <summary>
        /// In every call the last label tapped is a leaf category (T-Shirts, Dresses), so the phone
        /// ends on that category's product list.
        /// </summary>
        static void OpenProduct(Phone phone, string category, string product)
        {
            phone.Tap("label CATEGORIES");
            phone.Tap("label " + category);
            phone.Tap("label " + product);
        }

        [Fact]
        public void CategoriesFromTheFooterOpenSubCategoriesAndALeafOpensItsProducts()
        {
            using (var phone = TestPhone.StartHome())
            {
                phone.Tap("label CATEGORIES");
                Assert.IsType<CategoriesPage>(phone.CurrentPage);
                Assert.Contains("label Accessories", phone.Screen());
                // Men has subcategories and opens another CategoriesPage, while Trousers is a leaf
                // and opens its products.
                phone.Tap("label Men");
                Assert.IsType<CategoriesPage>(phone.CurrentPage);
                Assert.Contains("label Trousers", phone.Screen());
                phone.Tap("label Trousers");
                Assert.IsType<ProductsPage>(phone.CurrentPage);
                Assert.Equal(new[] { "Slim Denim Jeans", "Chino Trousers" }, Names(phone));
            }
        }

        [Fact]
        public void AProductListFiltersByItsSubCategoryChipsAndTheMenuListsNewProductsAndBestSellers()
        {
            using (var phone = TestPhone.StartHome())
            {
                OpenProduct(phone, "Men", "T-Shirts");
                Assert.Equal(new[] { "Classic Cotton T-Shirt", "Striped Polo Shirt" }, Names(phone));
                // Tapping a sibling chip on the T-Shirts list reloads it with the Shirts
                // subcategory's products.
                phone.Tap("label Shirts");
                Assert.Equal(new[] { "Linen Summer Shirt" }, Names(phone));

                // Of the menu's lists, New products holds 6 products, and Best sellers starts with
                // the jeans and leaves out the blouse.
                phone.Do("menu");
                phone.Tap("label New products");
                Assert.Equal(6, Names(phone).Length);
                Assert.Contains("label Leather Handbag", phone.Screen());
                phone.Do("menu");
                phone.Tap("label Best sellers");
                Assert.Equal(new[] { "Slim Denim Jeans", "Striped Polo Shirt", "Classic Cotton T-Shirt" }, Names(phone).Take(3));
                Assert.DoesNotContain("Linen Blouse", Names(phone));
            }
        }

        [Fact]
        public void ReachingTheEndLoadsTheNextPageUntilThereIsNoMoreAndPullToRefreshStartsAgain()
        {
            using (var phone = TestPhone.StartHome())
            {
                // The argument to "more" is the screen number of the list line; with page size 5,
                // loads at 5 and 10 items reach all 12 products in the store's order.
                OpenAllProducts(phone, 5);
                Assert.Equal(5, Names(phone).Length);
                phone.Do("more " + phone.NumberOf("list, 5 items"));
                phone.Do("more " + phone.NumberOf("list, 10 items"));
                Assert.Equal(Shop.Products.Select(p => p.Name), Names(phone));
                // A further "more" at 12 finds nothing and sets ItemTreshold to -1, so loading
                // stops; refresh reloads the first 5 and sets it back to 1.
                phone.Do("more " + phone.NumberOf("list, 12 items"));
                Assert.Equal(-1, ProductsPage.viewModel.ItemTreshold);
                phone.Do("refresh");
                Assert.Equal(5, Names(phone).Length);
                Assert.Equal(1, ProductsPage.viewModel.ItemTreshold);
            }
        }

        [Fact]
        public void FiltersShowTheCategorysOptionsAndApplyReloadsWithTheChosenOptionsAndPriceRange()
        {
            using (var phone = TestPhone.StartHome())
            {
                OpenProduct(phone, "Women", "Dresses");
                // A keyword typed in the search box and then left with two backs must not leave
                // the dresses list empty.
                phone.Tap("searchicon2.png");
                phone.Do("type " + phone.NumberOf("search [") + " wool");
                phone.Do("back");
                phone.Do("back");
                Assert.DoesNotContain("No items", phone.Screen());
                // The filter page offers only this category's options: the Winter season, but
                // nothing named Linen.
                phone.Tap("label Filter");
                string filters = phone.Screen();
                Assert.Contains("label Season:", filters);
                Assert.Contains("label Winter", filters);
                Assert.DoesNotContain("Linen", filters);
                // Winter alone leaves the Evening Maxi Dress.
                phone.Tap("label Winter");
                phone.Tap("Apply filter");
                Assert.Equal(new[] { "Evening Maxi Dress" }, Names(phone));
                phone.Tap("label Evening Maxi Dress");
                Assert.IsType<ProductDetailsPage>(phone.CurrentPage);
                phone.Do("back");

                // Tapping Winter again clears it, since the result is the non-winter dress; the
                // 0-1000 price range alone leaves the Floral Summer Dress.
                phone.Tap("label Filter");
                phone.Tap("label Winter");
                phone.Do("type " + phone.NumberOf("range 0 - ") + " 0-1000");
                phone.Tap("Apply filter");
                Assert.Equal(new[] { "Floral Summer Dress" }, Names(phone));

                // The filter page keeps the applied range, while a new range that is closed with
                // Close.png instead of applied is not used, as the refresh still gives the 0-1000
                // result.
                phone.Tap("label Filter");
                Assert.Contains("range 0 - 1000 ", phone.Screen());
                phone.Do("type " + phone.NumberOf("range 0 - ") + " 1000-2000");
                phone.Tap("Close.png");
                Assert.IsType<ProductsPage>(phone.CurrentPage);
                phone.Do("refresh");
                Assert.Equal(new[] { "Floral Summer Dress" }, Names(phone));
            }
        }

        [Fact]
        public void SortingReordersTheList()
        {
            using (var phone = TestPhone.StartHome())
            {
                OpenProduct(phone, "Women", "Dresses");
                // Each sort choice reloads the two dresses: high-to-low price puts the evening
                // dress first, Newest the floral one, and A to Z the evening dress by name.
                phone.Tap("label SORT");
                phone.Tap("Price: High to Low");
                Assert.Equal(new[] { "Evening Maxi Dress", "Floral Summer Dress" }, Names(phone));
                phone.Tap("label SORT");
                phone.Tap("Newest");
                Assert.Equal(new[] { "Floral Summer Dress", "Evening Maxi Dress" }, Names(phone));
                phone.Tap("label SORT");
                phone.Tap("Name: A to Z");
                Assert.Equal(new[] { "Evening Maxi Dress", "Floral Summer Dress" }, Names(phone));
            }
        }

        [Fact]
        public void TheChosenOptionsPriceRangeAndOrderReachEveryPageOfTheSearch()
        {
            using (var phone = TestPhone.StartHome())
            {
                // Page size 2 checks that the Summer option, the 0-500 range and the low-to-high
                // order stay in force for every following page, including after a visit to a
                // product and back.
                OpenAllProducts(phone, 2);
                phone.Tap("label Filter");
                phone.Tap("label Summer");
                phone.Do("type " + phone.NumberOf("range 0 - ") + " 0-500");
                phone.Tap("Apply filter");
                phone.Tap("label SORT");
                phone.Tap("Price: Low to High");
                Assert.Equal(new[] { "Boys Cotton Shorts", "Classic Cotton T-Shirt" }, Names(phone));
                phone.Tap("label Boys Cotton Shorts");
                phone.Do("back");
                // Pages load at 2 and 4 items, and the load at 5 finds the end, leaving five
                // products in price order.
                phone.Do("more " + phone.NumberOf("list, 2 items"));
                phone.Do("more " + phone.NumberOf("list, 4 items"));
                phone.Do("more " + phone.NumberOf("list, 5 items"));
                Assert.Equal(new[] { "Boys Cotton Shorts", "Classic Cotton T-Shirt", "Striped Polo Shirt", "Linen Blouse", "Linen Summer Shirt" }, Names(phone));
            }
        }

        [Fact]
        public void SearchOpensTheMatchingProductsAndRefusesAnEmptyKeywordAndNoSearchType()
        {
            using (var phone = TestPhone.StartHome())
            {
                phone.Tap("searchicon2.png");
                // search is the screen number of the search entry; typing nothing into it gives
                // the keyword error.
                int search = phone.NumberOf("search [");
                phone.Do("type " + search);
                Assert.Contains("error: Please enter a keyword", phone.Notices);
                // A keyword that matches opens a ProductsPage with the results.
                phone.Do("type " + search + " light");
                Assert.IsType<ProductsPage>(phone.CurrentPage);
                Assert.Equal(new[] { "Linen Summer Shirt" }, Names(phone));

                phone.Do("back");
                // After the tap on Search in products, a keyword is refused with the select-where
                // error and the search page stays; its type is checked by name.
                phone.Tap("label Search in products");
                phone.Do("type " + search + " linen");
                Assert.Equal("SearchPage", phone.CurrentPage.GetType().Name);
                Assert.Contains("error: Please select where to search", phone.Notices);
            }
        }

        [Fact]
        public void TheProductPageShowsTheProductItsAttributesQuantityMoreAndRelatedProducts()
        {
            using (var phone = TestPhone.StartHome())
            {
                // The page shows both pictures, two price labels, the XL size and the related
                // shirts, but the full description stays hidden until Show more.
                OpenProduct(phone, "Men", "T-Shirts");
                phone.Tap("label Classic Cotton T-Shirt");
                string screen = phone.Screen();
                foreach (var text in new[] { "image tshirt-classic-1.jpg", "image tshirt-classic-2.jpg", "label 180.00 LE", "label 220.00 LE", "label 2", "label XL", "label Striped Polo Shirt", "label Linen Summer Shirt" })
                    Assert.Contains(text, screen);
                // The rating bar shows 5, and the colours come from the view model's ColorList in
                // this order.
                Assert.Equal(5, ((Messier16.Forms.Controls.RatingBar)phone.CurrentPage.FindByName("ratingBar")).Rating);
                Assert.Equal(new[] { "White", "Black", "Blue" }, Details(phone).ColorList.Select(c => c.Name));
                Assert.DoesNotContain("pure cotton", screen);

                phone.Tap("label Show more");
                Assert.Contains("label A soft round-neck T-shirt in pure cotton for every day.", phone.Screen());
                // The quantity starts at 1: two + and one - give 1 + 2 - 1 = 2.
                phone.Tap("button +");
                phone.Tap("button +");
                phone.Tap("button -");
                Assert.Equal("2", ((Label)phone.CurrentPage.FindByName("lblQuantity")).Text);
            }
        }

        [Fact]
        public void AddToCartSendsTheChosenSizeColourAndQuantityAndUpdatesTheCartIcon()
        {
            using (var phone = TestPhone.StartHome())
            {
                OpenProduct(phone, "Men", "T-Shirts");
                phone.Tap("label Classic Cotton T-Shirt");
                // Size L, the black swatch and one + give a single cart line of quantity 2
                // carrying both attributes, with a toast and the full cart icon.
                phone.Tap("label L");
                phone.Tap("colour #FF000000");
                phone.Tap("button +");
                phone.Tap("label ADD TO CART");
                Assert.Contains("toast: Classic Cotton T-Shirt has been added to your cart", phone.Notices);
                var item = WebApiServices.getShoppingCartItems().Items.Single();
                Assert.Equal(2, item.Quantity);
                Assert.Equal("Size: L, Colour: Black", item.AttributeInfo);
                Assert.Contains("image cartfull.png", phone.Screen());
            }
        }

        [Fact]
        public void AddToCartRefusesRequiredAttributesNotChosenAndAProductOutOfStock()
        {
            using (var phone = TestPhone.StartHome())
            {
                // The polo needs Size and Colour. With none chosen, both errors come in one notice
                // joined by a newline; with M chosen only the colour error remains, and nothing
                // reaches the cart.
                OpenProduct(phone, "Men", "T-Shirts");
                phone.Tap("label Striped Polo Shirt");
                phone.Tap("label ADD TO CART");
                Assert.Contains("error: Please select Size\n Please select Colour", phone.Notices);
                phone.Tap("label M");
                phone.Tap("label ADD TO CART");
                Assert.Contains("error: Please select Colour", phone.Notices);
                Assert.Empty(WebApiServices.getShoppingCartItems().Items);

                // Back on the T-Shirts list, the Trousers chip leads to the jeans, which are out
                // of stock, so the add is refused and the cart icon stays empty.
                phone.Do("back");
                phone.Tap("label Trousers");
                phone.Tap("label Slim Denim Jeans");
                phone.Tap("label ADD TO CART");
                Assert.Contains("error: Out of stock", phone.Notices);
                Assert.Empty(WebApiServices.getShoppingCartItems().Items);
                Assert.Contains("image cart.png", phone.Screen());
            }
        }

        [Fact]
        public void HeartsAddToTheWishlistAskForRequiredAttributesAndRemoveAgain()
        {
            using (var phone = TestPhone.StartHome())
            {
                // On the home screen the element just before a product's name label is its heart,
                // so its number is the name's number minus 1.
                int heart = phone.NumberOf("label Classic Cotton T-Shirt") - 1;
                // Each tap toggles: product 1 is added to the wishlist, removed, then added again
                // for the list check below.
                phone.Do("tap " + heart);
                Assert.Equal(1, WebApiServices.getWishlistItems().Items.Single().ProductId);
                Assert.Contains(heart + ". image fullheart.png", phone.Screen());
                phone.Do("tap " + heart);
                Assert.Empty(WebApiServices.getWishlistItems().Items);
                Assert.Contains(heart + ". image heart.png", phone.Screen());
                phone.Do("tap " + heart);

                OpenProduct(phone, "Men", "T-Shirts");
                // The list opened afterwards marks the wished product, first in the list, with a
                // full heart.
                Assert.Equal("fullheart.png", ProductsPage.viewModel.ProductsItems[0].WishListIcon);
                // offMain turns true if any CachedImage on this page gets a new Source off the
                // loop's main thread; the last assertion requires every such change to run on the
                // main thread.
                bool offMain = false;
                foreach (var image in TestPhone.Descendants(phone.CurrentPage).OfType<FFImageLoading.Forms.CachedImage>())
                    image.PropertyChanged += (s, e) => offMain |= e.PropertyName == "Source" && !phone.Loop.IsMainThread;
                // A heart on a product with required attributes opens the attributes popup. It
                // refuses to add until Size (XL, tapped through the element before its label) and
                // Colour (Red) are chosen, then closes back to the list with a full heart.
                phone.Do("tap " + (phone.NumberOf("label Striped Polo Shirt") - 1));
                Assert.Equal("ProductAttributesPopupPage", phone.CurrentPage.GetType().Name);
                phone.Tap("button ADD TO CART");
                Assert.Contains("error: Please select Size\n Please select Colour", phone.Notices);
                phone.Do("tap " + (phone.NumberOf("label XL") - 1));
                phone.Tap("label Red");
                phone.Tap("button ADD TO CART");
                Assert.IsType<ProductsPage>(phone.CurrentPage);
                Assert.Contains("image fullheart.png", phone.Screen());
                Assert.Equal("Size: XL, Colour: Red", WebApiServices.getWishlistItems().Items.Last().AttributeInfo);
                Assert.False(offMain);
            }
        }

        [Fact]
        public void ReviewsAreListedAndANewOneNeedsAllThreeFieldsAndShowsInTheRating()
        {
            using (var phone = TestPhone.StartHome())
            {
                OpenProduct(phone, "Men", "T-Shirts");
                phone.Tap("label Classic Cotton T-Shirt");
                // The reviews page lists the 2 existing reviews with title, text and author.
                phone.Tap("label Reviews");
                string reviews = phone.Screen();
                Assert.Contains("label (2) Review title", reviews);
                Assert.Contains("label Soft fabric and true to size.", reviews);
                Assert.Contains("label By Mona", reviews);
                phone.Tap("Back to product");

                // A title and a rating alone are refused with an alert that answer 1 closes; the
                // element after the Rating label is the one-star choice, as the stored rating of 1
                // shows.
                phone.Tap("label Rating");
                phone.Do("type " + phone.NumberOf("entry") + " Too short");
                phone.Do("tap " + (phone.NumberOf("label Rating") + 1));
                phone.Tap("Submit");
                Assert.Contains("Please fill in all fields", phone.Alert);
                phone.Do("1");
                // With the text filled in, the review is saved, the page stays on the product, and
                // the rating bar and its label drop to 3.
                phone.Do("type " + phone.NumberOf("editor") + " The sleeves are short.");
                phone.Tap("Submit");
                Assert.Contains("toast: Your review has been added", phone.Notices);
                Assert.IsType<ProductDetailsPage>(phone.CurrentPage);
                var review = Shop.Reviews.Last();
                Assert.Equal(("Too short", "The sleeves are short.", 1), (review.Title, review.Text, review.Rating));
                Assert.Equal(3, ((Messier16.Forms.Controls.RatingBar)phone.CurrentPage.FindByName("ratingBar")).Rating);
                Assert.Contains("label 3", phone.Screen());
            }
        }

        [Fact]
        public void ThePicturePopupShowsTheTappedPictureAndCloses()
        {
            using (var phone = TestPhone.StartHome())
            {
                OpenProduct(phone, "Men", "T-Shirts");
                phone.Tap("label Classic Cotton T-Shirt");
                // Tapping the second picture opens the popup showing it, and tapping the picture
                // in the popup closes it back to the product page.
                phone.Tap("image tshirt-classic-2.jpg");
                phone.Tap("image tshirt-classic-2.jpg");
                Assert.Equal("DisplayImagePopupPage", phone.CurrentPage.GetType().Name);
                Assert.Contains("image tshirt-classic-2.jpg", phone.Screen());
                phone.Tap("image tshirt-classic-2.jpg");
                Assert.IsType<ProductDetailsPage>(phone.CurrentPage);
            }
        }
    }
}
