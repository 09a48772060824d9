// Stands in for the shop's plain-HTTP calls under "api/" (work no OData operation covers): JSON bodies of
// the app's model classes (Newtonsoft), errors as {"error":{"code":..,"message":..}}.
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Nop.Web.Models.Common;
using Nop.Web.Models.Customer;
using Nop.Web.Models.Order;

namespace ShopServer
{
    [Route("api")]
    public class ApiController : ControllerBase
    {
        static Store S => Server.Store;
        CustomerRow Me => Auth.Customer(HttpContext);

        async Task<T> Body<T>()
        {
            using var reader = new StreamReader(Request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync()) ?? throw new JsonException("The request body is empty");
        }

        static ContentResult Json(object value, int status = 200) =>
            new ContentResult { Content = JsonConvert.SerializeObject(value), ContentType = "application/json", StatusCode = status };

        static ContentResult Error(IEnumerable<string> messages, string code = "BadRequest") =>
            Json(new { error = new { code, message = string.Join(", ", messages) } }, 400);

        static ContentResult Done(List<string> errors) => errors.Count > 0 ? Error(errors) : Json("");

        static string Decode(string base64)
        {
            try { return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? "")); }
            catch (FormatException) { return null; }
        }

        [HttpPost("CreateUser")]
        public IActionResult CreateUser()
        {
            var c = S.CreateGuest();
            return Json(new { c.PrivateKey, c.PublicKey, CustomerGuid = c.Guid.ToString() });
        }

        [HttpPost("Register")]
        public async Task<IActionResult> Register()
        {
            var model = await Body<RegisterModel>();
            var data = new CustomerRow
            {
                FirstName = model.FirstName, LastName = model.LastName, Username = model.Username, Email = model.Email ?? model.Username, Phone = model.Phone,
                Password = Decode(model.Password)
            };
            model.Errors.Clear();
            foreach (var e in S.Register(Me, data, Decode(model.ConfirmPassword)))
                model.Errors.Add(e);
            model.Password = model.ConfirmPassword = null;
            return Json(model);
        }

        [HttpGet("Orders")]
        public IActionResult Orders()
        {
            var m = new Map(Me, Request);
            var model = new CustomerOrderListModel();
            foreach (var o in S.OrdersOf(Me))
                model.Orders.Add(m.OrderLine(o));
            return Json(model);
        }

        [HttpPost("ChangePassword")]
        public async Task<IActionResult> ChangePassword()
        {
            var model = await Body<ChangePasswordModel>();
            var errors = S.ChangePassword(Me, Decode(model.OldPassword), Decode(model.NewPassword), Decode(model.ConfirmNewPassword));
            return errors.Count > 0 ? Error(errors) : Json(Store.L(Me, "Password was changed", "تم تغيير كلمة المرور"));
        }

        [HttpPost("PasswordRecovery")]
        public async Task<IActionResult> PasswordRecovery()
        {
            var model = await Body<PasswordRecoveryModel>();
            string message = S.PasswordRecovery(Me, model.Email, out bool ok);
            return ok ? Json(message) : Error(new[] { message });
        }

        static AddressRow Row(AddressModel a) => new AddressRow
        {
            Id = a.Id, FirstName = a.FirstName?.Trim(), LastName = a.LastName?.Trim(), Email = a.Email?.Trim(), Phone = a.PhoneNumber?.Trim(),
            CountryId = a.CountryId ?? 0, StateId = a.StateProvinceId ?? 0, City = a.City?.Trim(), Address1 = a.Address1?.Trim(),
            Address2 = a.Address2?.Trim(), ZipCode = a.ZipPostalCode?.Trim()
        };

        [HttpPost("AddAddress")]
        public async Task<IActionResult> AddAddress()
        {
            var model = await Body<CustomerAddressEditModel>();
            var a = Row(model.Address ?? new AddressModel());
            a.Id = 0;
            return Done(S.SaveAddress(Me, a));
        }

        [HttpPost("EditAddress")]
        public async Task<IActionResult> EditAddress()
        {
            var model = await Body<CustomerAddressEditModel>();
            var a = Row(model.Address ?? new AddressModel());
            if (a.Id == 0)
                return Error(new[] { Store.L(Me, "Address not found", "العنوان غير موجود") });
            return Done(S.SaveAddress(Me, a));
        }

        [HttpPost("DeleteAddress")]
        public async Task<IActionResult> DeleteAddress()
        {
            var model = await Body<AddressModel>();
            return S.DeleteAddress(Me, model.Id) ? Json("") : Error(new[] { Store.L(Me, "Address not found", "العنوان غير موجود") });
        }

        [HttpPost("EditCustomerInfo")]
        public async Task<IActionResult> EditCustomerInfo()
        {
            var model = await Body<CustomerInfoModel>();
            return Done(S.EditInfo(Me, new CustomerRow { FirstName = model.FirstName, LastName = model.LastName, Email = model.Email, Phone = model.Phone }));
        }
    }
}
