/*
 * Sends one UTF-8 email through a fixed SMTP host and sender account to a comma-separated
 * recipient list, with optional attachments. Bad input throws, while a failed send returns false.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DalroVio.PrivateSecurity
{
	public static class EmailSender
	{
		public static bool SendEmailToGarsalin(string fromName, string sendTo, string subject, string message, IEnumerable<System.Net.Mail.Attachment> attachments = null)
		{
			string senderAddress = "autosend@mailer.example";
			string smtpPassword = "<SMTP_PASSWORD>";
			string mailHost = "smtp.mailhost.example";
			int smtpPort = 587;
			bool enableSsl = true;
			// An empty subject or message passes, and only a null one is rejected. A missing
			// recipient list, whether null or empty, also throws.
			if (string.IsNullOrEmpty(sendTo) || fromName == null || subject == null || message == null)
			{
				throw new Exception("il campo di 'A' non può essere vuoto");
			}

			var smtpClient = new System.Net.Mail.SmtpClient(mailHost, smtpPort);
			smtpClient.Credentials = new System.Net.NetworkCredential(senderAddress, smtpPassword);
			smtpClient.EnableSsl = enableSsl;
			var from = new System.Net.Mail.MailAddress(senderAddress, fromName);

			// Each comma-separated piece becomes one recipient. A trailing comma yields an empty
			// piece, so MailAddress throws before the try block.
			var sendTos = sendTo.Trim().Split(',');
			var mailMessage = new System.Net.Mail.MailMessage
			{
				From = from,
				Subject = subject,
				Body = message,
				BodyEncoding = Encoding.UTF8,
				SubjectEncoding = Encoding.UTF8,
			};

			if (attachments != null)
			{
				foreach (var attachment in attachments)
				{
					mailMessage.Attachments.Add(attachment);
				}
			}

			foreach (var item in sendTos)
			{
				mailMessage.To.Add(new System.Net.Mail.MailAddress(item));
			}

			// Only errors raised by Send become false. Address or argument errors above still
			// propagate to the caller.
			try
			{
				smtpClient.Send(mailMessage);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
