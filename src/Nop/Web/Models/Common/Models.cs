/*
 * Form models shared across pages: a base model with an Id and a Name, and an address model. Each
 * address field sits beside an Enabled flag, and the street lines also have a Required flag, so a
 * form can show or demand each field on its own. The country and state select lists start empty
 * and are filled by whoever builds the form.
 */
namespace Nop.Web.Models.Common
{
    public class BaseViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class AddressModel
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool CompanyEnabled { get; set; }
        public string Company { get; set; }
        public bool CountryEnabled { get; set; }
        /// <summary>
        /// Nullable, so "no country chosen" is null rather than 0; StateProvinceId works the same
        /// way.
        /// </summary>
        public int? CountryId { get; set; }
        public string CountryName { get; set; }
        public bool StateProvinceEnabled { get; set; }
        public int? StateProvinceId { get; set; }
        public string StateProvinceName { get; set; }
        public bool CityEnabled { get; set; }
        public string City { get; set; }
        public bool StreetAddressEnabled { get; set; }
        public bool StreetAddressRequired { get; set; }
        public string Address1 { get; set; }
        public bool StreetAddress2Enabled { get; set; }
        public bool StreetAddress2Required { get; set; }
        public string Address2 { get; set; }
        public bool ZipPostalCodeEnabled { get; set; }
        public string ZipPostalCode { get; set; }
        public bool PhoneEnabled { get; set; }
        public string PhoneNumber { get; set; }
        public bool FaxEnabled { get; set; }
        public string FaxNumber { get; set; }
        /// <summary>
        /// Both lists start as empty collections, and their setters can swap in other lists or
        /// null.
        /// </summary>
        public System.Collections.ObjectModel.Collection<System.Web.Mvc.SelectListItem> AvailableCountries { get; set; } = new System.Collections.ObjectModel.Collection<System.Web.Mvc.SelectListItem>();
        public System.Collections.ObjectModel.Collection<System.Web.Mvc.SelectListItem> AvailableStates { get; set; } = new System.Collections.ObjectModel.Collection<System.Web.Mvc.SelectListItem>();
    }
}
