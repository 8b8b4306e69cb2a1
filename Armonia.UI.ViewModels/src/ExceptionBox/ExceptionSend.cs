/*
 * Drives a dialog that sends an exception report with the user's message, the error text and a
 * trimmed copy of the current session's log. The constructor pre-fills the message with a
 * localized line naming the host user's email when one is known. It keeps that text as the default
 * so Send can tell whether the user wrote anything of their own. Send builds a
 * ReportExceptionRequest and awaits the issues client. It then either confirms and closes, or logs
 * the failure details and shows an error while leaving the dialog open. IsSending blocks a second
 * send and blocks Cancel while a request is running.
 */
using System;
using System.IO;
using System.Linq;

using Caliburn.Micro;

using DalroVio.Diagnostics;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Globalization.Interfaces;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.Versioning;
using DalroVio.WebSDK.ArmoniaIssues;
using DalroVio.WebSDK.ArmoniaIssues.Models;
using DalroVio.Windows;

using BaseFile = DalroVio.WebSDK.ArmoniaIssues.Models.BaseIssueRequest.File;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using Path = System.IO.Path;
using File = System.IO.File;

namespace Armonia.UI.ViewModels.ExceptionBox
{

    /// <summary>
    /// Lets the user send an exception report
    /// </summary>
    public class ExceptionSend : LocalizableScreen
    {

        #region fields

        /// <summary>
        /// Pre-filled message text; Send compares Message against it to set
        /// ClientMessageIsDetailed.
        /// </summary>
        private readonly string m_defaultMessage;

        /// <summary>
        /// Sent as the report's error description.
        /// </summary>
        private readonly string m_errorMessage;

        /// <summary>
        /// The Exception
        /// </summary>
        private readonly Exception m_exception;

        /// <summary>
        /// The path to the temp directory where we have extracted the logs
        /// </summary>
        private readonly string m_logTempDir;

        private bool m_isSending;

        #endregion fields

        #region properties

        public bool IsSending
        {
            get { return m_isSending; }
            private set
            {
                if (m_isSending == value)
                    return;

                m_isSending = value;
                NotifyOfPropertyChange(() => IsSending);
            }
        }

        private string m_message = "";
        public string Message
        {
            get { return m_message; }
            set
            {
                if (m_message == value)
                    return;

                m_message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        #endregion properties

        #region construction

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="exception">The exception</param>
        /// <param name="logTempDir">The path to the temp directory where
        /// the log data has been exported to</param>
        public ExceptionSend(string errorMessage, Exception exception, string logTempDir)
        {
            m_errorMessage = errorMessage;
            m_exception = exception;
            m_logTempDir = logTempDir;

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'HostUserInfo' is unsupported on: 'maccatalyst', 'tvos', 'macos', 'ios', 'android'
            IHostUserInfo userInfo = IoC.Get<IHostUserInfo>();
            // Without an email the message stays an empty string, and so does the default.
            if (!string.IsNullOrWhiteSpace(userInfo.UserEmail))
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'HostUserInfo' is unsupported on: 'maccatalyst', 'tvos', 'macos', 'ios', 'android'
            {
                // Writes the field directly, so no change notification is raised during
                // construction.
                m_message = Environment.NewLine +
                            string.Format(LocalizationManager.GetResource<string>(Localization.TextKeysArmoniaVm.ExceptionBox_UserAutoreport),
                                userInfo.UserEmail);
            }
            // Taken after the pre-fill, so the default is either the email line or an empty
            // string.
            m_defaultMessage = m_message;
        }


        /// <summary>
        /// extracts the log file and creates attachments from it
        /// </summary>
        /// <returns></returns>
        private BaseFile[] getLogFileAttachments()
        {
            try
            {
                //get the log file
                var path = Path.Combine(m_logTempDir, "general.log");
                // Without the log file the report is sent with no attachments.
                if (!File.Exists(path)) return null;
                var lines = File.ReadAllLines(path);

                //strip off previous sessions
                int line = lines.Length - 1;
                // Scans from the end so the most recent session marker is used; if none is found,
                // line ends at -1 and the whole log is kept.
                for (; line >= 0; line--)
                {
                    if (lines[line].Contains("Session started ("))
                        // so we can continue searching for longer stringd e.g. 'Session started (64-bit, maximum memory: 4096 Mb) [Armonia]'
                        break;
                }
                // Example: with 100 lines and markers at indexes 10 and 60, the scan stops at 60
                // and the last 40 lines are kept, marker included.
                if (line >= 0 && line < lines.Length)
                    lines = lines.Skip(line).ToArray();

                //export it again
                var destPath = TempManager.GetUniqueTempFileName(".log");
                // The trimmed copy goes to a new unique temp file, so the exported log in
                // m_logTempDir is left as it is.
                File.WriteAllLines(destPath, lines);
                return new[] { new BaseFile(destPath) };
            }
            catch
            {
                // Any read or write error also yields no attachments rather than stopping the
                // report.
                return null;
            }
        }

        protected override string GetDisplayName()
        {
            return LocalizationManager.GetResource<string>(Common.Localization.TextKeysArmoniaCommon.SendToGarsalin);
        }

        #endregion construction

        #region method definitions

        /// <summary>
        /// Cancel button has been clicked
        /// </summary>
        public void Cancel()
        {
            // Closing is refused while a report is in flight.
            if (IsSending) return;

            TryClose();
        }

        /// <summary>
        /// Because this is async void, exceptions reach no caller; the try and catch below make any
        /// failure while building or sending count as an unsuccessful send.
        /// </summary>
        public async void Send()
        {
            if (IsSending) return;
            IsSending = true;
            bool success;
            try
            {
                //create short title from the exception
                string title = $"{m_exception.GetType()}: {m_exception.Message}";
                // Line breaks become spaces so the title stays on a single line.
                title = title.Replace('\n', ' ').Replace('\r', ' ');

                //report
                ArmoniaIssuesClients client = ArmoniaIssuesClients.Instance;
                // ClientMessageIsDetailed is true only when the message is non-empty and differs
                // from the pre-filled default.
                var args = new ReportExceptionRequest()
                {
                    ClientMessage = Message,
                    ClientMessageIsDetailed = !String.IsNullOrEmpty(Message) && Message != m_defaultMessage,
                    ErrorDescription = m_errorMessage,
                    ErrorTitle = title,
                    ApplicationName = IoC.Get<IApplicationInfo>().Name,
                    Language = IoC.Get<ICultureHost>().Culture.Name,
                    Build = VersionHandler.GetDetailedVersionString(),
                    OsVersion = EnvironmentInfo.GetOperatingSystemDescription(),
                    Files = getLogFileAttachments()
                };
                success = await client.ReportException(args);
            }
            catch (Exception ex)
            {
                ex.LogAsError();
                success = false;
            }


            // Cleared before either message box appears, so the dialog's buttons work again and
            // the user can retry after a failure.
            IsSending = false;
            if (success)
            {
                //get the correct message
                string message = LocalizationManager.GetResource<string>(Localization.TextKeysArmoniaVm.SendMailSuccess);
                // A failure to show the confirmation is ignored, and the box still closes.
                try
                {
                    IoC.Get<DalroVio.MVVM.Windows.Interfaces.IWindowManagerEx>().ShowMessageBox(null, message, "Success", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, System.Windows.MessageBoxResult.OK, (object)null);
                }
                catch
                {
                }

                //close box
                TryClose();
            }
            else
            {
                // The client keeps its last exception and last response; both are logged to help
                // explain the failure.
                var lastException = ArmoniaIssuesClients.Instance.LastException;
                lastException?.LogAsError("Exception while reporting exceptions");

                var lastResponse = ArmoniaIssuesClients.Instance.LastResponse;
                if (lastResponse != null)
                {
                    // Reading the response body can itself fail; that is logged and does not stop
                    // the error path.
                    try
                    {
                        var resultMessage = await lastResponse.Content.ReadAsStringAsync();
                        // Status code and body go into one log entry, trimmed at the end in case
                        // the body is empty.
                        LogManager.WriteError($"Error '{lastResponse.StatusCode}' " +
                                              $"while reporting exception {resultMessage}".TrimEnd());
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsError("Exception while reading report exception exception");
                    }
                }
                // Flushes so the failure details are written out before the user sees the error.
                LogManager.WriterManager.Flush();

                //get the correct message
                string message = LocalizationManager.GetResource<string>(Localization.TextKeysArmoniaVm.SendException);
                try
                {
                    // A failure to show the error box is ignored, and the dialog stays open.
                    IoC.Get<DalroVio.MVVM.Windows.Interfaces.IWindowManagerEx>().ShowMessageBox(null, message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error, System.Windows.MessageBoxResult.OK, (object)null);
                }
                catch
                {
                }
            }
        }

        #endregion method definitions
    }
}
