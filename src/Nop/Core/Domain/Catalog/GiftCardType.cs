namespace Nop.Core.Domain.Catalog
{
    /// <summary>
    /// Represents a gift card type
    /// </summary>
    public enum GiftCardType
    {
        /// <summary>
        /// Virtual
        /// </summary>
        Virtual = 0,
        /// <summary>
        /// Physical
        /// </summary>
        Physical = 1,
    }
}
