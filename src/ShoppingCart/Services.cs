namespace ShoppingCart
{
    public static class ExtensionMethods
    {
        public static Microsoft.OData.Client.DataServiceQuerySingle<Nop.Web.Models.ShoppingCart.ShoppingCartModel> GetShoppingCartItems(this Microsoft.OData.Client.DataServiceQuery<Default.ShoppingCartMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<Nop.Web.Models.ShoppingCart.ShoppingCartModel>("ShoppingCart.GetShoppingCartItems", false);
        }
        public static Microsoft.OData.Client.DataServiceQuerySingle<Nop.Web.Models.ShoppingCart.WishlistModel> GetWishlistItems(this Microsoft.OData.Client.DataServiceQuery<Default.ShoppingCartMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<Nop.Web.Models.ShoppingCart.WishlistModel>("ShoppingCart.GetWishlistItems", false);
        }
        public static Microsoft.OData.Client.DataServiceQuerySingle<Grand.Plugin.Misc.Mobile.Models.OrderTotalsMobileModel> OrderTotals(this Microsoft.OData.Client.DataServiceQuery<Default.ShoppingCartMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<Grand.Plugin.Misc.Mobile.Models.OrderTotalsMobileModel>("ShoppingCart.OrderTotals", false);
        }
        public static Microsoft.OData.Client.DataServiceQuerySingle<string> ReOrder(this Microsoft.OData.Client.DataServiceQuery<Default.ShoppingCartMobileModel> _source, string id)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<string>("ShoppingCart.ReOrder", false, new Microsoft.OData.Client.UriOperationParameter("id", id));
        }
        public static Microsoft.OData.Client.DataServiceQuerySingle<string> RemoveProductfromCart(this Microsoft.OData.Client.DataServiceQuery<Default.ShoppingCartMobileModel> _source, string id)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<string>("ShoppingCart.RemoveProductfromCart", false, new Microsoft.OData.Client.UriOperationParameter("id", id));
        }
        public static Microsoft.OData.Client.DataServiceQuerySingle<string> MoveFromWishlistToShoppingCart(this Microsoft.OData.Client.DataServiceQuery<Default.ShoppingCartMobileModel> _source, string id)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<string>("ShoppingCart.MoveFromWishlistToShoppingCart", false, new Microsoft.OData.Client.UriOperationParameter("id", id));
        }
        public static Microsoft.OData.Client.DataServiceQuerySingle<string> UpdateCart(this Microsoft.OData.Client.DataServiceQuery<Default.ShoppingCartMobileModel> _source, string id, int quantity)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<string>("ShoppingCart.UpdateCart", false, new Microsoft.OData.Client.UriOperationParameter("id", id), new Microsoft.OData.Client.UriOperationParameter("quantity", quantity));
        }
        public static Microsoft.OData.Client.DataServiceQuerySingle<bool> AnonymousCheckoutAllowed(this Microsoft.OData.Client.DataServiceQuery<Default.ShoppingCartMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<bool>("ShoppingCart.AnonymousCheckoutAllowed", false);
        }
        public static Microsoft.OData.Client.DataServiceActionQuerySingle<string> AddProductToCart(this Microsoft.OData.Client.DataServiceQuery<Default.ShoppingCartMobileModel> _source, Grand.Plugin.Misc.Mobile.Models.AddProductToCartModel cart)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuerySingle<string>(_source.Context, _source.AppendRequestUri("ShoppingCart.AddProductToCart"), new Microsoft.OData.Client.BodyOperationParameter("cart", cart));
        }
    }
}
namespace Common
{
    public static class ExtensionMethods
    {
        public static Microsoft.OData.Client.DataServiceQuery<Nop.Core.Domain.Localization.Language> GetLanguages(this Microsoft.OData.Client.DataServiceQuery<Default.CommonModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuery<Nop.Core.Domain.Localization.Language>("Common.GetLanguages", false);
        }
        public static Microsoft.OData.Client.DataServiceQuerySingle<bool> RewardPointsEnabled(this Microsoft.OData.Client.DataServiceQuery<Default.CommonModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<bool>("Common.RewardPointsEnabled", false);
        }
        public static Microsoft.OData.Client.DataServiceQuery<Grand.Plugin.Misc.Mobile.Models.ResourceStringModel> GetResourceString(this Microsoft.OData.Client.DataServiceQuery<Default.CommonModel> _source, string langid)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuery<Grand.Plugin.Misc.Mobile.Models.ResourceStringModel>("Common.GetResourceString", false, new Microsoft.OData.Client.UriOperationParameter("langid", langid));
        }
        public static Microsoft.OData.Client.DataServiceQuery<Grand.Plugin.Misc.Mobile.Models.ResourceStringModel> GetResourceStrings(this Microsoft.OData.Client.DataServiceQuery<Default.CommonModel> _source, string langid)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuery<Grand.Plugin.Misc.Mobile.Models.ResourceStringModel>("Common.GetResourceStrings", false, new Microsoft.OData.Client.UriOperationParameter("langid", langid));
        }
        public static Microsoft.OData.Client.DataServiceQuery<Nop.Core.Domain.Directory.Currency> GetCurrencies(this Microsoft.OData.Client.DataServiceQuery<Default.CommonModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuery<Nop.Core.Domain.Directory.Currency>("Common.GetCurrencies", false);
        }
        public static Microsoft.OData.Client.DataServiceQuerySingle<string> GetTopicBySystemName(this Microsoft.OData.Client.DataServiceQuery<Default.CommonModel> _source, string systemname)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<string>("Common.GetTopicBySystemName", false, new Microsoft.OData.Client.UriOperationParameter("systemname", systemname));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery SetLanguage(this Microsoft.OData.Client.DataServiceQuery<Default.CommonModel> _source, string langid)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery(_source.Context, _source.AppendRequestUri("Common.SetLanguage"),new Microsoft.OData.Client.BodyOperationParameter("langid", langid));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery SetCurrency(this Microsoft.OData.Client.DataServiceQuery<Default.CommonModel> _source, string currencyid)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery(_source.Context, _source.AppendRequestUri("Common.SetCurrency"),new Microsoft.OData.Client.BodyOperationParameter("currencyid", currencyid));
        }
    }
}
namespace Picture
{
    public static class ExtensionMethods
    {
        public static Microsoft.OData.Client.DataServiceQuerySingle<string> GetPictureById(this Microsoft.OData.Client.DataServiceQuery<Default.Picture> _source, string pictureId, int size)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<string>("Picture.GetPictureById", false, new Microsoft.OData.Client.UriOperationParameter("pictureId", pictureId), new Microsoft.OData.Client.UriOperationParameter("size", size));
        }
    }
}
namespace Categories
{
    public static class ExtensionMethods
    {
        public static Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.SpecificationAttributeOptionFilterModel> GetFilterProducts(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, Grand.Plugin.Misc.Mobile.Models.SearchModel search)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.SpecificationAttributeOptionFilterModel>(_source.Context, _source.AppendRequestUri("Categories.GetFilterProducts"),new Microsoft.OData.Client.BodyOperationParameter("search", search));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel> HomepageCategories(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel>(_source.Context, _source.AppendRequestUri("Categories.HomepageCategories"));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.ManufacturerMobileModel> HomepageManufacturers(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.ManufacturerMobileModel>(_source.Context, _source.AppendRequestUri("Categories.HomepageManufacturers"));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.SliderViewModel> HomeSliderImages(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.SliderViewModel>(_source.Context, _source.AppendRequestUri("Categories.HomeSliderImages"));
        }
        public static Microsoft.OData.Client.DataServiceActionQuerySingle<Grand.Plugin.Misc.Mobile.Models.MobileHomePageModel> GetAllDataHomePage(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string parentId)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuerySingle<Grand.Plugin.Misc.Mobile.Models.MobileHomePageModel>(_source.Context, _source.AppendRequestUri("Categories.GetAllDataHomePage"),new Microsoft.OData.Client.BodyOperationParameter("parentId", parentId));
        }
        public static Microsoft.OData.Client.DataServiceActionQuerySingle<Grand.Plugin.Misc.Mobile.Models.ReturnRequestMobileModel> ReturnRequest(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string ReturnOrderId)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuerySingle<Grand.Plugin.Misc.Mobile.Models.ReturnRequestMobileModel>(_source.Context, _source.AppendRequestUri("Categories.ReturnRequest"),new Microsoft.OData.Client.BodyOperationParameter("ReturnOrderId", ReturnOrderId));
        }
        public static Microsoft.OData.Client.DataServiceActionQuerySingle<string> ReOrderMobile(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string orderId)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuerySingle<string>(_source.Context, _source.AppendRequestUri("Categories.ReOrderMobile"),new Microsoft.OData.Client.BodyOperationParameter("orderId", orderId));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Nop.Core.Domain.Catalog.Category> GetAllCategories(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Nop.Core.Domain.Catalog.Category>(_source.Context, _source.AppendRequestUri("Categories.GetAllCategories"));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.StoreLocationModel> StoreLocation(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.StoreLocationModel>(_source.Context, _source.AppendRequestUri("Categories.StoreLocation"));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.StoreLocationModel> StoresLocationswithname(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string q)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.StoreLocationModel>(_source.Context, _source.AppendRequestUri("Categories.StoresLocationswithname"),new Microsoft.OData.Client.BodyOperationParameter("q", q));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel> CategoriesByParentId(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string parentId)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel>(_source.Context, _source.AppendRequestUri("Categories.CategoriesByParentId"),new Microsoft.OData.Client.BodyOperationParameter("parentId", parentId));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel> CategoriesByParentIdhomepage(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string parentId)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Grand.Plugin.Misc.Mobile.Models.CategoryMobileModel>(_source.Context, _source.AppendRequestUri("Categories.CategoriesByParentIdhomepage"),new Microsoft.OData.Client.BodyOperationParameter("parentId", parentId));
        }
    }
}
namespace Products
{
    public static class ExtensionMethods
    {
        public static Grand.Plugin.Misc.Mobile.Models.ProductDetailsMobileModelSingle GetProductById(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string productId)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Grand.Plugin.Misc.Mobile.Models.ProductDetailsMobileModelSingle(_source.CreateFunctionQuerySingle<Grand.Plugin.Misc.Mobile.Models.ProductDetailsMobileModel>("Products.GetProductById", false, new Microsoft.OData.Client.UriOperationParameter("productId", productId)));
        }
        public static Grand.Plugin.Misc.Mobile.Models.ProductDetailsMobileModelSingle GetProductBySku(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string sku)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Grand.Plugin.Misc.Mobile.Models.ProductDetailsMobileModelSingle(_source.CreateFunctionQuerySingle<Grand.Plugin.Misc.Mobile.Models.ProductDetailsMobileModel>("Products.GetProductBySku", false, new Microsoft.OData.Client.UriOperationParameter("sku", sku)));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Nop.Web.Models.Catalog.ProductReviewModel> ProductReviews(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string productId)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Nop.Web.Models.Catalog.ProductReviewModel>(_source.Context, _source.AppendRequestUri("Products.ProductReviews"),new Microsoft.OData.Client.BodyOperationParameter("productId", productId));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Default.ProductOverviewMobileModel> SearchProducts(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, Grand.Plugin.Misc.Mobile.Models.SearchModel search)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Default.ProductOverviewMobileModel>(_source.Context, _source.AppendRequestUri("Products.SearchProducts"),new Microsoft.OData.Client.BodyOperationParameter("search", search));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery<Default.ProductOverviewMobileModel> HomepageProducts(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery<Default.ProductOverviewMobileModel>(_source.Context, _source.AppendRequestUri("Products.HomepageProducts"));
        }
        public static Microsoft.OData.Client.DataServiceActionQuery AddProductReview(this Microsoft.OData.Client.DataServiceQuery<Default.ProductOverviewMobileModel> _source, string ProductId, string Title, string ReviewText, int Rating)
        {
            if (!_source.IsComposable)
            {
                throw new System.NotSupportedException("The previous function is not composable.");
            }
            return new Microsoft.OData.Client.DataServiceActionQuery(_source.Context, _source.AppendRequestUri("Products.AddProductReview"),new Microsoft.OData.Client.BodyOperationParameter("ProductId", ProductId),new Microsoft.OData.Client.BodyOperationParameter("Title", Title),new Microsoft.OData.Client.BodyOperationParameter("ReviewText", ReviewText),new Microsoft.OData.Client.BodyOperationParameter("Rating", Rating));
        }
    }
}

namespace System.Web.Mvc
{
    public class SelectListItem
    {
        /// <summary>
        /// Create a new SelectListItem.
        /// </summary>
        /// <param name="disabled">Initial value of Disabled.</param>
        /// <param name="selected">Initial value of Selected.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public static SelectListItem CreateSelectListItem(bool disabled, bool selected)
        {
            SelectListItem selectListItem = new SelectListItem();
            selectListItem.Disabled = disabled;
            selectListItem.Selected = selected;
            return selectListItem;
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private bool _Disabled;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public bool Disabled
        {
            get
            {
                return this._Disabled;
            }
            set
            {
                this._Disabled = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private SelectListGroup _Group;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public SelectListGroup Group
        {
            get
            {
                return this._Group;
            }
            set
            {
                this._Group = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private bool _Selected;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public bool Selected
        {
            get
            {
                return this._Selected;
            }
            set
            {
                this._Selected = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Text;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Text
        {
            get
            {
                return this._Text;
            }
            set
            {
                this._Text = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Value;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
            }
        }
    }

    public class SelectListGroup
    {
        /// <summary>
        /// Create a new SelectListGroup.
        /// </summary>
        /// <param name="disabled">Initial value of Disabled.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public static SelectListGroup CreateSelectListGroup(bool disabled)
        {
            SelectListGroup selectListGroup = new SelectListGroup();
            selectListGroup.Disabled = disabled;
            return selectListGroup;
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private bool _Disabled;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public bool Disabled
        {
            get
            {
                return this._Disabled;
            }
            set
            {
                this._Disabled = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Name;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }
    }
}
