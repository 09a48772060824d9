namespace Default
{
    public class ShoppingCartMobileModel
    {
    }

    public class CommonModel
    {
    }

    public class Picture
    {
    }

    public class ProductOverviewMobileModel
    {
    }
}
