/*
 * Declares an empty Category type in the catalog namespace; it carries no data.
 */
namespace Nop.Core.Domain.Catalog
{
    public class Category
    {
    }
}
