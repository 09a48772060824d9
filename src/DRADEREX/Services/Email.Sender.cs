/*
 * Sends an email through each provider, SendGrid then SMTP, whose stored settings are flagged
 * default, reading settings via the common service and delegating sends to the functional service.
 */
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
        /// <summary>
        /// Each provider is checked separately, so two defaults send the message twice and none
        /// sends nothing; the caller receives an already completed inner task.
        /// </summary>
        public async Task<Task> SendEmailAsync(string email, string subject, string message)
        {
            var sendGridSetting = await _iCommon.GetSendGridEmailSetting();
            if (sendGridSetting.IsDefault)
            {
                // Wait blocks until the SendGrid send finishes before SMTP settings are read.
                _functional.SendEmailBySendGridAsync(sendGridSetting.SendGridKey, sendGridSetting.FromEmail, sendGridSetting.FromFullName, subject, message, email).Wait();
            }
            var smtpSetting = await _iCommon.GetSMTPEmailSetting();
            if (smtpSetting.IsDefault)
            {
                _functional.SendEmailByGmailAsync(smtpSetting.FromEmail, smtpSetting.FromFullName, subject, message, email, email, smtpSetting.UserName,smtpSetting.Password,smtpSetting.Host, smtpSetting.Port,smtpSetting.IsSSL).Wait();
            }
            return Task.CompletedTask;
        }
    }
}
