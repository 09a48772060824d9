using Categories;
using Common;
using Customer;
using Draderex.ViewModels;
using Draderex.Views.Controls;
using Grand.Plugin.Misc.Mobile.Models;
using Microsoft.OData;
using Newtonsoft.Json;
using Nop.Core.Domain.Catalog;
using Nop.Web.Models.Catalog;
using Nop.Web.Models.Customer;
using Nop.Web.Models.Order;
using Nop.Web.Models.ShoppingCart;
using Products;
using ShoppingCart;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Draderex.Helper
{
    /// <summary>
    /// The app's calls to the shop server: OData operations through Default.Container, and plain
    /// HTTP calls to Api_URL + "api/..." for the work no operation covers. Calls block the calling
    /// thread (pages wrap them in Task.Run); the two category lookups are awaited. String results
    /// are "" on success and the server's message otherwise.
    /// </summary>
    public static class WebApiServices
    {
        /// <summary>
        /// 1 is English; any other value is Arabic.
        /// </summary>
        public static int LanguageId { get; set; } = 1;
        public static bool loggedIn { get; set; }
        public static CustomerInfoModel currentCustomerInfo { get; set; }

        static Default.Container container;
        static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// Signs the public key with the secret key (HMAC-SHA256), as "publicKey:Base64(hash)".
        /// </summary>
        public static string Signature(string publicKey, string secretKey)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secretKey)))
            {
                return publicKey + ":" + Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(publicKey)));
            }
        }

        public static string Base64Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Creates a guest customer with the app's signature, unless keys are already kept, so a
        /// restart goes on as the same customer.
        /// </summary>
        public static void createUser(string signature)
        {
            if (Application.Current.Properties.ContainsKey("PrivateKey"))
            {
                return;
            }
            var user = JsonConvert.DeserializeObject<CreateUserResponse>(callApi(HttpMethod.Post, "CreateUser", null, signature));
            saveKeys(user.PublicKey, user.PrivateKey, user.CustomerGuid);
        }

        /// <summary>
        /// Signs every later request with the customer's kept keys.
        /// </summary>
        public static void initAuthInfo()
        {
            Default.Container.Headers = new Dictionary<string, string>
            {
                { "Signature", Signature(Application.Current.Properties["PublicKey"].ToString(), Application.Current.Properties["PrivateKey"].ToString()) }
            };
        }

        public static void initContainer()
        {
            container = new Default.Container(new Uri(IniProperties.Api_URL + "odata/"));
        }

        static void saveKeys(string publicKey, string privateKey, string customerGuid)
        {
            Application.Current.Properties["PublicKey"] = publicKey;
            Application.Current.Properties["PrivateKey"] = privateKey;
            Application.Current.Properties["CustomerGuid"] = customerGuid;
            Application.Current.SavePropertiesAsync();
        }

        static void setLoggedIn()
        {
            loggedIn = true;
            Application.Current.Properties["LoggedIn"] = true;
            Application.Current.SavePropertiesAsync();
            getCustomerInfo();
        }

        /// <summary>
        /// Sends a plain HTTP call with a JSON body and returns the answer's text; a failure throws
        /// with the server's message.
        /// </summary>
        static string callApi(HttpMethod method, string name, object body, string signature = null)
        {
            var request = new HttpRequestMessage(method, IniProperties.Api_URL + "api/" + name);
            request.Headers.TryAddWithoutValidation("Signature", signature ?? Default.Container.Headers["Signature"]);
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            using (var response = http.Send(request))
            {
                string text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception(JsonConvert.DeserializeObject<ErrorRoot>(text)?.error?.message ?? response.ReasonPhrase);
                }
                return text;
            }
        }

        /// <summary>
        /// The server's message: an OData error sits at the end of the chain
        /// DataServiceQueryException -> DataServiceClientException -> ODataErrorException.
        /// </summary>
        static string errorMessage(Exception ex)
        {
            while (ex.InnerException != null && !(ex is ODataErrorException))
            {
                ex = ex.InnerException;
            }
            return ex is ODataErrorException odataError ? odataError.Error.Message : ex.Message;
        }

        public static string login(string username, string password)
        {
            try
            {
                MobileUser user = container.Customer.Login(username, Base64Encode(password)).GetValue();
                saveKeys(user.PublicKey, user.PrivateKey, user.CustomerGuid);
                initAuthInfo();
                setLoggedIn();
                return "Logged in!";
            }
            catch (Exception ex)
            {
                return errorMessage(ex);
            }
        }

        public static RegisterModel prepareRegister()
        {
            return container.Customer.PrepareRegister().GetValue();
        }

        /// <summary>
        /// Registers the current guest; the answer's Errors list is empty on success.
        /// </summary>
        public static RegisterModel register(RegisterModel model)
        {
            RegisterModel result;
            try
            {
                result = JsonConvert.DeserializeObject<RegisterModel>(callApi(HttpMethod.Post, "Register", model));
            }
            catch (Exception ex)
            {
                return new RegisterModel { Errors = new Collection<string> { errorMessage(ex) } };
            }
            if (result.Errors.Count == 0)
            {
                setLoggedIn();
            }
            return result;
        }

        public static void getCustomerInfo()
        {
            currentCustomerInfo = container.Customer.Info().GetValue();
        }

        public static string editCustomerInfo(CustomerInfoModel model)
        {
            return post("EditCustomerInfo", model);
        }

        /// <summary>
        /// Item2 is 0 with the server's message in Item1, or -1 with its error in Item1.
        /// </summary>
        public static Tuple<string, int> changePassword(string oldPassword, string newPassword, string confirmPassword)
        {
            return messageCall("ChangePassword", new ChangePasswordModel { OldPassword = Base64Encode(oldPassword), NewPassword = Base64Encode(newPassword), ConfirmNewPassword = Base64Encode(confirmPassword) });
        }

        public static Tuple<string, int> passwordRecovery(string email)
        {
            return messageCall("PasswordRecovery", new PasswordRecoveryModel { Email = email });
        }

        static Tuple<string, int> messageCall(string name, object body)
        {
            try
            {
                return new Tuple<string, int>(JsonConvert.DeserializeObject<string>(callApi(HttpMethod.Post, name, body)), 0);
            }
            catch (Exception ex)
            {
                return new Tuple<string, int>(errorMessage(ex), -1);
            }
        }

        /// <summary>
        /// A plain HTTP call whose answer is only success or failure: "" or the error message.
        /// </summary>
        static string post(string name, object body)
        {
            try
            {
                callApi(HttpMethod.Post, name, body);
                return "";
            }
            catch (Exception ex)
            {
                return errorMessage(ex);
            }
        }

        /// <summary>
        /// Runs an operation that answers a string, "" meaning success.
        /// </summary>
        static string send(Func<string> call)
        {
            try
            {
                return call() ?? "";
            }
            catch (Exception ex)
            {
                return errorMessage(ex);
            }
        }

        public static CustomerAddressListModel getAddresses()
        {
            return container.Customer.Addresses().GetValue();
        }

        /// <summary>
        /// A null id prepares a new address.
        /// </summary>
        public static CustomerAddressEditModel prepareAddress(string addressId = null)
        {
            return addressId == null ? container.Customer.PrepareAddress().GetValue() : container.Customer.PrepareAddress(addressId).GetValue();
        }

        public static string addAddress(CustomerAddressEditModel model)
        {
            return post("AddAddress", model);
        }

        public static string editAddress(CustomerAddressEditModel model)
        {
            return post("EditAddress", model);
        }

        public static string deleteAddress(string addressId)
        {
            return post("DeleteAddress", new { Id = int.Parse(addressId) });
        }

        public static List<Nop.Web.Models.Common.BaseViewModel> GetStatesByCountryId(string countryId)
        {
            return container.Customer.GetStatesByCountryId(countryId).ToList();
        }

        public static CustomerOrderListModel getOrders()
        {
            return JsonConvert.DeserializeObject<CustomerOrderListModel>(callApi(HttpMethod.Get, "Orders", null));
        }

        public static OrderDetailsModel getOrderDetails(string orderId)
        {
            return container.Customer.GetOrderById(orderId).GetValue();
        }

        public static string ReOrder(string orderId)
        {
            return send(() => container.ShoppingCartMobileModel.ReOrder(orderId).GetValue());
        }

        public static ReturnRequestMobileModel ReturnRequest(string orderId)
        {
            return container.ProductOverviewMobileModel.ReturnRequest(orderId).GetValue();
        }

        public static CustomerRewardPointsModel getRewardPoints()
        {
            return container.Customer.GetRewardPoints().GetValue();
        }

        /// <summary>
        /// The token that signs the web checkout in as this customer.
        /// </summary>
        public static string getCookie()
        {
            return container.Customer.GetCookieAuth().GetValue();
        }

        public static bool isCheckoutAsGuestEnabled()
        {
            return container.ShoppingCartMobileModel.AnonymousCheckoutAllowed().GetValue();
        }

        /// <summary>
        /// Tells the server the customer's language: "1" English, "2" Arabic.
        /// </summary>
        public static void setLanguage(string langId)
        {
            container.CommonModel.SetLanguage(langId).Execute();
        }

        /// <summary>
        /// Shows the topic's HTML in the web view and returns it.
        /// </summary>
        public static string getNewsPageTopic(WebView wv, string systemName)
        {
            string body = container.CommonModel.GetTopicBySystemName(systemName).GetValue();
            Device.BeginInvokeOnMainThread(() =>
            {
                wv.Source = new HtmlWebViewSource { Html = body };
            });
            return body;
        }

        public static MobileHomePageModel GetAllHomePageData()
        {
            return container.ProductOverviewMobileModel.GetAllDataHomePage("").GetValue();
        }

        /// <summary>
        /// The sub-categories of a category; "" gives the top level.
        /// </summary>
        public static async Task<List<CategoryMobileModel>> getCategoriesById(string parentId)
        {
            return (await container.ProductOverviewMobileModel.CategoriesByParentId(parentId).ExecuteAsync()).ToList();
        }

        public static async Task<List<CategoryMobileModel>> getParentHomePageCategories()
        {
            return (await container.ProductOverviewMobileModel.CategoriesByParentIdhomepage("").ExecuteAsync()).ToList();
        }

        public static List<StoreLocationModel> getStoresLocation()
        {
            return container.ProductOverviewMobileModel.StoreLocation().Execute().ToList();
        }

        /// <summary>
        /// One page of products (pageIndex counts from 0), filtered by the chosen specification
        /// options and sorted by the chosen order of the product list.
        /// </summary>
        public static List<Default.ProductOverviewMobileModel> getProducts(string categoryId, int pageSize, int pageIndex, string keyword, bool searchInDesc, bool onlyNew, decimal? minPrice, decimal? maxPrice, bool bestSeller)
        {
            SearchModel search = new SearchModel
            {
                CategoryIds = new ObservableCollection<int>(),
                Keyword = keyword,
                SearchInDescriptions = searchInDesc,
                MarkedAsNewOnly = onlyNew,
                BestSellersOnly = bestSeller,
                PriceMin = minPrice,
                PriceMax = maxPrice,
                SpecificationOptionIds = new ObservableCollection<int>(ProductsViewModel.filteredSpecIds),
                OrderBy = ProductsViewModel.sort,
                PageIndex = pageIndex,
                PageSize = pageSize
            };
            if (!string.IsNullOrEmpty(categoryId))
            {
                search.CategoryIds.Add(int.Parse(categoryId));
            }
            return container.ProductOverviewMobileModel.SearchProducts(search).Execute().ToList();
        }

        public static List<SpecificationAttributeOptionFilterModel> getFilters(SearchModel search)
        {
            return container.ProductOverviewMobileModel.GetFilterProducts(search).Execute().ToList();
        }

        public static ProductDetailsMobileModel getProductById(string productId)
        {
            return container.ProductOverviewMobileModel.GetProductById(productId).GetValue();
        }

        public static List<ProductReviewModel> getReviews(string productId)
        {
            return container.ProductOverviewMobileModel.ProductReviews(productId).Execute().ToList();
        }

        public static string addReview(string productId, string title, string text, double rating)
        {
            return send(() =>
            {
                container.ProductOverviewMobileModel.AddProductReview(productId, title, text, (int)rating).Execute();
                return "";
            });
        }

        /// <summary>
        /// Adds the product to the cart (cartType 1) or the wishlist (2) with the values chosen in
        /// the attribute controls. On failure addedToCartItemId is -1, errorMessage holds the
        /// server's warnings joined by ", " and WarningsIds the attributes they concern.
        /// </summary>
        public static (List<int> WarningsIds, int addedToCartItemId, string errorMessage) addToCart(int cartType, ProductDetailsMobileModel product, string quantity = "1", List<Tuple<List<Tuple<View, string>>, AttributeControlType, string>> attributes = null)
        {
            AddProductToCartModel cart = new AddProductToCartModel
            {
                ProductId = product.Id,
                ShoppingCartTypeId = cartType,
                Quantity = int.Parse(quantity),
                AttributeValueIds = new ObservableCollection<int>()
            };
            foreach (var attribute in attributes ?? new List<Tuple<List<Tuple<View, string>>, AttributeControlType, string>>())
            {
                if (attribute.Item2 == AttributeControlType.ColorSquares)
                {
                    // A colour attribute holds its whole list view, whose selected item is the value.
                    var color = ((ListView)attribute.Item1[0].Item1).SelectedItem as ProductAttributeValueModel;
                    if (color != null)
                    {
                        cart.AttributeValueIds.Add(color.Id);
                    }
                }
                else
                {
                    foreach (var radio in attribute.Item1.Where(r => ((CheckboxWrapper)r.Item1).Checked))
                    {
                        cart.AttributeValueIds.Add(int.Parse(radio.Item2));
                    }
                }
            }
            try
            {
                return (new List<int>(), int.Parse(container.ShoppingCartMobileModel.AddProductToCart(cart).GetValue()), "");
            }
            catch (Exception ex)
            {
                var warningsIds = new List<int>();
                for (var e = ex; e != null; e = e.InnerException)
                {
                    if (e is ODataErrorException odataError && odataError.Error.Details != null)
                    {
                        foreach (var detail in odataError.Error.Details)
                        {
                            int id;
                            if (int.TryParse(detail.Target, out id))
                            {
                                warningsIds.Add(id);
                            }
                        }
                    }
                }
                return (warningsIds, -1, errorMessage(ex));
            }
        }

        public static ShoppingCartModel getShoppingCartItems()
        {
            return container.ShoppingCartMobileModel.GetShoppingCartItems().GetValue();
        }

        public static WishlistModel getWishlistItems()
        {
            return container.ShoppingCartMobileModel.GetWishlistItems().GetValue();
        }

        public static OrderTotalsMobileModel getOrderTotals()
        {
            return container.ShoppingCartMobileModel.OrderTotals().GetValue();
        }

        /// <summary>
        /// Removes a cart or wishlist item.
        /// </summary>
        public static string deleteItemFromShoppingCart(string itemId)
        {
            return send(() => container.ShoppingCartMobileModel.RemoveProductfromCart(itemId).GetValue());
        }

        public static string updateCartQuantity(string itemId, int quantity)
        {
            return send(() => container.ShoppingCartMobileModel.UpdateCart(itemId, quantity).GetValue());
        }

        public static string moveToCart(string wishlistItemId)
        {
            return send(() => container.ShoppingCartMobileModel.MoveFromWishlistToShoppingCart(wishlistItemId).GetValue());
        }

        /// <summary>
        /// Cart icon for the headers and the footer, from the cart's state.
        /// </summary>
        public static void setIcon()
        {
            setCartIcon("cart.png", "cartfull.png", true);
        }

        /// <summary>
        /// The same for the cart page, whose footer shows the selected cart icon.
        /// </summary>
        public static void setIconWithCurrentCart()
        {
            setCartIcon("cartw.png", "cartfullw.png", true);
        }

        /// <summary>
        /// Cart icon for the headers and the floating cart buttons of the home and product list pages.
        /// </summary>
        public static void setIconWithCurrentCartstiky()
        {
            setCartIcon("cart.png", "cartfull.png", false);
        }

        public static void setWishListIcon()
        {
            setWishlistIcon("wishlist.png", "wishlistfull.png");
        }

        public static void setIconWithCurrentWishlist()
        {
            setWishlistIcon("Favouritew.png", "Favouritefullw.png");
        }

        static void setCartIcon(string empty, string full, bool footer)
        {
            IniProperties.ShoppingCartItems = getShoppingCartItems().Items;
            IniProperties.cartIconSource = IniProperties.ShoppingCartItems.Count > 0 ? full : empty;
            string source = IniProperties.cartIconSource;
            if (footer && Footer.cartImg != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Footer.cartImg.Source = source;
                });
            }
            else if (!footer)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Views.HomePage.cartBtn != null) Views.HomePage.cartBtn.Source = source;
                    if (Views.ProductsPage.cartBtnproduct != null) Views.ProductsPage.cartBtnproduct.Source = source;
                });
            }
        }

        static void setWishlistIcon(string empty, string full)
        {
            IniProperties.WishListItems = getWishlistItems().Items;
            IniProperties.WishlistIconSource = IniProperties.WishListItems.Count > 0 ? full : empty;
            string source = IniProperties.WishlistIconSource;
            if (Footer.WhishlistImg != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Footer.WhishlistImg.Source = source;
                });
            }
        }
    }
}
