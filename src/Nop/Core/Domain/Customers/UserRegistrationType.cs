namespace Nop.Core.Domain.Customers
{
    /// <summary>
    /// Represents user registration type enum
    /// </summary>
    public enum UserRegistrationType
    {
        /// <summary>
        /// Standard account
        /// </summary>
        Standard = 1,

        /// <summary>
        /// Account that requires e-mail validation
        /// </summary>
        EmailValidation = 2,

        /// <summary>
        /// Account that requires confirmation from admin
        /// </summary>
        AdminApproval = 3,

        /// <summary>
        /// Registration turned off
        /// </summary>
        Disabled = 4
    }
}
