/*
 * JSON data shapes: ErrorRoot nests an Error under the "error" key, with code and message mapped
 * to "code" and "message"; CreateUserResponse holds three plain strings.
 */
using Newtonsoft.Json;

namespace Draderex.Helper
{
    class CreateUserResponse
    {
        public string PrivateKey { get; set; }
        public string PublicKey { get; set; }
        public string CustomerGuid { get; set; }
    }
    public class ErrorRoot
    {
        [JsonProperty("error")]
        public Error error { get; set; }

    }
    public class Error
    {
        [JsonProperty("code")]
        public string code { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }
    }
}
