// Stands in for the shop's web pages that the app opens in its web views: checkout (signed in by the
// token from Customer.GetCookieAuth) and the return request of an order. Plain HTML; every step is a link.
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Mvc;

namespace ShopServer
{
    public class PagesController : ControllerBase
    {
        const string Cookie = "shop.customer";
        static Store Store => Server.Store;

        CustomerRow Me => Guid.TryParse(Request.Cookies[Cookie], out var g) ? Store.ByGuid(g) : null;

        static string H(string s) => WebUtility.HtmlEncode(s ?? "");

        ContentResult Page(CustomerRow c, string title, string body) => Content(
            "<!DOCTYPE html><html dir=\"" + (Store.Ar(c) ? "rtl" : "ltr") + "\"><head><meta charset=\"utf-8\"><title>" + H(title)
            + "</title></head><body><h1>" + H(title) + "</h1>" + body + "</body></html>", "text/html; charset=utf-8");

        string AddressText(CustomerRow c, AddressRow a)
        {
            var country = Store.Country(a.CountryId);
            var state = Store.State(a.StateId);
            return a.FirstName + " " + a.LastName + ", " + a.Address1 + ", " + a.City + ", "
                + Store.L(c, state?.Name, state?.NameAr) + ", " + Store.L(c, country?.Name, country?.NameAr);
        }

        [HttpGet("mobile/SignInToken")]
        public IActionResult SignInToken(string guid)
        {
            var c = Store.ByToken(guid);
            if (c == null)
                return Page(null, "Checkout", "<p>The sign-in link is not valid. Please open the checkout from the app again.</p>");
            c.CheckoutToken = null;
            Response.Cookies.Append(Cookie, c.Guid.ToString(), new CookieOptions { HttpOnly = true, Path = "/" });
            return Redirect("/checkout");
        }

        [HttpGet("checkout")]
        public IActionResult Checkout()
        {
            var c = Me;
            if (c == null)
                return Page(null, "Checkout", "<p>Please open the checkout from the app.</p>");
            string title = Store.L(c, "Checkout", "إتمام الشراء");
            var items = Store.Items(c, 1);
            if (items.Count == 0)
                return Page(c, title, "<p>" + H(Store.L(c, "Your shopping cart is empty", "سلة التسوق فارغة")) + "</p>");
            var b = new StringBuilder("<table>");
            foreach (var i in items)
            {
                var p = Store.Product(i.ProductId);
                if (p == null)
                    continue;
                decimal unit = Store.UnitPrice(p, i.ValueIds);
                b.Append("<tr><td>").Append(H(Store.L(c, p.Name, p.NameAr))).Append("</td><td>").Append(H(Store.AttributeText(c, p, i.ValueIds)))
                 .Append("</td><td>").Append(i.Quantity).Append(" x ").Append(H(Store.Money(unit))).Append("</td><td>")
                 .Append(H(Store.Money(unit * i.Quantity))).Append("</td></tr>");
            }
            var t = Store.GetTotals(c);
            b.Append("</table><p>").Append(H(Store.L(c, "Sub-total", "المجموع الفرعي"))).Append(": ").Append(H(Store.Money(t.Subtotal)))
             .Append("<br>").Append(H(Store.L(c, "Shipping", "الشحن"))).Append(": ").Append(H(Store.Money(t.Shipping)))
             .Append("<br>").Append(H(Store.L(c, "Total", "الإجمالي"))).Append(": ").Append(H(Store.Money(t.Total)))
             .Append("</p><p>").Append(H(Store.L(c, "Payment", "الدفع"))).Append(": ").Append(H(Store.Settings.PaymentMethod)).Append("</p><ul>");
            foreach (var a in c.Addresses)
                b.Append("<li><a href=\"/checkout/confirm?address=").Append(a.Id).Append("\">")
                 .Append(H(Store.L(c, "Deliver to: ", "التوصيل إلى: ") + AddressText(c, a))).Append("</a></li>");
            foreach (var s in Store.StoreLocations)
                b.Append("<li><a href=\"/checkout/confirm?pickup=").Append(WebUtility.UrlEncode(s.Id)).Append("\">")
                 .Append(H(Store.L(c, "Pick up at: ", "الاستلام من: ") + Store.L(c, s.Name, s.NameAr) + ", " + Store.L(c, s.City, s.CityAr)
                    + " (" + Store.L(c, "no shipping fee", "بدون مصاريف شحن") + ")")).Append("</a></li>");
            return Page(c, title, b.Append("</ul>").ToString());
        }

        [HttpGet("checkout/confirm")]
        public IActionResult Confirm(int? address, string pickup)
        {
            var c = Me;
            if (c == null)
                return Redirect("/checkout");
            var a = address.HasValue ? c.Addresses.FirstOrDefault(x => x.Id == address.Value) : null;
            var s = pickup != null ? Store.StoreLocations.FirstOrDefault(x => x.Id == pickup) : null;
            if (a == null && s == null)
                return Redirect("/checkout");
            var order = Store.PlaceOrder(c, a, s, out var warnings);
            if (order == null)
                return Page(c, Store.L(c, "Checkout", "إتمام الشراء"), "<ul>" + string.Concat(warnings.Select(w => "<li>" + H(w) + "</li>"))
                    + "</ul><p><a href=\"/checkout\">" + H(Store.L(c, "Back to checkout", "العودة إلى إتمام الشراء")) + "</a></p>");
            return Redirect("/checkout/completed/" + order.Id);
        }

        [HttpGet("checkout/completed/{orderId}")]
        public IActionResult Completed(int orderId)
        {
            var c = Me;
            var order = c == null ? null : Store.Order(c, orderId);
            if (order == null)
                return Page(c, "Checkout", "<p>Order not found.</p>");
            return Page(c, Store.L(c, "Thank you", "شكرا لك"), "<p>" + H(Store.L(c, "Your order has been successfully processed!", "تم تنفيذ طلبك بنجاح!"))
                + "</p><p>" + H(Store.L(c, "Order number: ", "رقم الطلب: ")) + order.Id + "</p><p>" + H(Store.L(c, "Total", "الإجمالي")) + ": " + H(Store.Money(order.Total)) + "</p>");
        }

        /// <summary>The order, owned by the customer of the cookie when there is one.</summary>
        OrderRow ReturnOrder(int orderId, out CustomerRow c)
        {
            var me = Me;
            lock (Store)
            {
                var order = Store.Orders.FirstOrDefault(o => o.Id == orderId && (me == null || o.CustomerId == me.Id));
                c = order == null ? me : Store.Customers.First(x => x.Id == order.CustomerId);
                return order;
            }
        }

        static Dictionary<int, int> Chosen(IQueryCollection q) => q.Keys.Where(k => k.StartsWith("item") && int.TryParse(k.Substring(4), out _))
            .ToDictionary(k => int.Parse(k.Substring(4)), k => int.TryParse(q[k], out int n) ? n : 0);

        string Link(int orderId, string path, IQueryCollection q, string key, string value, string text)
        {
            var args = q.Keys.Where(k => k != key).Select(k => k + "=" + WebUtility.UrlEncode(q[k])).ToList();
            if (value != null)
                args.Add(key + "=" + WebUtility.UrlEncode(value));
            return "<a href=\"/" + path + orderId + (args.Count > 0 ? "?" + string.Join("&", args) : "") + "\">" + H(text) + "</a>";
        }

        [HttpGet("ReturnRequestMobile/{orderId}")]
        public IActionResult ReturnRequest(int orderId)
        {
            var order = ReturnOrder(orderId, out var c);
            string title = Store.L(c, "Return items", "استرجاع منتجات");
            if (order == null)
                return Page(c, title, "<p>" + H(Store.L(c, "Order not found", "الطلب غير موجود")) + "</p>");
            var q = Request.Query;
            var chosen = Chosen(q);
            var b = new StringBuilder("<p>" + H(Store.L(c, "Order number: ", "رقم الطلب: ")) + order.Id + "</p><ul>");
            foreach (var i in order.Items)
            {
                var p = Store.Products.First(x => x.Id == i.ProductId);
                int left;
                lock (Store)
                    left = i.Quantity - Store.Returns.Where(r => r.OrderItemId == i.Id).Sum(r => r.Quantity);
                chosen.TryGetValue(i.Id, out int n);
                string attributes = Store.AttributeText(c, p, i.ValueIds);
                b.Append("<li>").Append(H(Store.L(c, p.Name, p.NameAr) + (attributes == "" ? "" : " (" + attributes + ")"))).Append(" ")
                 .Append(H(Store.L(c, "to return: ", "للاسترجاع: "))).Append(n).Append(" / ").Append(left);
                for (int k = 0; k <= left; k++)
                    if (k != n)
                        b.Append(" ").Append(Link(orderId, "ReturnRequestMobile/", q, "item" + i.Id, k.ToString(), Store.L(c, "Return ", "استرجاع ") + k));
                b.Append("</li>");
            }
            b.Append("</ul><p>").Append(H(Store.L(c, "Reason", "السبب"))).Append(":");
            foreach (var r in Store.ReturnReasons)
                b.Append(" ").Append(q["reason"] == r.Id.ToString() ? "[" + H(Store.L(c, r.Name, r.NameAr)) + "]"
                    : Link(orderId, "ReturnRequestMobile/", q, "reason", r.Id.ToString(), Store.L(c, r.Name, r.NameAr)));
            b.Append("</p><p>").Append(H(Store.L(c, "Requested action", "الإجراء المطلوب"))).Append(":");
            foreach (var r in Store.ReturnActions)
                b.Append(" ").Append(q["resolution"] == r.Id.ToString() ? "[" + H(Store.L(c, r.Name, r.NameAr)) + "]"
                    : Link(orderId, "ReturnRequestMobile/", q, "resolution", r.Id.ToString(), Store.L(c, r.Name, r.NameAr)));
            b.Append("</p><p>").Append(Link(orderId, "ReturnRequestMobile/submit/", q, "", null, Store.L(c, "Submit return request", "إرسال طلب الاسترجاع"))).Append("</p>");
            return Page(c, title, b.ToString());
        }

        [HttpGet("ReturnRequestMobile/submit/{orderId}")]
        public IActionResult SubmitReturn(int orderId, int reason, int resolution, string comments)
        {
            var order = ReturnOrder(orderId, out var c);
            if (order == null)
                return Redirect("/ReturnRequestMobile/" + orderId);
            var errors = Store.AddReturns(c, orderId, Chosen(Request.Query), reason, resolution, comments);
            if (errors.Count > 0)
                return Page(c, Store.L(c, "Return items", "استرجاع منتجات"), "<ul>" + string.Concat(errors.Select(e => "<li>" + H(e) + "</li>"))
                    + "</ul><p>" + Link(orderId, "ReturnRequestMobile/", Request.Query, "", null, Store.L(c, "Back", "رجوع")) + "</p>");
            return Redirect("/ReturnRequestMobileResult/" + orderId);
        }

        [HttpGet("ReturnRequestMobileResult/{orderId}")]
        public IActionResult ReturnResult(int orderId)
        {
            var order = ReturnOrder(orderId, out var c);
            return Page(c, Store.L(c, "Return items", "استرجاع منتجات"), "<p>" + H(order == null ? Store.L(c, "Order not found", "الطلب غير موجود")
                : Store.L(c, "Your return request has been submitted successfully.", "تم إرسال طلب الاسترجاع بنجاح.")) + "</p>");
        }
    }
}
