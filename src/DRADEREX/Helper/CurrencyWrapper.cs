using Nop.Core.Domain.Directory;

namespace Draderex.Helper
{
    /// <summary>
    /// Pickers show the currency by its Name.
    /// </summary>
    public class CurrencyWrapper : Currency
    {
        public override string ToString()
        {
            string name = this.Name;

            return name;
        }
    }
}
