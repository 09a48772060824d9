namespace Nop.Core.Domain.Directory
{
    /// <summary>
    /// Represents a rounding type
    /// </summary>
    public enum RoundingType : int
    {
        /// <summary>
        /// 0.01
        /// </summary>
        Rounding001 = 0,
        /// <summary>
        /// 0.05 up
        /// </summary>
        Rounding005Up = 10,
        /// <summary>
        /// 0.05 down
        /// </summary>
        Rounding005Down = 20,
        /// <summary>
        /// 0.1 up
        /// </summary>
        Rounding01Up = 30,
        /// <summary>
        /// 0.1 down
        /// </summary>
        Rounding01Down = 40,
        /// <summary>
        /// 0.5 up/down
        /// </summary>
        Rounding05 = 50,
        /// <summary>
        /// 1 up/down
        /// </summary>
        Rounding1 = 60,
        /// <summary>
        /// 1 up
        /// </summary>
        Rounding1Up = 70,
    }
}
