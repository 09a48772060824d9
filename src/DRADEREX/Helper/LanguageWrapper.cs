/*
 * Language whose ToString returns its Name, so lists display the name.
 */
using Nop.Core.Domain.Localization;

namespace Draderex.Helper
{
    public class LanguageWrapper : Language
    {
        public override string ToString()
        {
            return this.Name;
        }
    }
}
