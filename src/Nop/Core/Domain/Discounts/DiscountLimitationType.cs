namespace Nop.Core.Domain.Discounts
{
    /// <summary>
    /// Represents a discount limitation type
    /// </summary>
    public enum DiscountLimitationType
    {
        /// <summary>
        /// Unlimited
        /// </summary>
        Unlimited = 0,
        /// <summary>
        /// N times only
        /// </summary>
        NTimesOnly = 15,
        /// <summary>
        /// N times per customer
        /// </summary>
        NTimesPerCustomer = 25,
    }
}
