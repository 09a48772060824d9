namespace Nop.Web.Models.Catalog
{
    public class VendorBriefInfoModel
    {
    }

    public class ProductTagModel
    {
    }

    public class ManufacturerModel
    {
    }

    public class ProductReviewModel
    {
    }

    public class ProductPriceModel
    {
    }

    public class GiftCardModel
    {
    }

    public class ProductAttributeValueModel
    {
    }

    public class VendorBriefInfoModelSingle : Microsoft.OData.Client.DataServiceQuerySingle<VendorBriefInfoModel>
    {
        public VendorBriefInfoModelSingle(Microsoft.OData.Client.DataServiceContext context, string path) :
                base(context, path)
        {
        }
    }
}
