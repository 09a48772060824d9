/*
 * A currency entity that holds only its display name.
 */
namespace Nop.Core.Domain.Directory
{
    public class Currency
    {
        public string Name { get; set; }
    }
}
