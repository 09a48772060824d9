/*
 * View models for catalogue pages: product reviews with their rating totals, price strings, a
 * gift-card flag, and product attributes whose values nest in a collection. Prices, price
 * adjustments and review dates are held as ready-made strings, so a view shows them as given.
 * VendorBriefInfoModelSingle lets an OData client context query a single VendorBriefInfoModel at a
 * path, handing both straight to its base class.
 */
namespace Nop.Web.Models.Catalog
{
    public class VendorBriefInfoModel
    {
    }

    public class VendorBriefInfoModelSingle : Microsoft.OData.Client.DataServiceQuerySingle<VendorBriefInfoModel>
    {
        public VendorBriefInfoModelSingle(Microsoft.OData.Client.DataServiceContext context, string path) :
                base(context, path)
        {
        }
    }

    public class ProductTagModel
    {
    }

    public class ManufacturerModel
    {
    }

    public class ProductReviewModel
    {
        public string CustomerName { get; set; }
        public string Title { get; set; }
        public string ReviewText { get; set; }
        public int Rating { get; set; }
        /// <summary>
        /// The date is a ready-made string, so sorting reviews by it would compare text, not dates.
        /// </summary>
        public string WrittenOnStr { get; set; }
    }

    public class ProductReviewOverviewModel
    {
        public int RatingSum { get; set; }
        public int TotalReviews { get; set; }
    }

    public class ProductPriceModel
    {
        public string Price { get; set; }
        public string OldPrice { get; set; }
        public string PriceWithDiscount { get; set; }
        public bool HideUnitPrice { get; set; }
    }

    public class GiftCardModel
    {
        public bool IsGiftCard { get; set; }
    }

    public class ProductAttributeModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nop.Core.Domain.Catalog.AttributeControlType AttributeControlType { get; set; }
        /// <summary>
        /// Starts as an empty collection, so values can be added without a null check, though the
        /// setter can still replace it with null.
        /// </summary>
        public System.Collections.ObjectModel.Collection<ProductAttributeValueModel> Values { get; set; } = new System.Collections.ObjectModel.Collection<ProductAttributeValueModel>();
    }

    public class ProductAttributeValueModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PriceAdjustment { get; set; }
        public bool IsPreSelected { get; set; }
        public string ColorSquaresRgb { get; set; }
        public string PictureId { get; set; }
    }
}
