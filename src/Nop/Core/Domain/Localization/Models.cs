/*
 * A language entity that holds only its name.
 */
namespace Nop.Core.Domain.Localization
{
    public class Language
    {
        public string Name { get; set; }
    }
}
