namespace Armonia.UI.ViewModels.ExceptionBox
{
    /// <summary>
    /// Error dialog view model. On activation it snapshots the current log files into a temp
    /// folder, shows either the supplied message or the exception details, and offers to send a
    /// report.
    /// </summary>
    public class ExceptionBox : DalroVio.MVVM.Windows.LocalizableScreen, DalroVio.MVVM.Interfaces.IExceptionBox
    {
        private readonly string m_message;
        private readonly string m_title;
        private string m_logTempDir;
        public System.Exception Exception { get; private set; }
        public string Message
        {
            get
            {
                // A caller-supplied message takes priority. Both null and "" count as not
                // supplied.
                if (!string.IsNullOrEmpty(m_message))
                {
                    return m_message;
                }
                // Fallback text when no message was supplied: the exception type, then its Message
                // with no separator between them, then a newline and the stack trace. For example,
                // an InvalidOperationException with the message "x" gives
                // "System.InvalidOperationExceptionx\n" followed by the trace. This reads
                // Exception directly, so it assumes Exception was set in the constructor.
                return string.Format("{0}{1}\n{2}", Exception.GetType(), Exception.Message, Exception.StackTrace);
            }
        }
        /// <summary>
        /// Always the Hand (error) icon, whatever the exception.
        /// </summary>
        public System.Windows.MessageBoxImage Image
        {
            get
            {
                return System.Windows.MessageBoxImage.Hand;
            }
        }
        /// <summary>
        /// title and message are optional. A null or empty value makes the dialog build its text
        /// from ex instead.
        /// </summary>
        public ExceptionBox(System.Exception ex, string title = null, string message = null)
        {
            Exception = ex;
            m_title = title;
            m_message = message;
        }
        /// <summary>
        /// MEF export of a static factory, so shared code can create this box through the
        /// CreateExceptionBox delegate without referencing this type.
        /// </summary>
        [System.ComponentModel.Composition.Export(typeof(DalroVio.MVVM.CreateExceptionBox))]
        private static DalroVio.MVVM.Interfaces.IExceptionBox CreateExceptionBox(System.Exception ex, string title = null, string message = null)
        {
            return new Armonia.UI.ViewModels.ExceptionBox.ExceptionBox(ex, title, message);
        }
        protected override void OnActivate()
        {
            // Flush before copying so that log entries still held in the writers' buffers reach
            // the files on disk. Without it, the copied logs could stop short of the entries
            // written just before the crash.
            DalroVio.Diagnostics.Logging.LogManager.WriterManager.Flush();
            string uniqueTempFolder = DalroVio.IO.TempManager.GetUniqueTempFolder();
            // Only the first directory returned by GetLogDirectories is copied; any others are
            // left out of the report. If none is returned, sourcePath is null and the copy is
            // skipped.
            string sourcePath = System.Linq.Enumerable.FirstOrDefault<string>(DalroVio.Diagnostics.Logging.LogManager.GetLogDirectories());
            if (!string.IsNullOrEmpty(sourcePath))
            {
                // The two flags are passed as given. The copy goes into a fresh unique temp
                // folder, so later logging does not change what a report contains.
                DalroVio.IO.Directory.TryCopy(sourcePath, uniqueTempFolder, true, false);
            }
            // This is assigned even when nothing was copied, so Send may be given an empty folder.
            // It is set before base.OnActivate so the folder path is ready once the screen is
            // active.
            m_logTempDir = uniqueTempFolder;
            base.OnActivate();
        }
        /// <summary>
        /// Callback for the send window; the context argument is not read.
        /// </summary>
        private void exceptionSendClosed(object context)
        {
            // Closes the error box once the send window has gone.
            base.TryClose();
        }
        protected override string GetDisplayName()
        {
            if (!string.IsNullOrEmpty(m_title))
            {
                return m_title;
            }
            // Without a title, the window caption falls back to the full Exception.ToString(),
            // which includes the type, the message and the stack trace.
            return Exception.ToString();
        }
        public void Ok()
        {
            base.TryClose();
        }
        public void Send()
        {
            // The text shown here, the exception and the folder of copied logs are handed to the
            // send screen together. Send relies on OnActivate having run first, because
            // m_logTempDir is only set there.
            Armonia.UI.ViewModels.ExceptionBox.ExceptionSend context = new Armonia.UI.ViewModels.ExceptionBox.ExceptionSend(Message, Exception, m_logTempDir);
            DalroVio.MVVM.Windows.Interfaces.IWindowManagerEx windowManager = Caliburn.Micro.IoC.Get<DalroVio.MVVM.Windows.Interfaces.IWindowManagerEx>();
            // When the send window closes, exceptionSendClosed closes this box too, so the user
            // does not come back to the error dialog after sending.
            windowManager.ShowViewFromViewModel(null, context, new System.Action<object>(exceptionSendClosed), null, true);
        }
    }
}
