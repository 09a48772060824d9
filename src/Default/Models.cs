/*
 * Client entity types of the Default namespace, each keyed on Id by its Key attribute. Container
 * maps types by full name, so a class's namespace and name must match the server's type name for
 * results to resolve. Most keys are strings, but ProductOverviewMobileModel uses an int Id.
 */
namespace Default
{
    [Microsoft.OData.Client.Key("Id")]
    public class ShoppingCartMobileModel : Microsoft.OData.Client.BaseEntityType
    {
        public string Id { get; set; }
    }

    [Microsoft.OData.Client.Key("Id")]
    public class CommonModel : Microsoft.OData.Client.BaseEntityType
    {
        public string Id { get; set; }
    }

    [Microsoft.OData.Client.Key("Id")]
    public class Picture : Microsoft.OData.Client.BaseEntityType
    {
        public string Id { get; set; }
    }

    [Microsoft.OData.Client.Key("Id")]
    public class ProductOverviewMobileModel : Microsoft.OData.Client.BaseEntityType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortDescription { get; set; }
        public bool MarkAsNew { get; set; }
        public bool DisplayAddToCart { get; set; }
        public bool DisplayAddToWishlist { get; set; }
        public bool AddedToWishList { get; set; }
        public string WishListIcon { get; set; }
        public string DiscountValue { get; set; }
        /// <summary>
        /// The price, picture and review members are complex values from the Nop.Web model
        /// namespaces, carried inside the entity.
        /// </summary>
        public Nop.Web.Models.Catalog.ProductPriceModel ProductPrice { get; set; }
        public Nop.Web.Models.Media.PictureModel DefaultPictureModel { get; set; }
        public Nop.Web.Models.Catalog.ProductReviewOverviewModel ReviewOverviewModel { get; set; }
    }
}
