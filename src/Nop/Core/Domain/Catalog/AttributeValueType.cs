namespace Nop.Core.Domain.Catalog
{
    /// <summary>
    /// Represents an attribute value type
    /// </summary>
    public enum AttributeValueType
    {
        /// <summary>
        /// Simple (embedded into product entity)
        /// </summary>
        Simple = 0,
        /// <summary>
        /// Associated to another product (of "grouped" type)
        /// </summary>
        AssociatedToProduct = 10,
    }
}
