// Stand-in for the Xamarin.Forms.OpenWhatsApp plugin, written from the app's use of it.
// Opening a chat opens WhatsApp's chat address for the number with the message as its text.
using System;
using System.Linq;

namespace Xamarin.Forms.OpenWhatsApp
{
    public static class Chat
    {
        public static void Open(string number, string message)
        {
            var digits = new string(number.Where(char.IsDigit).ToArray());
            Device.OpenUri(new Uri("https://wa.me/" + digits + "?text=" + Uri.EscapeDataString(message ?? "")));
        }
    }
}
