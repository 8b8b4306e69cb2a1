using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Diagnostics.Logging.Writers;
using DalroVio.IO;
using Path = DalroVio.IO.Path;

namespace Armonia.Framework
{
    using DalroVio.MVVM;

    /// <summary>
    /// Represents and provides a default log service.
    /// </summary>
    public class LogService : ILogService, ILog
    {
        #region Private fields

        private readonly ILogWriterManager m_LogManager;

        #endregion

        #region Singleton instance

        /// <summary>
        /// Gets the log service instance.
        /// </summary>
        public static LogService Instance
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the full path of the log directory.
        /// </summary>
        public string LogDirectory { get; private set; }

        /// <summary>
        /// Filesize limit to compress and archive the file
        /// </summary>
        public Int32 LogCompressionThreshold
        {
            get { return Properties.Settings.Default.MeasuresCompressionThreshold; }
        }

        /// <summary>
        /// Gets the full path of the Measurements directory.
        /// </summary>
        public string MeasurementDirectory { get; private set; }

        /// <summary>
        /// Gets if the Logging somewhere is active or not
        /// </summary>
        /// <value><c>true</c> if [Measurements logging]; otherwise, <c>false</c>.</value>
        public bool IsMeasurementLoggingActive
        {
            get { return Properties.Settings.Default.LoggingMeasurementActivation; }
            set { Properties.Settings.Default.LoggingMeasurementActivation = value; }
        }
        /// <summary>
        /// Gets the measurements sampling time.
        /// </summary>
        public Int32 MeasurementLoggingSamplingTime
        {
            get { return Properties.Settings.Default.MeasuresSamplingTime; }
            set { Properties.Settings.Default.MeasuresSamplingTime = value; }
        }

        /// <summary>
        /// Gets the full path of the general purpose log file.
        /// </summary>
        public string GeneralLogFile { get; private set; }

        /// <summary>
        /// Gets the log writers collection.
        /// </summary>
        public IEnumerable<ILogWriter> Writers { get { return m_LogManager.Writers; } }

        /// <summary>
        /// Gets or sets the global log filter.
        /// </summary>
        public LogMessageFilter GlobalFilter
        {
            get { return m_LogManager.GlobalFilter; }
            set { UpdateLogGlobalFilter(value); }
        }

        internal ILogWriterManager _Manager
        {
            get { return m_LogManager; }
        }

        #endregion

        #region Initialization

        private LogService()
        {
            #region Initialize Path Fields

            #region Application data directory
            //<ProductName> APPLICATION_DATA_DIRECTORY

            var productName = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).ProductName;
            var companyName = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).CompanyName;
            var appDatadir = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                companyName), productName);
            #endregion

            LogDirectory = System.IO.Path.Combine(appDatadir, Path.EnsureFileName(Properties.Settings.Default.LogDirectory, "Log"));
            Directory.Ensure(LogDirectory);

            MeasurementDirectory = System.IO.Path.Combine(appDatadir, Path.EnsureFileName(Properties.Settings.Default.MeasurementDirectory, "Measures"));

            //Measurement Directory contains all the existing measures logged via Measurement Logging.
            //We add also a subdirectory containing the date the session has been started (in order to backup old recorders)
            MeasurementDirectory = System.IO.Path.Combine(MeasurementDirectory, DateTime.Today.ToString().Split(' ')[0].Replace('/', '_'));

            if (Properties.Settings.Default.LoggingMeasurementActivation)
            {
                Directory.Ensure(MeasurementDirectory);
            }

            GeneralLogFile = System.IO.Path.Combine(LogDirectory, Path.EnsureFileName(Properties.Settings.Default.GeneralLogFilename, "general.log"));
            #endregion

            #region Set Default Values For Global Filter Log
            // The hardcoded Global filter value depends by the build configuration: in Debug or in Release
            var logFilterReset = Properties.Settings.Default.LogFilterReset;

            if (logFilterReset == 0)
            {
                Properties.Settings.Default.GlobalLogFilter =
#if DEBUG
                    (int)(LogMessageType.Error | LogMessageType.Warning | LogMessageType.Information | LogMessageType.Trace);
#else
                    (int)(LogMessageType.Error | LogMessageType.Warning | LogMessageType.Information);
#endif
                Properties.Settings.Default.LogFilterReset = 1;
            }
            #endregion

            #region Create LogWriterManager
            // Create log writer manager
            this.m_LogManager = new LogWriterManager
            {
                GlobalFilter = (LogMessageFilter)(byte)Properties.Settings.Default.GlobalLogFilter
            };
            #endregion

            #region Create and start default log writer
            //Create and add the general log, all warnings and errors will be added to this log
            m_LogManager.Add(new TextFileLogWriter(GeneralLogFile)
            {
                CompressionThreshold = Properties.Settings.Default.LogCompressionThreshold
            });
            #endregion
        }

        #endregion

        #region ILog implementation

        /// <summary>
        /// This is for implementation of Caliburn.Micro.Log.
        /// It is required to keep any Caliburn.Micro windows from failing.
        /// </summary>
        /// <param name="exception"></param>
        void ILog.Error(Exception exception)
        {
        }

        /// <summary>
        /// This is for implementation of Caliburn.Micro.Log.
        /// It is required to keep any Caliburn.Micro windows from failing.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        void ILog.Info(string format, params object[] args)
        {
            // NOTE this is not yet implemented - no need to implement. this is here to keep Caliburn.Micro safe from missing implementation of ILog
        }

        /// <summary>
        /// This is for implementation of Caliburn.Micro.Log.
        /// It is required to keep any Caliburn.Micro windows from failing.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        void ILog.Warn(string format, params object[] args)
        {
        }

        #endregion

        /// <summary>
        /// Asynchronously writes a formatted log information message.
        /// </summary>
        /// <param name="format">The string format of the message.</param>
        /// <param name="args">Additional parameters for the format string.</param>
        public void WriteInformation(string format, params object[] args)
        {
            m_LogManager.Write(LogMessageType.Information, string.Format(format, args));
        }

        /// <summary>
        /// Asynchronously writes a formatted log error message.
        /// </summary>
        /// <param name="format">The string format of the message.</param>
        /// <param name="args">Additional parameters for the format string.</param>
        public void WriteError(string format, params object[] args)
        {
            m_LogManager.Write(LogMessageType.Error, string.Format(format, args));
        }

        /// <summary>
        /// Asynchronously writes a formatted log trace message.
        /// </summary>
        /// <param name="format">The string format of the message.</param>
        /// <param name="args">Additional parameters for the format string.</param>
        public void WriteTrace(string format, params object[] args)
        {
            m_LogManager.Write(LogMessageType.Trace, string.Format(format, args));
        }

        /// <summary>
        /// Asynchronously writes a formatted log warning message.
        /// </summary>
        /// <param name="format">The string format of the message.</param>
        /// <param name="args">Additional parameters for the format string.</param>
        public void WriteWarning(string format, params object[] args)
        {
            m_LogManager.Write(LogMessageType.Warning, string.Format(format, args));
        }

        void ILogService.WriteInformationInGroup(object groupKey, string format, params object[] args)
        {
            m_LogManager.Write(groupKey, LogMessageType.Information, string.Format(format, args));
        }

        void ILogService.WriteErrorInGroup(object groupKey, string format, params object[] args)
        {
            m_LogManager.Write(groupKey, LogMessageType.Error, string.Format(format, args));
        }

        void ILogService.WriteTraceInGroup(object groupKey, string format, params object[] args)
        {
            m_LogManager.Write(groupKey, LogMessageType.Trace, string.Format(format, args));
        }

        void ILogService.WriteWarningInGroup(object groupKey, string format, params object[] args)
        {
            m_LogManager.Write(groupKey, LogMessageType.Warning, string.Format(format, args));
        }

        /// <summary>
        /// Asynchronously writes a log message.
        /// </summary>
        /// <param name="message"></param>
        public void Write(LogMessage message)
        {
            m_LogManager.Write(message);
        }

        /// <summary>
        /// Asynchronously writes a log message in a specific group.
        /// </summary>
        /// <param name="groupKey"></param>
        /// <param name="message"></param>
        public void WriteInGroup(object groupKey, LogMessage message)
        {
            m_LogManager.Write(groupKey, message);
        }

        /// <summary>
        /// Adds a default log writer.
        /// </summary>
        /// <param name="writer">A log writer.</param>
        public void Add(ILogWriter writer)
        {
            m_LogManager.Add(writer);
        }

        /// <summary>
        /// Adds a log writer associated with the specified group.
        /// </summary>
        /// <param name="groupKey"></param>
        /// <param name="writer">A log writer.</param>
        public void Add(object groupKey, ILogWriter writer)
        {
            m_LogManager.Add(groupKey, writer);
        }

        /// <summary>
        /// Removes the specified writer.
        /// </summary>
        /// <param name="writer">A log writer.</param>
        /// <returns>True if the specified writer has been successfully removed. False otherwise.</returns>
        public bool Remove(ILogWriter writer)
        {
            return m_LogManager.Remove(writer);
        }

        /// <summary>
        /// Flushes all log backend streams to their backing store.
        /// </summary>
        public void Flush()
        {
            m_LogManager.Flush();
        }

        /// <summary>
        /// Helper method to quickly send of a message with information or error string, while logging
        /// </summary>
        /// <param name="type">The message type.</param>
        /// <param name="format">The string format of the message.</param>
        /// <param name="args">Additional parameters for the format string.</param>
        public void Write(LogMessageType type, string format, params object[] args)
        {
            if (args != null && args.Length > 0)
                m_LogManager.Write(type, string.Format(format, args));
            else
                m_LogManager.Write(type, format);
        }

        #region Private methods

        private void UpdateLogGlobalFilter(LogMessageFilter filter)
        {
            m_LogManager.GlobalFilter = filter;
            Properties.Settings.Default.GlobalLogFilter = (int)filter;
        }

        #endregion

        #region Singleton Pattern

        private static class Instancer
        {
            internal static readonly LogService _Instance = new LogService();

            static Instancer() { }
        }

        #endregion
    }
}
