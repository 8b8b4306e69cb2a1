/*
 * Builds and sends SMTP mail. CreateMailMessage parses the address lists, checks their counts,
 * wraps any address error in one exception that lists every raw field, and attaches a plain-text
 * view plus an optional HTML view. The SendEmail overloads build the message first, so bad
 * addresses fail before any SMTP client exists, and then send it with optional SSL and
 * credentials. The HTML helpers are independent: one turns line breaks into br tags, the other
 * wraps a body and a style section in a fixed page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;
using System.Net;

namespace it.aldalia.Util
{
    public static class MailHelper
    {
        private const string HTML_BODY_TEMPLATE = @"
            <html>
                <head>
                    <meta http-equiv=Content-Type content='text/html; charset=iso-8859-1'>
                    {1}
                </head>
                <body>
                    <div>
                        {0}
                    </div>
                </body>
            </html>";

        public static string AddHTMLHeaders(string htmlBody, string htmlStyleSection)
        {
            // Argument 0 is the body and argument 1 goes inside head, so a style block or any
            // other head markup can be passed.
            return string.Format(HTML_BODY_TEMPLATE, htmlBody, htmlStyleSection);
        }

        public static string CreateHTMLBodyFromPlainBody(string plainBody)
        {
            string html = plainBody ?? string.Empty;
            // Only the exact Environment.NewLine sequence is converted, so on Windows a lone "\n"
            // stays as it is; the text is not HTML-encoded.
            html = html.Replace(Environment.NewLine, "<br/>" + Environment.NewLine);

            return html;
        }

        private static List<MailAddress> GetMailAddresses(string addressString)
        {
            List<MailAddress> addresses = new List<MailAddress>();
            
            string[] addr = (addressString ?? string.Empty).Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            
            foreach (string a in addr)
            {
                addresses.Add(new MailAddress(a.Trim()));
            }

            return addresses;
        }

        public static MailMessage CreateMailMessage(
            string from
            , string to
            , string cc
            , string bcc
            , string subject
            , bool isBodyHtml
            , string htmlBody
            , string plainBody
            , Attachment attachment)
        {
            MailMessage mm = new MailMessage();
            
            //test if addresses body are valid
            try
            {
                List<MailAddress> tmp = null;

                //from
                tmp = null;
                tmp = GetMailAddresses(from);
                // Exactly one sender is required; a null, empty or "a;b" value fails here.
                if (tmp.Count != 1)
                {
                    throw new Exception(string.Format("Invalid from address: {0}", from));
                }
                mm.From = tmp[0];

                //to
                tmp = GetMailAddresses(to);
                // To must have at least one address, while CC and BCC may be empty or null.
                if (tmp.Count == 0)
                {
                    throw new Exception(string.Format("Must be at least one address: {0}", to));
                }
                foreach (MailAddress ma in tmp)
                {
                    mm.To.Add(ma);
                }

                //cc
                tmp = GetMailAddresses(cc);
                foreach (MailAddress ma in tmp)
                {
                    mm.CC.Add(ma);
                }

                //bcc
                tmp = GetMailAddresses(bcc);
                foreach (MailAddress ma in tmp)
                {
                    mm.Bcc.Add(ma);
                }
            }
            catch (Exception ex)
            {
                // Both the count checks above and MailAddress format errors end here, rewrapped
                // with all raw address strings and the subject, with the first error kept as the
                // inner exception.
                StringBuilder errors = new StringBuilder();
                errors.AppendLine("Errore nell'invio della mail, uno o più indirizzi non sono validi: ");
                errors.AppendLine(string.Format("From: {0}", from));
                errors.AppendLine(string.Format("To: {0}", to));
                errors.AppendLine(string.Format("CC: {0}", cc));
                errors.AppendLine(string.Format("BCC: {0}", bcc));
                errors.AppendLine(string.Format("Oggetto: {0}", subject));

                throw new Exception(errors.ToString(), ex);
            }

            //body
            if (attachment != null)
            {
                mm.Attachments.Add(attachment);
            }

            mm.SubjectEncoding = System.Text.Encoding.UTF8;
            // Runs outside the try, so a null subject throws NullReferenceException here. CR and
            // LF become spaces so the subject stays on one header line.
            mm.Subject = subject.Replace('\r', ' ').Replace('\n', ' ');
            mm.BodyEncoding = System.Text.Encoding.UTF8;

            // The plain view is always attached first, and the HTML view follows when an HTML body
            // is given. Mail clients prefer the last alternative they can render, so HTML wins where it is supported.
            AlternateView plainView = AlternateView.CreateAlternateViewFromString(plainBody,
                 System.Text.Encoding.UTF8, "text/plain");
            mm.AlternateViews.Add(plainView);

            if (htmlBody != null)
            {
                AlternateView htmlView = AlternateView.CreateAlternateViewFromString(htmlBody,
                     System.Text.Encoding.UTF8, "text/html");
                mm.AlternateViews.Add(htmlView);
            }

            // The content travels in the alternate views; Body itself is not assigned here, and
            // this flag applies only to it.
            mm.IsBodyHtml = isBodyHtml;

            return mm;
        }


        public static bool SendEmail(
            string hostIP
            , int hostPort
            , bool requireCredentials
            , string hostUserName
            , string hostPassword
            , string from
            , string to
            , string cc
            , string bcc
            , string subject
            , bool isBodyHtml
            , string htmlBody
            , string plainBody
            , Attachment attachment)
        {
            // Forwards with SSL turned off.
            return SendEmail(hostIP, hostPort, false, requireCredentials, hostUserName, hostPassword, from, to, cc, bcc, subject, isBodyHtml, htmlBody, plainBody, attachment);
        }

        public static bool SendEmail(
            string hostIP
            , int hostPort
            , bool enableSsl
            , bool requireCredentials
            , string hostUserName
            , string hostPassword
            , string from
            , string to
            , string cc
            , string bcc
            , string subject
            , bool isBodyHtml
            , string htmlBody
            , string plainBody
            , Attachment attachment)
        {
          // Address errors therefore surface before any SMTP client is created.
          MailMessage mm = CreateMailMessage(from, to, cc, bcc, subject, isBodyHtml, htmlBody, plainBody, attachment);
          return SendEmail(hostIP, hostPort, enableSsl, requireCredentials, hostUserName, hostPassword, mm);
        }

        public static bool SendEmail(
            string hostIP
            , int hostPort
            , bool enableSsl
            , bool requireCredentials
            , string hostUserName
            , string hostPassword
            , MailMessage mm)
        {
            SmtpClient client = new SmtpClient();
            // Without requireCredentials the client sends with no authentication, since default
            // credentials are switched off too.
            client.UseDefaultCredentials = false;
            if (requireCredentials)
            {
                System.Net.NetworkCredential nc = new System.Net.NetworkCredential(hostUserName, hostPassword);
                client.Credentials = nc;
            }

            //default smtp port
            if (hostPort == 0) hostPort = 25;

            client.Host = hostIP;
            client.Port = hostPort;
            client.EnableSsl = enableSsl;

            try
            {
                client.Send(mm);

                // The method never returns false: it returns true on success, and any send error
                // is rethrown below wrapped with the message's header fields.
                return true;
            }
            catch (Exception ex)
            {
                StringBuilder errors = new StringBuilder();
                errors.AppendLine("Errore nell'invio della mail: ");
                errors.AppendLine(string.Format("From: {0}", mm.From.ToString()));
                errors.AppendLine(string.Format("To: {0}", mm.To.ToString()));
                errors.AppendLine(string.Format("CC: {0}", mm.CC.ToString()));
                errors.AppendLine(string.Format("BCC: {0}", mm.Bcc.ToString()));
                errors.AppendLine(string.Format("Oggetto: {0}", mm.Subject));

                throw new Exception(errors.ToString(), ex);
            }
        }
    }
}
