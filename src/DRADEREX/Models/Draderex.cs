/*
 * Plain data holders for profile details: Picture wraps Data with an image Url and silhouette
 * flag, AgeRange holds a minimum age, Landing holds an image name.
 */
using Xamarin.Forms;


namespace Draderex.Models
{
    public class Picture
    {
        public Data Data { get; set; }
    }
    public class Data
    {
        public bool IsSilhouette { get; set; }
        public string Url { get; set; }
    }
    public class AgeRange
    {
        public int Min { get; set; }
    }

    public class Landing
    {
        public string ImageName { get; set; }
    }

    /// <summary>
    /// The signed-in social-login user: the fields read from the profile reply.
    /// </summary>
    public class FacebookProfile
    {
        public string Id { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Held as a UriImageSource so it can be given directly to an Image's Source.
        /// </summary>
        public UriImageSource Picture { get; set; }
    }




}
