/*
 * Form models for customer accounts: registration, profile details, editing and listing addresses,
 * changing a password and recovering one. Each password and its confirmation are separate strings,
 * and nothing here compares them. The address models reuse the common AddressModel.
 */
namespace Nop.Web.Models.Customer
{
    public class RegisterModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        /// <summary>
        /// Starts empty, so a new model carries no errors, and callers add messages to it.
        /// </summary>
        public System.Collections.ObjectModel.Collection<string> Errors { get; set; } = new System.Collections.ObjectModel.Collection<string>();
    }

    public class CustomerInfoModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }

    public class CustomerAddressEditModel
    {
        /// <summary>
        /// Null until it is assigned; unlike the collection properties, no default is created here.
        /// </summary>
        public Nop.Web.Models.Common.AddressModel Address { get; set; }
    }

    public class CustomerAddressListModel
    {
        public System.Collections.ObjectModel.Collection<Nop.Web.Models.Common.AddressModel> Addresses { get; set; } = new System.Collections.ObjectModel.Collection<Nop.Web.Models.Common.AddressModel>();
    }

    public class ChangePasswordModel
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
    }

    public class PasswordRecoveryModel
    {
        public string Email { get; set; }
    }
}
