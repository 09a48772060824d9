namespace Nop.Web.Models.Common
{
    public class BaseViewModel
    {
    }

    public class AddressModel
    {
    }
}
