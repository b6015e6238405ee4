// Stands in for Xam.Plugins.Messaging: the email messenger, which hands a composed email to the host's mail composer.
using System;

namespace Plugin.Messaging
{
    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Message { get; set; }

        public bool IsHtml { get; set; }
    }

    public class EmailMessageBuilder
    {
        readonly EmailMessage email = new EmailMessage();

        public EmailMessageBuilder Subject(string subject)
        {
            email.Subject = subject;
            return this;
        }

        public EmailMessageBuilder BodyAsHtml(string htmlBody)
        {
            email.Message = htmlBody;
            email.IsHtml = true;
            return this;
        }

        public EmailMessage Build()
        {
            return email;
        }
    }

    public class EmailTask
    {
        // The device's mail composer; a host without one leaves it null, and then no email can be sent.
        public Action<EmailMessage> Composer { get; set; }

        public bool CanSendEmail => Composer != null;

        public void SendEmail(EmailMessage email)
        {
            if (!CanSendEmail)
            {
                throw new InvalidOperationException("No mail composer on this device");
            }
            Composer(email);
        }
    }

    public class Messaging
    {
        public EmailTask EmailMessenger { get; } = new EmailTask();
    }

    public static class CrossMessaging
    {
        public static Messaging Current { get; } = new Messaging();
    }
}
