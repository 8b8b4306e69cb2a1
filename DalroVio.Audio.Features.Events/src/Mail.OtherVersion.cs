namespace DalroVio.Audio.Features.Events
{
    using System;
    using System.Net;
    using System.Net.Mail;
    using System.Text.RegularExpressions;

    using DalroVio.Diagnostics;

    /// <summary>
    /// Provides helper methods to handle e-mail message management.
    /// </summary>
    public static class Mail
    {
        /// <summary>
        /// Sends the specified e-mail message.
        /// </summary>
        /// <remarks>
        /// It is a caller's responsibility to specify a valid e-mail address. Sending an e-mail
        /// message with an unspecified recipient raises a <b>SmtpException</b> exception.
        /// </remarks>
        /// <param name="from">The e-mail address of the sender.</param>
        /// <param name="to">The <b>To</b> recipient e-mail address; otherwise <b>null</b>.</param>
        /// <param name="cc">The <b>Cc</b> recipient e-mail address; otherwise <b>null</b>.</param>
        /// <param name="subject">The subject of the message.</param>
        /// <param name="body">The body of the message.</param>
        /// <param name="SMTPServerInfoHost">The name or IP address of the host used for SMTP transactions.</param>
        /// <param name="SMTPServerInfoHostPort">The port number on the host used for SMTP transactions.</param>
        /// <param name="SMTPServerInfoCredentials">The credentials used to authenticate the sender.</param>
        /// <returns><b>true</b> if the email message has been successfully sent; otherwise <b>false</b>.</returns>
        public static bool Send(string from, string to, string cc, string subject, string body, string SMTPServerInfoHost, int SMTPServerInfoHostPort, bool enableSSL, ICredentialsByHost SMTPServerInfoCredentials)
        {
            // Throws when to is null; an empty recipient returns false without contacting the
            // server.
            if (to.Length == 0)
            {
                return false;
            }

            bool ok = false;
            // Only the first address in a semicolon list stays as To; the rest is appended to Cc.
            // Example: "a@x;b@x;" gives To "a@x" and Cc ";b@x" before trimming, or "c@x;b@x" when
            // Cc was "c@x".
            to = to.TrimEnd(';');
            int index = to.IndexOf(';');
            if (index > -1)
            {
                cc += to.Substring(index);
                cc = cc.TrimStart(';');
                cc = cc.TrimEnd(';');
                to = to.Substring(0, index);
            }

            SmtpClient smtpClient = new SmtpClient();
            smtpClient.Host = SMTPServerInfoHost;
            smtpClient.Port = SMTPServerInfoHostPort;
            smtpClient.Credentials = SMTPServerInfoCredentials;
            smtpClient.EnableSsl = enableSSL;

            MailAddress msgFrom = new MailAddress(from);

            MailMessage msg = null;
            // A malformed To or Cc address returns false instead of throwing.
            try
            {
                msg = new MailMessage(msgFrom, new MailAddress(to));
                if (!string.IsNullOrEmpty(cc))
                {
                    if (cc.IndexOf(';') > -1)
                    {
                        var ccsz = cc.Split(';');

                        foreach (var cs in ccsz)
                        {
                            msg.CC.Add(new MailAddress(cs));
                        }
                    }
                    else
                    {
                        msg.CC.Add(new MailAddress(cc));
                    }
                }
            }
            catch
            {
                return false;
            }

            // Line breaks are replaced with spaces, since a mail subject may not contain them.
            msg.Subject = subject.Replace('\r', ' ').Replace('\n', ' ');
            msg.Body = body;

            // Any send failure is reported as false rather than thrown.
            try
            {
                smtpClient.Send(msg);
                ok = true;
            }
            catch
            {
            }

            return ok;
        }

        public static bool CheckMail(string mail)
        {
            Regex emailRegex = new Regex(@"^[\w\-\.]*[\w\.]\@[\w\.]*[\w\-\.]*[\w\-]*[\w]\.+[\w]+[\w]$");
            return emailRegex.Match(mail).Success;
        }

        /// <summary>
        /// Wraps the user name and password in network credentials.
        /// </summary>
        public static bool CheckMailSettings(string host, int port, bool enableSSL, string username, string password)
        {
            return CheckMailSettings(host, port, enableSSL, new NetworkCredential(username, password));
        }

        /// <summary>
        /// Sends a test message to check the settings; any exception, or an empty host, gives
        /// false.
        /// </summary>
        public static bool CheckMailSettings(string host, int port, bool enableSSL, ICredentialsByHost credentials)
        {
            bool valid = false;

            try
            {
                if (!string.IsNullOrEmpty(host))
                {
                    using (var sc = new SmtpClient(host, port) { Credentials = credentials, DeliveryMethod = SmtpDeliveryMethod.Network, EnableSsl = enableSSL })
                    {
                        var from = new MailAddress("noreply@mailer.example");
                        var mm = new MailMessage(from, new MailAddress("noreply@mailer.example")) { Subject = "Armonía test message", Body = "Armonía test message", IsBodyHtml = false };

                        var elapsed = Debug.Time(() =>
                        {
                            sc.Send(mm);
                        });

                        // The send also counts as failed if it took as long as the client's
                        // timeout in milliseconds, 100000 by default.
                        valid = (elapsed.TotalMilliseconds < sc.Timeout);
                    }
                }
            }
            catch (Exception)
            {
            }

            return valid;
        }
    }
}
