/*
 * Currency whose ToString returns its Name, so lists display the name.
 */
using Nop.Core.Domain.Directory;

namespace Draderex.Helper
{
    public class CurrencyWrapper : Currency
    {
        public override string ToString()
        {
            return this.Name;
        }
    }
}
