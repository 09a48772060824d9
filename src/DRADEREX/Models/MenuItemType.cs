/*
 * Menu destinations from Home to Logout; with no explicit values, members number from zero in
 * declaration order, so reordering changes them.
 */
namespace Draderex.Models
{
    public enum MenuItemType
    {
        Home,
        OrderHistory,
        Wishlist,
        Address,
        Sports,
        Retails,
        Language,
        Settings,
        ContactUs,
        FeedBack,
        Profile,
        storeLocation,
        newProduct,
        bestseller,
        socialMedia,
        sizeguide,
        call,
        account,
        reset,
        categories,
        Logout
    }
   
}
