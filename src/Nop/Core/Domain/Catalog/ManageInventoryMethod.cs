namespace Nop.Core.Domain.Catalog
{
    /// <summary>
    /// Represents a inventory method
    /// </summary>
    public enum ManageInventoryMethod
    {
        /// <summary>
        /// Don't track inventory
        /// </summary>
        DontManageStock = 0,

        /// <summary>
        /// Track inventory for product
        /// </summary>
        ManageStock = 1,

        /// <summary>
        /// Track inventory by product attributes
        /// </summary>
        ManageStockByAttributes = 2
    }
}
