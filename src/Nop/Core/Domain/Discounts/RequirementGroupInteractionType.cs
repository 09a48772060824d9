namespace Nop.Core.Domain.Discounts
{
    /// <summary>
    /// Represents a discount requirement group interaction type enumeration
    /// </summary>
    public enum RequirementGroupInteractionType
    {
        /// <summary>
        /// And
        /// </summary>
        And = 0,
        /// <summary>
        /// Or
        /// </summary>
        Or = 2
    }
}
