/*
 * View models for the cart and the wishlist. Each one holds a list of item models with the
 * product, its picture, its attribute text and a price string. Cart items also carry a quantity, a
 * published flag, warnings and a comment. Both lists start empty.
 */
namespace Nop.Web.Models.ShoppingCart
{
    public class ShoppingCartModel
    {
        public System.Collections.ObjectModel.Collection<ShoppingCartItemModel> Items { get; set; } = new System.Collections.ObjectModel.Collection<ShoppingCartItemModel>();
    }

    public class ShoppingCartItemModel
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// Null until it is assigned; no default PictureModel is created.
        /// </summary>
        public Nop.Web.Models.Media.PictureModel Picture { get; set; }
        public string AttributeInfo { get; set; }
        public string UnitPrice { get; set; }
        public int Quantity { get; set; }
        public bool IsPublished { get; set; }
        /// <summary>
        /// Starts empty, so an item with no problems has an empty Warnings list rather than null.
        /// </summary>
        public System.Collections.ObjectModel.Collection<string> Warnings { get; set; } = new System.Collections.ObjectModel.Collection<string>();
        public string CommentProd { get; set; }
    }

    public class WishlistModel
    {
        public System.Collections.ObjectModel.Collection<WishlistItemModel> Items { get; set; } = new System.Collections.ObjectModel.Collection<WishlistItemModel>();
    }

    public class WishlistItemModel
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public Nop.Web.Models.Media.PictureModel Picture { get; set; }
        public string AttributeInfo { get; set; }
        public string UnitPrice { get; set; }
    }
}
