namespace Nop.Core.Domain.Catalog
{
    ///<summary>
    ///Represents a backorder mode
    /// </summary>
    public enum BackorderMode
    {
        /// <summary>
        /// No back orders
        /// </summary>
        NoBackorders = 0,
        /// <summary>
        /// Allow quantity below 0
        /// </summary>
        AllowQtyBelow0 = 1,
        /// <summary>
        /// Allow quantity below 0 and notify customer
        /// </summary>
        AllowQtyBelow0AndNotifyCustomer = 2,
    }
}
