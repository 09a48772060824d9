namespace Nop.Web.Models.ShoppingCart
{
    public class ShoppingCartModel
    {
    }

    public class WishlistModel
    {
    }

    public class ShoppingCartItemModel
    {
    }

    public class WishlistItemModel
    {
    }
}
