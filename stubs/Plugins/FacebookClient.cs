// Stand-in for the Plugin.FacebookClient plugin, written from the app's use of it.
// It signs no one in and uses no network: login is cancelled and user data is refused, unless a
// test has given it a Profile (the user's data as a JSON object), which then stands for the
// signed-in user.
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Plugin.FacebookClient
{
    public enum FacebookActionStatus
    {
        Canceled,
        Unauthorized,
        Completed,
        Error
    }

    public class FacebookResponse<T>
    {
        public FacebookResponse(FacebookActionStatus status, T data, string message)
        {
            Status = status;
            Data = data;
            Message = message;
        }

        public FacebookActionStatus Status { get; }

        public T Data { get; }

        public string Message { get; }
    }

    public static class CrossFacebookClient
    {
        public static FacebookClientImplementation Current { get; } = new FacebookClientImplementation();
    }

    public class FacebookClientImplementation
    {
        bool loggedIn;

        /// <summary>For tests: the user's data as a JSON object; null means no user.</summary>
        public string Profile { get; set; }

        public Task<FacebookResponse<bool>> LoginAsync(string[] permissions)
        {
            loggedIn = Profile != null;
            return Task.FromResult(loggedIn
                ? new FacebookResponse<bool>(FacebookActionStatus.Completed, true, "")
                : new FacebookResponse<bool>(FacebookActionStatus.Canceled, false, "Login cancelled"));
        }

        /// <summary>Answers the requested fields that the profile has.</summary>
        public Task<FacebookResponse<string>> RequestUserDataAsync(string[] fields)
        {
            if (!loggedIn || Profile == null)
                return Task.FromResult(new FacebookResponse<string>(FacebookActionStatus.Unauthorized, null, "Not logged in"));
            var profile = JsonNode.Parse(Profile).AsObject();
            var answer = new JsonObject();
            foreach (var field in fields.Where(profile.ContainsKey))
                answer[field] = profile[field]?.DeepClone();
            return Task.FromResult(new FacebookResponse<string>(FacebookActionStatus.Completed, answer.ToJsonString(), ""));
        }
    }
}
