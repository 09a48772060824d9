/*
 * Empty return request and shopping cart item types with no members.
 */
namespace Nop.Core.Domain.Orders
{
    public class ReturnRequest
    {
    }

    public class ShoppingCartItem
    {
    }
}
