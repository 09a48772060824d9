// Stands in for the shop's mobile OData controllers: one per entity set, one method per operation the app calls.
using Grand.Plugin.Misc.Mobile.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.OData.Formatter;
using Microsoft.AspNetCore.OData.Routing.Controllers;
using Microsoft.OData;
using Nop.Web.Models.Customer;
using Nop.Web.Models.Order;
using Nop.Web.Models.ShoppingCart;

namespace ShopServer
{
    public abstract class ShopODataController : ODataController
    {
        protected static Store S => Server.Store;
        protected CustomerRow Me => Auth.Customer(HttpContext);
        protected Map M => new Map(Me, Request);

        /// <summary>A 400 OData error whose message is all the messages joined with ", ".</summary>
        protected IActionResult Error(IEnumerable<string> messages, IEnumerable<int> attributeIds = null)
        {
            var error = new ODataError { Code = "Warning", Message = string.Join(", ", messages) };
            if (attributeIds != null && attributeIds.Any())
                error.Details = attributeIds.Select(id => new ODataErrorDetail { Code = "Attribute", Message = "", Target = id.ToString() }).ToList();
            return BadRequest(error);
        }

        protected IActionResult Error(string message) => Error(new[] { message });

        protected IActionResult Done(List<string> warnings) => warnings.Count > 0 ? Error(warnings) : Ok("");

        protected static int Number(string s) => int.TryParse(s, out int n) ? n : 0;
    }

    public class ShoppingCartMobileModelController : ShopODataController
    {
        [HttpGet]
        public IActionResult GetShoppingCartItems()
        {
            var model = new ShoppingCartModel();
            foreach (var i in S.Items(Me, 1))
                model.Items.Add(M.CartItem(i));
            return Ok(model);
        }

        [HttpGet]
        public IActionResult GetWishlistItems()
        {
            var model = new WishlistModel();
            foreach (var i in S.Items(Me, 2))
                model.Items.Add(M.WishlistItem(i));
            return Ok(model);
        }

        [HttpGet]
        public IActionResult OrderTotals() => Ok(new OrderTotalsMobileModel { SubTotal = Store.Money(S.GetTotals(Me).Subtotal) });

        [HttpGet]
        public IActionResult ReOrder(string id) => Done(S.ReOrder(Me, Number(id)));

        [HttpGet]
        public IActionResult RemoveProductfromCart(string id) =>
            S.Remove(Me, Number(id)) ? Ok("") : Error(M.L("Shopping cart item not found", "المنتج غير موجود في السلة"));

        [HttpGet]
        public IActionResult MoveFromWishlistToShoppingCart(string id) => Done(S.MoveToCart(Me, Number(id)));

        [HttpGet]
        public IActionResult UpdateCart(string id, int quantity) => Done(S.UpdateQuantity(Me, Number(id), quantity));

        [HttpGet]
        public IActionResult AnonymousCheckoutAllowed() => Ok(S.Settings.AnonymousCheckoutAllowed);

        [HttpPost]
        public IActionResult AddProductToCart(ODataActionParameters parameters)
        {
            if (!(parameters?["cart"] is AddProductToCartModel cart))
                return Error("The cart parameter is missing");
            var attributeIds = new List<int>();
            var type = cart.ShoppingCartTypeId == 2 ? 2 : 1;
            var warnings = S.AddToCart(Me, type, cart.ProductId, cart.Quantity, cart.AttributeValueIds.ToList(), out int itemId, attributeIds);
            return warnings.Count > 0 ? Error(warnings, attributeIds) : Ok(itemId.ToString());
        }
    }

    public class CommonModelController : ShopODataController
    {
        [HttpGet]
        public IActionResult GetTopicBySystemName(string systemname)
        {
            var topic = S.Topics.FirstOrDefault(t => string.Equals(t.SystemName, systemname, StringComparison.OrdinalIgnoreCase));
            return topic == null ? Error(M.L("Topic not found", "الصفحة غير موجودة")) : Ok(M.L(topic.Body, topic.BodyAr));
        }

        [HttpPost]
        public IActionResult SetLanguage(ODataActionParameters parameters)
        {
            int id = Number(parameters?["langid"] as string);
            if (!S.Languages.Any(l => l.Id == id))
                return Error(M.L("Language not found", "اللغة غير موجودة"));
            lock (S)
                Me.LanguageId = id;
            return NoContent();
        }
    }

    public class ProductOverviewMobileModelController : ShopODataController
    {
        static string Text(ODataActionParameters parameters, string name) => parameters != null && parameters.TryGetValue(name, out var v) ? v as string : null;

        [HttpPost]
        public IActionResult GetAllDataHomePage(ODataActionParameters parameters)
        {
            var m = M;
            var model = new MobileHomePageModel();
            foreach (var x in S.Children(Number(Text(parameters, "parentId"))))
                model.CategoriesByParent.Add(m.Category(x));
            foreach (var slide in S.Sliders)
            {
                string url = Request.Scheme + "://" + Request.Host + "/" + S.Picture(slide.Picture);
                model.Sliders.Add(new SliderViewModel { ImageUrl = url, FullSizeImageUrl = url });
            }
            foreach (var p in S.Products.Where(p => p.Published && p.Home))
                model.HomePageProducts.Add(m.HomeProduct(p));
            foreach (var x in S.Categories.Where(x => x.Home).OrderBy(x => x.Order))
                model.HomePageCategories.Add(m.Category(x));
            return Ok(model);
        }

        [HttpPost]
        public IActionResult CategoriesByParentId(ODataActionParameters parameters)
        {
            var m = M;
            return Ok(S.Children(Number(Text(parameters, "parentId"))).Select(m.Category).ToList());
        }

        [HttpPost]
        public IActionResult CategoriesByParentIdhomepage(ODataActionParameters parameters)
        {
            var m = M;
            return Ok(S.Children(Number(Text(parameters, "parentId"))).Where(x => x.Home).Select(m.Category).ToList());
        }

        SearchQuery Query(SearchModel s) => new SearchQuery
        {
            Customer = Me,
            Keyword = s?.Keyword, SearchInDescriptions = s?.SearchInDescriptions ?? false, CategoryIds = s?.CategoryIds.ToList() ?? new List<int>(),
            OnlyNew = s?.MarkedAsNewOnly ?? false, BestSellers = s?.BestSellersOnly ?? false, MinPrice = s?.PriceMin, MaxPrice = s?.PriceMax,
            SpecOptionIds = s?.SpecificationOptionIds.ToList() ?? new List<int>(), OrderBy = s?.OrderBy ?? default,
            PageIndex = s?.PageIndex ?? 0, PageSize = s?.PageSize ?? 0
        };

        [HttpPost]
        public IActionResult GetFilterProducts(ODataActionParameters parameters)
        {
            var m = M;
            return Ok(S.SpecFilters(Query(parameters?["search"] as SearchModel)).Select(f => new SpecificationAttributeOptionFilterModel
            {
                SpecificationAttributeId = f.Spec.Id.ToString(), SpecificationAttributeName = m.L(f.Spec.Name, f.Spec.NameAr),
                SpecificationAttributeOptionId = f.Option.Id.ToString(), SpecificationAttributeOptionName = m.L(f.Option.Name, f.Option.NameAr)
            }).ToList());
        }

        [HttpPost]
        public IActionResult SearchProducts(ODataActionParameters parameters)
        {
            var m = M;
            return Ok(S.Search(Query(parameters?["search"] as SearchModel)).Select(m.Overview).ToList());
        }

        [HttpPost]
        public IActionResult StoreLocation()
        {
            var m = M;
            return Ok(S.StoreLocations.Select((x, i) => m.Location(x, i + 1)).ToList());
        }

        [HttpPost]
        public IActionResult ReturnRequest(ODataActionParameters parameters)
        {
            var m = M;
            var order = S.Order(Me, Number(Text(parameters, "ReturnOrderId")));
            if (order == null)
                return Error(m.L("Order not found", "الطلب غير موجود"));
            var model = new ReturnRequestMobileModel { Id = order.Id, OrderId = order.Id, CustomOrderNumber = order.Id.ToString() };
            foreach (var r in S.ReturnReasons)
                model.AvailableReturnReasons.Add(new Nop.Web.Models.Common.BaseViewModel { Id = r.Id, Name = m.L(r.Name, r.NameAr) });
            foreach (var r in S.ReturnActions)
                model.AvailableReturnActions.Add(new Nop.Web.Models.Common.BaseViewModel { Id = r.Id, Name = m.L(r.Name, r.NameAr) });
            return Ok(model);
        }

        [HttpGet]
        public IActionResult GetProductById(string productId)
        {
            var p = S.Product(Number(productId));
            return p == null ? Error(M.L("Product not found", "المنتج غير موجود")) : Ok(M.Details(p));
        }

        [HttpPost]
        public IActionResult ProductReviews(ODataActionParameters parameters)
        {
            var m = M;
            int id = Number(Text(parameters, "productId"));
            List<ReviewRow> reviews;
            lock (S)
                reviews = S.Reviews.Where(r => r.ProductId == id).OrderByDescending(r => r.Created).ToList();
            return Ok(reviews.Select(m.Review).ToList());
        }

        [HttpPost]
        public IActionResult AddProductReview(ODataActionParameters parameters)
        {
            int rating = parameters != null && parameters.TryGetValue("Rating", out var r) && r is int n ? n : 0;
            var errors = S.AddReview(Me, Number(Text(parameters, "ProductId")), Text(parameters, "Title"), Text(parameters, "ReviewText"), rating);
            return errors.Count > 0 ? Error(errors) : NoContent();
        }
    }

    public class CustomerController : ShopODataController
    {
        static string Decode(string base64)
        {
            try { return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? "")); }
            catch (FormatException) { return null; }
        }

        [HttpPost]
        public IActionResult Login(ODataActionParameters parameters)
        {
            var c = S.Login(Me, parameters?["login"] as string, Decode(parameters?["password"] as string), out string error);
            if (c == null)
                return Error(error);
            return Ok(new MobileUser { PublicKey = c.PublicKey, PrivateKey = c.PrivateKey, CustomerGuid = c.Guid.ToString() });
        }

        [HttpGet]
        public IActionResult Info()
        {
            var c = Me;
            return Ok(new CustomerInfoModel { FirstName = c.FirstName, LastName = c.LastName, Email = c.Email, Phone = c.Phone });
        }

        [HttpGet]
        public IActionResult PrepareRegister() => Ok(new RegisterModel());

        [HttpGet]
        public IActionResult GetRewardPoints()
        {
            var c = Me;
            var model = new CustomerRewardPointsModel();
            int balance = 0;
            lock (S)
                foreach (var p in c.RewardPoints.OrderBy(p => p.Created))
                {
                    balance += p.Points;
                    model.RewardPoints.Insert(0, new RewardPointsHistoryModel { Points = p.Points, PointsBalance = balance, Message = p.Message, CreatedOn = p.Created });
                }
            model.RewardPointsBalance = balance;
            model.RewardPointsAmount = Store.Money(balance * S.Settings.PointValue);
            return Ok(model);
        }

        CustomerAddressEditModel AddressForm(AddressRow a)
        {
            var m = M;
            var address = m.Address(a);
            foreach (var country in S.Countries)
                address.AvailableCountries.Add(new System.Web.Mvc.SelectListItem { Value = country.Id.ToString(), Text = m.L(country.Name, country.NameAr), Selected = country.Id == a?.CountryId });
            var states = S.Country(a?.CountryId ?? S.Countries[0].Id)?.States ?? new List<NamedRow>();
            foreach (var state in states)
                address.AvailableStates.Add(new System.Web.Mvc.SelectListItem { Value = state.Id.ToString(), Text = m.L(state.Name, state.NameAr), Selected = state.Id == a?.StateId });
            return new CustomerAddressEditModel { Address = address };
        }

        [HttpGet]
        public IActionResult PrepareAddress() => Ok(AddressForm(null));

        [HttpGet]
        public IActionResult PrepareAddress(string addressId)
        {
            var a = Me.Addresses.FirstOrDefault(x => x.Id == Number(addressId));
            return addressId != null && a == null ? Error(M.L("Address not found", "العنوان غير موجود")) : Ok(AddressForm(a));
        }

        [HttpGet]
        public IActionResult GetStatesByCountryId(string countryId)
        {
            var m = M;
            var country = S.Country(Number(countryId));
            if (country == null)
                return Error(m.L("Country not found", "الدولة غير موجودة"));
            return Ok(country.States.Select(s => new Nop.Web.Models.Common.BaseViewModel { Id = s.Id, Name = m.L(s.Name, s.NameAr) }).ToList());
        }

        [HttpGet]
        public IActionResult Addresses()
        {
            var m = M;
            var model = new CustomerAddressListModel();
            foreach (var a in Me.Addresses.ToList())
                model.Addresses.Add(m.Address(a));
            return Ok(model);
        }

        [HttpGet]
        public IActionResult GetOrderById(string orderid)
        {
            var order = S.Order(Me, Number(orderid));
            return order == null ? Error(M.L("Order not found", "الطلب غير موجود")) : Ok(M.Order(order));
        }

        [HttpGet]
        public IActionResult GetCookieAuth() => Ok(S.NewCheckoutToken(Me));
    }
}
