namespace Nop.Core.Domain.Directory
{
    public class Currency
    {
    }
}
