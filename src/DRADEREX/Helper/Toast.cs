/*
 * Short-lived user feedback through Acr.UserDialogs: a plain two-second toast, and error, success
 * or loading messages that first show a loading overlay for two seconds.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Draderex.Helper
{
    public static class Toast
    {
        public static void ShowInfo(string text)
        {
            var config = new ToastConfig(text);
            config.SetDuration(2000);

            UserDialogs.Instance.Toast(config);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; the error dialog appears only after the
        /// two-second loading overlay and stays for 2500 ms.
        /// </summary>
        public static async void ShowError(string text)
        {
            UserDialogs.Instance.ShowLoading(null);
            await Task.Delay(2000);
            UserDialogs.Instance.HideLoading();

            UserDialogs.Instance.ShowError(text, 2500);
        }

        public static async void ShowLoading(string text)
        {
            UserDialogs.Instance.ShowLoading(text);
            await Task.Delay(2000);
            UserDialogs.Instance.HideLoading();
        }

        public static async void ShowSuccess(string text)
        {
            UserDialogs.Instance.ShowLoading(null);
            await Task.Delay(2000);
            UserDialogs.Instance.HideLoading();

            UserDialogs.Instance.ShowSuccess(text, 2500);
        }

        /// <summary>
        /// Starts spinning as soon as it is constructed and centres itself in its parent layout.
        /// </summary>
        public class CustomizedActivityIndicator : ActivityIndicator
        {
            public CustomizedActivityIndicator()
            {
                IsRunning = true;
                Color = Color.FromHex("#f58220");
                HorizontalOptions = LayoutOptions.CenterAndExpand;
                VerticalOptions = LayoutOptions.CenterAndExpand;
            }
        }
    }
}
