/*
 * Plain data models exchanged with the mobile plugin, with no OData base type or key attributes.
 * Every collection property starts as an empty collection, so reading it never gives null unless a
 * caller sets null. Some classes have no members at all and carry no data.
 * ProductDetailsMobileModel is what the attributes popup reads: its Name becomes the title, and
 * its ProductAttributes become the controls.
 */
namespace Grand.Plugin.Misc.Mobile.Models
{
    public class AddProductToCartModel
    {
        public int ProductId { get; set; }
        public int ShoppingCartTypeId { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Starts empty, so a product with no attributes is sent with no value ids.
        /// </summary>
        public System.Collections.ObjectModel.Collection<int> AttributeValueIds { get; set; } = new System.Collections.ObjectModel.Collection<int>();
    }

    public class CategoryMobileModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool HasChildren { get; set; }
        public string FullSizeImageUrl { get; set; }
        public string MobileFullSizeImageUrl { get; set; }
        public string MobileCategoryFullSizeImageUrl { get; set; }
        public string MobileHomeFullSizeImageUrl { get; set; }
        /// <summary>
        /// The category model also carries a price and wishlist state, since the home page product
        /// lists use this same type.
        /// </summary>
        public Nop.Web.Models.Catalog.ProductPriceModel ProductPrice { get; set; }
        public bool AddedToWishList { get; set; }
        public string WishListIcon { get; set; }
    }

    public class ManufacturerMobileModel
    {
    }

    public class MobileHomePageModel
    {
        public System.Collections.ObjectModel.Collection<CategoryMobileModel> CategoriesByParent { get; set; } = new System.Collections.ObjectModel.Collection<CategoryMobileModel>();
        public System.Collections.ObjectModel.Collection<SliderViewModel> Sliders { get; set; } = new System.Collections.ObjectModel.Collection<SliderViewModel>();
        /// <summary>
        /// Home page products are held as CategoryMobileModel, not as a product type.
        /// </summary>
        public System.Collections.ObjectModel.Collection<CategoryMobileModel> HomePageProducts { get; set; } = new System.Collections.ObjectModel.Collection<CategoryMobileModel>();
        public System.Collections.ObjectModel.Collection<CategoryMobileModel> HomePageCategories { get; set; } = new System.Collections.ObjectModel.Collection<CategoryMobileModel>();
    }

    public class MobileUser
    {
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
        public string CustomerGuid { get; set; }
    }

    public class OrderTotalsMobileModel
    {
        public string SubTotal { get; set; }
    }

    public class ResourceStringModel
    {
    }

    public class SearchModel
    {
        public System.Collections.ObjectModel.Collection<int> CategoryIds { get; set; } = new System.Collections.ObjectModel.Collection<int>();
        public string Keyword { get; set; }
        public bool SearchInDescriptions { get; set; }
        public bool MarkedAsNewOnly { get; set; }
        public bool BestSellersOnly { get; set; }
        /// <summary>
        /// Both bounds are nullable, so either one can be left unset rather than sent as 0.
        /// </summary>
        public decimal? PriceMin { get; set; }
        public decimal? PriceMax { get; set; }
        public System.Collections.ObjectModel.Collection<int> SpecificationOptionIds { get; set; } = new System.Collections.ObjectModel.Collection<int>();
        public Nop.Core.Domain.Catalog.ProductSortingEnum OrderBy { get; set; }
        /// <summary>
        /// Both default to 0 when not set.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }

    public class SliderViewModel
    {
        public string ImageUrl { get; set; }
        public string FullSizeImageUrl { get; set; }
    }

    public class SpecificationAttributeOptionFilterModel
    {
        /// <summary>
        /// Ids here are strings, while SearchModel passes category and specification option ids as
        /// ints.
        /// </summary>
        public string SpecificationAttributeId { get; set; }
        public string SpecificationAttributeName { get; set; }
        public string SpecificationAttributeOptionId { get; set; }
        public string SpecificationAttributeOptionName { get; set; }
    }

    public class ProductDetailsMobileModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortDescription { get; set; }
        public Nop.Web.Models.Catalog.ProductPriceModel ProductPrice { get; set; }
        public Nop.Web.Models.Catalog.ProductReviewOverviewModel ProductReviewOverview { get; set; }
        public Nop.Web.Models.Catalog.GiftCardModel GiftCard { get; set; }
        public Nop.Web.Models.Media.PictureModel DefaultPictureModel { get; set; }
        public System.Collections.ObjectModel.Collection<Nop.Web.Models.Media.PictureModel> PictureModels { get; set; } = new System.Collections.ObjectModel.Collection<Nop.Web.Models.Media.PictureModel>();
        /// <summary>
        /// The popup builds controls only for RadioList and ColorSquares entries here; an empty
        /// collection gives a popup with just the title and the buttons.
        /// </summary>
        public System.Collections.ObjectModel.Collection<Nop.Web.Models.Catalog.ProductAttributeModel> ProductAttributes { get; set; } = new System.Collections.ObjectModel.Collection<Nop.Web.Models.Catalog.ProductAttributeModel>();
        public System.Collections.ObjectModel.Collection<string> Manufacturers { get; set; } = new System.Collections.ObjectModel.Collection<string>();
        public System.Collections.ObjectModel.Collection<string> AssociatedProductsIds { get; set; } = new System.Collections.ObjectModel.Collection<string>();
    }

    public class OrderItemModelMobile
    {
    }
}
