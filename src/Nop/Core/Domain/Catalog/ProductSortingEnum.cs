namespace Nop.Core.Domain.Catalog
{
    /// <summary>
    /// Represents the default sort orders
    /// </summary>
    public enum ProductSortingEnum
    {
        /// <summary>
        /// Position
        /// </summary>
        Position = 0,
        /// <summary>
        /// Name: A to Z
        /// </summary>
        NameAsc = 5,
        /// <summary>
        /// Name: Z to A
        /// </summary>
        NameDesc = 6,
        /// <summary>
        /// Price: Low to High
        /// </summary>
        PriceAsc = 10,
        /// <summary>
        /// Price: High to Low
        /// </summary>
        PriceDesc = 11,
        /// <summary>
        /// Display order: Created on
        /// </summary>
        CreatedOn = 15
    }
}
