// Stands in for the shop's API authentication: every "odata/" and "api/" request is signed
// (header "Signature: publicKey:Base64(HMAC-SHA256(secret, publicKey))") with a customer's key pair,
// or, to create a guest, with the app's key pair from the server's settings.
using System.Security.Cryptography;
using System.Text;

namespace ShopServer
{
    public class Auth
    {
        readonly RequestDelegate next;

        public Auth(RequestDelegate next) => this.next = next;

        public static string Sign(string publicKey, string secretKey) =>
            publicKey + ":" + Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secretKey), Encoding.UTF8.GetBytes(publicKey)));

        static bool Valid(string signature, string publicKey, string secretKey) =>
            publicKey != null && secretKey != null && CryptographicOperations.FixedTimeEquals(
                Encoding.UTF8.GetBytes(signature), Encoding.UTF8.GetBytes(Sign(publicKey, secretKey)));

        /// <summary>The signed-in customer of this request (null where no signature is asked for).</summary>
        public static CustomerRow Customer(HttpContext context) => context.Items["customer"] as CustomerRow;

        public async Task Invoke(HttpContext context)
        {
            string path = context.Request.Path.Value ?? "";
            bool api = path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase);
            bool odata = path.StartsWith("/odata/", StringComparison.OrdinalIgnoreCase) && !path.EndsWith("/$metadata");
            if (api || odata)
            {
                var store = Server.Store;
                string signature = context.Request.Headers["Signature"];
                string publicKey = signature?.Split(':')[0];
                if (string.Equals(path, "/api/CreateUser", StringComparison.OrdinalIgnoreCase))
                {
                    if (!Valid(signature ?? "", store.Settings.ApiPublicKey, publicKey == store.Settings.ApiPublicKey ? store.Settings.ApiSecretKey : null))
                    {
                        await Refuse(context, "The app's key signature is not valid");
                        return;
                    }
                }
                else
                {
                    var c = publicKey == null ? null : store.ByPublicKey(publicKey);
                    if (c == null && publicKey != null && Valid(signature, publicKey, store.PrivateKeyOf(publicKey)))
                        c = store.Adopt(publicKey);
                    if (c == null || !Valid(signature, c.PublicKey, c.PrivateKey))
                    {
                        await Refuse(context, "The request is not signed by a known customer");
                        return;
                    }
                    context.Items["customer"] = c;
                }
            }
            await next(context);
        }

        static Task Refuse(HttpContext context, string message)
        {
            context.Response.StatusCode = 401;
            context.Response.ContentType = "application/json";
            return context.Response.WriteAsync(Newtonsoft.Json.JsonConvert.SerializeObject(new { error = new { code = "Unauthorized", message } }));
        }
    }
}
