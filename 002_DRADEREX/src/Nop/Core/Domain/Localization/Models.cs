namespace Nop.Core.Domain.Localization
{
    public class Language
    {
    }
}
