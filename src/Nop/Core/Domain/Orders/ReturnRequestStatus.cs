namespace Nop.Core.Domain.Orders
{
    /// <summary>
    /// Represents a return request status enumeration
    /// </summary>
    public enum ReturnRequestStatus
    {
        /// <summary>
        /// Pending
        /// </summary>
        Pending = 0,
        /// <summary>
        /// Items have been received
        /// </summary>
        Received = 10,
        /// <summary>
        /// Return is authorized
        /// </summary>
        ReturnAuthorized = 20,
        /// <summary>
        /// Items have been repaired
        /// </summary>
        ItemsRepaired = 30,
        /// <summary>
        /// Items have been refunded
        /// </summary>
        ItemsRefunded = 40,
        /// <summary>
        /// Request was rejected
        /// </summary>
        RequestRejected = 50,
        /// <summary>
        /// Request was canceled by a customer
        /// </summary>
        Cancelled = 60        
    }
}
