/*
 * Sends plain mail through SmtpClient and checks SMTP settings by sending a test message; both
 * report success as a Boolean and swallow send errors. Send accepts semicolon-separated
 * recipients, keeping the first as To and moving the rest to CC. CheckMail tests an address string
 * against a regular expression.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using DalroVio.Diagnostics;
using System.Text.RegularExpressions;

namespace DalroVio.Audio.Features.Events
{
	public static class Mail
	{
		public static bool Send ( String from, String to, String cc, String subject, String body, String SMTPServerInfoHost, Int32 SMTPServerInfoHostPort, Boolean enableSSL, ICredentialsByHost SMTPServerInfoCredentials )
		{
			if ( to.Length == 0 )
				return false;
			Boolean ret = false;
			to = to.TrimEnd ( new Char[] { ';' } );
			// Example: to "a@x;b@x;" loses its trailing ';', idx is 3, an empty cc becomes "b@x"
			// after trimming and to becomes "a@x"; with cc "c@x" the result is "c@x;b@x".
			Int32 idx = to.IndexOf ( ';' );
			if ( idx > -1 )
			{
				cc = cc + to.Substring ( idx );
				cc = cc.TrimStart ( new Char[] { ';' } );
				cc = cc.TrimEnd ( new Char[] { ';' } );
				to = to.Substring ( 0, idx );
			}
			SmtpClient _s = new SmtpClient ( );
			_s.Host = SMTPServerInfoHost;
			_s.Port = SMTPServerInfoHostPort;
			_s.Credentials = SMTPServerInfoCredentials;
			_s.EnableSsl = enableSSL;
			// This parse sits outside the try, so a malformed sender throws to the caller instead
			// of returning false.
			MailAddress _fromMail = new MailAddress ( from );
			MailMessage _mm = null;
			try
			{
				_mm = new MailMessage ( _fromMail, new MailAddress ( to ) );
				if ( !String.IsNullOrEmpty ( cc ) )
				{
					if ( cc.IndexOf ( ';' ) > -1 )
					{
						// An empty segment, as from "a;;b", fails MailAddress parsing and the
						// catch returns false.
						String[] __t = cc.Split ( new Char[] { ';' } );
						foreach ( String __s in __t )
						{
							_mm.CC.Add ( new MailAddress ( __s ) );
						}
					}
					else
					{
						_mm.CC.Add ( new MailAddress ( cc ) );
					}
				}
			}
			catch
			{
				return false;
			}
			// MailMessage rejects line breaks in the subject, so CR and LF become spaces.
			_mm.Subject = subject.Replace ( '\r', ' ' ).Replace ( '\n', ' ' );
			_mm.Body = body;
			try
			{
				_s.Send ( _mm );
				ret = true;
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Check email address format x@x.xx
		/// </summary>
		public static bool CheckMail ( String mail )
		{
			// Anchored at both ends; it needs at least one character before '@' and at least two
			// word characters after the last dot.
			Regex _tmpregex = new Regex ( "^[\\w\\-\\.]*[\\w\\.]\\@[\\w\\.]*[\\w\\-\\.]*[\\w\\-]*[\\w]\\.+[\\w]+[\\w]$" );
			return _tmpregex.Match ( mail ).Success;
		}

         public static Boolean CheckMailSettings(String host, Int32 port, Boolean enableSSL, String username, String password)
        {
            return CheckMailSettings(host, port, enableSSL, new NetworkCredential(username, password));
        }
        public static Boolean CheckMailSettings(String host, Int32 port, Boolean enableSSL, ICredentialsByHost credentials)
        {
            Boolean _Res = false;
            try
            {
                // A null or empty host skips the test and returns false.
                if (!String.IsNullOrEmpty(host))
                {
                    using (SmtpClient _Client = new SmtpClient(host, port)
                    {
                        Credentials = credentials, DeliveryMethod = SmtpDeliveryMethod.Network,EnableSsl = enableSSL })
                    {
                        MailAddress _From = new MailAddress("noreply@notifier.example");
                        MailMessage _mMessage = new MailMessage(_From, new MailAddress("noreply@notifier.example")) { Subject = "Armonía test message", Body = "Armonía test message", IsBodyHtml = false };
                        TimeSpan _Timelapse = Debug.Time(() =>
                            {
                                _Client.Send(_mMessage);
                            });
                        // SmtpClient.Timeout is in milliseconds, so the test passes only if the
                        // send finished within it; a send that throws ends in the catch with
                        // false.
                        _Res = _Timelapse.TotalMilliseconds < _Client.Timeout;
                    }
                }
            }
            catch (Exception)
            {
                // do nothing
            }
            return _Res;
        }
	}
}
