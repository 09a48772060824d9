using DRADEREX.Models;
using System.Threading.Tasks;
namespace DRADEREX.Services
{
    public class EmailSender : IEmailSender
    {
        private IFunctional _functional { get; }
        private readonly ICommon _iCommon;
        public EmailSender(IFunctional functional, ICommon iCommon)
        {
            _functional = functional;
            _iCommon = iCommon;
        }
        public async Task<Task> SendEmailAsync(string email, string subject, string message)
        {
            var sendEmail = await _iCommon.GetSendGridEmailSetting();
            if (sendEmail.IsDefault)
            {
                // Blocks until this send finishes, so the SMTP settings are read only afterwards.
                _functional.SendEmailBySendGridAsync(sendEmail.SendGridKey, sendEmail.FromEmail, sendEmail.FromFullName, subject, message, email).Wait();
            }
            // Each setting is checked on its own, so if both are marked default the message goes
            // out twice, and if neither is, nothing is sent.
            var sentEmail = await _iCommon.GetSMTPEmailSetting();
            if (sentEmail.IsDefault)
            {
                _functional.SendEmailByGmailAsync(sentEmail.FromEmail, sentEmail.FromFullName, subject, message, email, email, sentEmail.UserName,sentEmail.Password,sentEmail.Host, sentEmail.Port,sentEmail.IsSSL).Wait();
            }
            return Task.CompletedTask;
        }
    }
}
