namespace Nop.Core.Domain.Catalog
{
    /// <summary>
    /// Represents an download activation type
    /// </summary>
    public enum DownloadActivationType
    {
        /// <summary>
        /// When order is paid
        /// </summary>
        WhenOrderIsPaid = 0,
        /// <summary>
        /// Manually
        /// </summary>
        Manually = 10,
    }
}
