namespace Nop.Web.Models.Order
{
    public class CustomerRewardPointsModel
    {
    }

    public class OrderDetailsModel
    {
    }

    public class CustomerOrderListModel
    {
    }

    public class RewardPointsHistoryModel
    {
    }

    public class OrderItemModel
    {
    }
}
