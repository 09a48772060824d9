// Stand-in for the Acr.UserDialogs plugin, written from the app's use of it.
// Each notice is handed to the platform (the phone stand-in) through UserDialogs.Shown, as text
// such as "toast: text", "loading: text", "loading done", "error: text", "success: text".
using System;

namespace Acr.UserDialogs
{
    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public TimeSpan Duration { get; private set; }

        public ToastConfig SetDuration(int milliseconds)
        {
            Duration = TimeSpan.FromMilliseconds(milliseconds);
            return this;
        }
    }

    public interface IUserDialogs
    {
        void Toast(ToastConfig config);
        void ShowLoading(string title);
        void HideLoading();
        void ShowError(string message, int timeoutMillis);
        void ShowSuccess(string message, int timeoutMillis);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public static event Action<string> Shown;

        static void Show(string notice)
        {
            Shown?.Invoke(notice);
        }

        public void Toast(ToastConfig config)
        {
            Show("toast: " + config.Message);
        }

        public void ShowLoading(string title)
        {
            Show(title == null ? "loading" : "loading: " + title);
        }

        public void HideLoading()
        {
            Show("loading done");
        }

        public void ShowError(string message, int timeoutMillis)
        {
            Show("error: " + message);
        }

        public void ShowSuccess(string message, int timeoutMillis)
        {
            Show("success: " + message);
        }
    }
}
