// Stands in for the shop's mobile OData service model: the entity sets and the operations the app
// calls, built from the app's own model classes (EDM namespace = CLR namespace, container Default.Container).
using Microsoft.OData.Edm;
using Microsoft.OData.ModelBuilder;
using Grand.Plugin.Misc.Mobile.Models;
using Nop.Web.Models.Catalog;
using Nop.Web.Models.Customer;
using Nop.Web.Models.Order;
using Nop.Web.Models.ShoppingCart;

namespace ShopServer
{
    public static class EdmModel
    {
        public static IEdmModel Build()
        {
            var b = new ODataConventionModelBuilder();
            b.EntitySet<Default.ShoppingCartMobileModel>("ShoppingCartMobileModel");
            b.EntitySet<Default.CommonModel>("CommonModel");
            b.EntitySet<Default.Picture>("Picture");
            b.EntitySet<Default.ProductOverviewMobileModel>("ProductOverviewMobileModel");
            b.EntitySet<Customer.Customer>("Customer");

            // The app's result and parameter classes are complex types, also those that carry an Id
            // (as entity types they would lose their collections).
            foreach (var t in typeof(Default.Container).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericType
                && t.GetConstructor(Type.EmptyTypes) != null && (t.Namespace?.StartsWith("Nop.Web.Models") == true || t.Namespace == "Grand.Plugin.Misc.Mobile.Models")))
                b.AddComplexType(t);

            var cart = b.EntityType<Default.ShoppingCartMobileModel>().Collection;
            Function(cart, "ShoppingCart", "GetShoppingCartItems").Returns<ShoppingCartModel>();
            Function(cart, "ShoppingCart", "GetWishlistItems").Returns<WishlistModel>();
            Function(cart, "ShoppingCart", "OrderTotals").Returns<OrderTotalsMobileModel>();
            foreach (var name in new[] { "ReOrder", "RemoveProductfromCart", "MoveFromWishlistToShoppingCart" })
            {
                var f = Function(cart, "ShoppingCart", name);
                f.Parameter<string>("id");
                f.Returns<string>();
            }
            var update = Function(cart, "ShoppingCart", "UpdateCart");
            update.Parameter<string>("id");
            update.Parameter<int>("quantity");
            update.Returns<string>();
            Function(cart, "ShoppingCart", "AnonymousCheckoutAllowed").Returns<bool>();
            var add = Action(cart, "ShoppingCart", "AddProductToCart");
            add.Parameter<AddProductToCartModel>("cart");
            add.Returns<string>();

            var common = b.EntityType<Default.CommonModel>().Collection;
            var topic = Function(common, "Common", "GetTopicBySystemName");
            topic.Parameter<string>("systemname");
            topic.Returns<string>();
            Action(common, "Common", "SetLanguage").Parameter<string>("langid");

            var products = b.EntityType<Default.ProductOverviewMobileModel>().Collection;
            var home = Action(products, "Categories", "GetAllDataHomePage");
            home.Parameter<string>("parentId");
            home.Returns<MobileHomePageModel>();
            var byParent = Action(products, "Categories", "CategoriesByParentId");
            byParent.Parameter<string>("parentId");
            byParent.ReturnsCollection<CategoryMobileModel>();
            var byParentHome = Action(products, "Categories", "CategoriesByParentIdhomepage");
            byParentHome.Parameter<string>("parentId");
            byParentHome.ReturnsCollection<CategoryMobileModel>();
            var filters = Action(products, "Categories", "GetFilterProducts");
            filters.Parameter<SearchModel>("search");
            filters.ReturnsCollection<SpecificationAttributeOptionFilterModel>();
            Action(products, "Categories", "StoreLocation").ReturnsCollection<StoreLocationModel>();
            var returns = Action(products, "Categories", "ReturnRequest");
            returns.Parameter<string>("ReturnOrderId");
            returns.Returns<ReturnRequestMobileModel>();
            var byId = Function(products, "Products", "GetProductById");
            byId.Parameter<string>("productId");
            byId.Returns<ProductDetailsMobileModel>();
            var reviews = Action(products, "Products", "ProductReviews");
            reviews.Parameter<string>("productId");
            reviews.ReturnsCollection<ProductReviewModel>();
            var search = Action(products, "Products", "SearchProducts");
            search.Parameter<SearchModel>("search");
            search.ReturnsCollectionFromEntitySet<Default.ProductOverviewMobileModel>("ProductOverviewMobileModel");
            var review = Action(products, "Products", "AddProductReview");
            review.Parameter<string>("ProductId");
            review.Parameter<string>("Title");
            review.Parameter<string>("ReviewText");
            review.Parameter<int>("Rating");

            var customers = b.EntityType<Customer.Customer>().Collection;
            var login = Action(customers, "Customer", "Login");
            login.Parameter<string>("login");
            login.Parameter<string>("password");
            login.Returns<MobileUser>();
            Function(customers, "Customer", "Info").Returns<CustomerInfoModel>();
            Function(customers, "Customer", "PrepareRegister").Returns<RegisterModel>();
            Function(customers, "Customer", "GetRewardPoints").Returns<CustomerRewardPointsModel>();
            Function(customers, "Customer", "PrepareAddress").Returns<CustomerAddressEditModel>();
            var prepare = Function(customers, "Customer", "PrepareAddress");
            prepare.Parameter<string>("addressId");
            prepare.Returns<CustomerAddressEditModel>();
            var states = Function(customers, "Customer", "GetStatesByCountryId");
            states.Parameter<string>("countryId");
            states.ReturnsCollection<Nop.Web.Models.Common.BaseViewModel>();
            Function(customers, "Customer", "Addresses").Returns<CustomerAddressListModel>();
            var order = Function(customers, "Customer", "GetOrderById");
            order.Parameter<string>("orderid");
            order.Returns<OrderDetailsModel>();
            Function(customers, "Customer", "GetCookieAuth").Returns<string>();
            return b.GetEdmModel();
        }

        static FunctionConfiguration Function<T>(EntityCollectionConfiguration<T> set, string ns, string name) where T : class
        {
            var f = set.Function(name);
            f.Namespace = ns;
            return f;
        }

        static ActionConfiguration Action<T>(EntityCollectionConfiguration<T> set, string ns, string name) where T : class
        {
            var a = set.Action(name);
            a.Namespace = ns;
            return a;
        }
    }
}
