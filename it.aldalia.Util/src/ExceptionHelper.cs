/*
 * Reports an exception twice. A full text with the message, stack trace and every inner exception
 * goes to the default logger, and a shorter modal error dialog lists the caller's message and the
 * inner messages. The dialog leaves out the top-level exception's own message, which only the log
 * receives.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace it.aldalia.Util
{
    public class ExceptionHelper
    {
        /// <summary>
        /// Show the dialog with message, exception message and store all exceptions into log system
        /// </summary>
        public static void ShowException(string message, Exception ex)
        {
            StringBuilder logMessage = new StringBuilder();
            StringBuilder dialogMessage = new StringBuilder();

            dialogMessage.Append("Si sono verificati alcuni errori:" + Environment.NewLine);
            dialogMessage.Append(message + Environment.NewLine);

            logMessage.AppendLine(message);
            logMessage.AppendLine("MESSAGE:");
            logMessage.AppendLine(ex.Message);
            logMessage.AppendLine("STACKTRACE:");
            logMessage.AppendLine(ex.StackTrace);

            Exception inner = ex;
            // Walks the InnerException chain until it ends, with i counting depth from 0. The
            // first inner message gets no tab in the dialog, the second gets one tab, and so on.
            for (int i = 0; ; i++)
            {
                if (inner.InnerException != null)
                {
                    logMessage.AppendLine(string.Concat("INNER ", i, ":"));
                    logMessage.AppendLine(inner.InnerException.Message);
                    logMessage.AppendLine(string.Concat("STACKTRACE ", i, ":"));
                    logMessage.AppendLine(inner.InnerException.StackTrace);

                    dialogMessage.Append(IndentationOf(i) + " - " + inner.InnerException.Message + Environment.NewLine);
                    inner = inner.InnerException;
                }
                else
                {
                    break;
                }
            }

            // Logging happens before MessageBox.Show, so the entry is written even while the modal
            // dialog blocks the calling thread.
            DefaultLogger.Logger.Error(logMessage);
            MessageBox.Show(dialogMessage.ToString(), "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static string IndentationOf(int numberOfTabs)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < numberOfTabs; i++)
                sb.Append("\t");
            return sb.ToString();
        }
    }
}
