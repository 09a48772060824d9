namespace Nop.Web.Models.Customer
{
    public class RegisterModel
    {
    }

    public class CustomerInfoModel
    {
    }

    public class CustomerAddressEditModel
    {
    }

    public class CustomerAddressListModel
    {
    }
}
