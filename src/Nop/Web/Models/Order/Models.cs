/*
 * View models for order history: the reward points balance with its history, the list of orders,
 * and one order's details with its line items. Money amounts are ready-made strings, while points
 * and quantities are integers. Dates are DateTimeOffset, so the offset travels with the time.
 * Every collection property starts empty. The details model reuses the common AddressModel for
 * both billing and shipping.
 */
namespace Nop.Web.Models.Order
{
    public class CustomerRewardPointsModel
    {
        public int RewardPointsBalance { get; set; }
        public string RewardPointsAmount { get; set; }
        public System.Collections.ObjectModel.Collection<RewardPointsHistoryModel> RewardPoints { get; set; } = new System.Collections.ObjectModel.Collection<RewardPointsHistoryModel>();
    }

    public class RewardPointsHistoryModel
    {
        public int Points { get; set; }
        public int PointsBalance { get; set; }
        public string Message { get; set; }
        public System.DateTimeOffset CreatedOn { get; set; }
    }

    public class CustomerOrderListModel
    {
        public System.Collections.ObjectModel.Collection<OrderListDetailsModel> Orders { get; set; } = new System.Collections.ObjectModel.Collection<OrderListDetailsModel>();
    }

    public class OrderListDetailsModel
    {
        public int Id { get; set; }
        /// <summary>
        /// A string kept beside the integer Id, so it can hold a number format other than the Id.
        /// </summary>
        public string CustomOrderNumber { get; set; }
        public string OrderStatus { get; set; }
        public System.DateTimeOffset CreatedOn { get; set; }
        public string OrderTotal { get; set; }
        /// <summary>
        /// A flag set by whoever fills the list; nothing here derives it from OrderStatus.
        /// </summary>
        public bool ShowReturnButton { get; set; }
    }

    public class OrderDetailsModel
    {
        public int Id { get; set; }
        public string CustomOrderNumber { get; set; }
        public string OrderStatus { get; set; }
        public System.DateTimeOffset CreatedOn { get; set; }
        /// <summary>
        /// Both addresses stay null until assigned; no default AddressModel is created.
        /// </summary>
        public Nop.Web.Models.Common.AddressModel BillingAddress { get; set; }
        public Nop.Web.Models.Common.AddressModel ShippingAddress { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentMethodStatus { get; set; }
        public string ShippingMethod { get; set; }
        public string ShippingStatus { get; set; }
        /// <summary>
        /// Starts empty; the subtotal, shipping, tax and total strings below are not computed from
        /// these items here.
        /// </summary>
        public System.Collections.ObjectModel.Collection<OrderItemModel> Items { get; set; } = new System.Collections.ObjectModel.Collection<OrderItemModel>();
        public string OrderSubtotal { get; set; }
        public string OrderShipping { get; set; }
        public string Tax { get; set; }
        public string OrderTotal { get; set; }
    }

    public class OrderItemModel
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductSeName { get; set; }
        /// <summary>
        /// The chosen attributes are held as one display string, not as a structured list.
        /// </summary>
        public string AttributeInfo { get; set; }
        public string UnitPrice { get; set; }
        public string SubTotal { get; set; }
        public int Quantity { get; set; }
    }
}
