namespace Grand.Plugin.Misc.Mobile.Models
{
    public class AddProductToCartModel
    {
    }

    public class CategoryMobileModel
    {
    }

    public class ManufacturerMobileModel
    {
    }

    public class MobileHomePageModel
    {
    }

    public class MobileUser
    {
    }

    public class OrderTotalsMobileModel
    {
    }

    public class ResourceStringModel
    {
    }

    public class SearchModel
    {
    }

    public class SliderViewModel
    {
    }

    public class SpecificationAttributeOptionFilterModel
    {
    }

    public class ProductDetailsMobileModel
    {
    }

    public class OrderItemModelMobile
    {
    }
}
