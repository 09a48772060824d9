/*
 * Signs the user in through the Facebook client plugin and, on success, stores their profile on
 * the page. The button handler runs the login and sends each result status either to LoadData or
 * to an alert. LoadData fetches the user fields, parses the JSON and replaces Profile.
 */
using Newtonsoft.Json.Linq;
using Plugin.FacebookClient;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Draderex.Models;
namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class facebooklogin : ContentPage
    {
        /// <summary>
        /// Stays null until LoadData completes once; each later load replaces it.
        /// </summary>
        public FacebookProfile Profile { get; set; }
        public facebooklogin ()
		{
            InitializeComponent ();
        }

        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            var facebookService = CrossFacebookClient.Current;
            var permissions = new string[] { "email", "public_profile" };

            // The email permission requested here is what makes the email field available to
            // LoadData.
            var response = await facebookService.LoginAsync(permissions);
            switch (response.Status)
            {
                case FacebookActionStatus.Completed:
                    try
                    {
                        await LoadData();
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from LoadData, such as a field missing from the JSON, are
                        // shown here instead of escaping the async void handler.
                        await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "Ok");
                    }
                    break;
                case FacebookActionStatus.Unauthorized:
                    await Application.Current.MainPage.DisplayAlert("Unauthorized", response.Message, "Ok");
                    break;
                case FacebookActionStatus.Error:
                    await Application.Current.MainPage.DisplayAlert("Error", response.Message, "Ok");
                    break;
                // Any other status ends the handler without a message.
                default:
                    break;
            }
        }

        public async System.Threading.Tasks.Task LoadData()
        {
            var response = await CrossFacebookClient.Current.RequestUserDataAsync(new string[] { "id", "name", "email", "picture", "cover", "friends" });
            var json = JObject.Parse(response.Data);
            // The object is built in full before it is assigned, so a throw while reading any
            // field leaves the previous Profile in place.
            this.Profile = new FacebookProfile()
            {
                FullName = json["name"].ToString(),
                Picture = new UriImageSource { Uri = new Uri(string.Format("{0}", json["picture"]["data"]["url"])) },
                Email = json["email"].ToString(),
                Id = json["id"].ToString()
            };

        }
    }
}
