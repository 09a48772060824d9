/*
 * Empty customer role and external authentication record types with no members.
 */
namespace Nop.Core.Domain.Customers
{
    public class CustomerRole
    {
    }

    public class ExternalAuthenticationRecord
    {
    }
}
