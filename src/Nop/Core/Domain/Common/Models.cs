/*
 * Declares an empty Address type plus AddressSingle, an OData query for one Address at a given
 * path.
 */
namespace Nop.Core.Domain.Common
{
    public class Address
    {
    }

    public class AddressSingle : Microsoft.OData.Client.DataServiceQuerySingle<Address>
    {
        public AddressSingle(Microsoft.OData.Client.DataServiceContext context, string path) :
                base(context, path)
        {
        }
    }
}
