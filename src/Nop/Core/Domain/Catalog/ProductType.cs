namespace Nop.Core.Domain.Catalog
{
    /// <summary>
    /// Represents a product type
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// A simple product
        /// </summary>
        SimpleProduct = 5,

        /// <summary>
        /// A grouped product
        /// </summary>
        GroupedProduct = 10,
    }
}
