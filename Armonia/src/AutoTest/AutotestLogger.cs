using System;
using System.IO;
using System.Windows;
using Armonia.Framework;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Diagnostics.Logging.Writers;

namespace Armonia.AutoTest
{
    /// <summary>
    /// Process-wide singleton obtained through GetInstance; every caller shares one log file for
    /// the whole run.
    /// </summary>
    public class AutoTestLogger : IAutoTestLogger
    {
        private readonly static object m_instanceLocker = new object();

        /// <summary>
        /// The name of a text file used as log output.
        /// </summary>
        private readonly string m_logPath;

        /// <summary>
        /// An instance of TextFileLogWriter to save log messages into a log file.
        /// </summary>
        private readonly TextFileLogWriter m_textLogWriter;

        /// <summary>
        /// This class instance.
        /// </summary>
        private static volatile AutoTestLogger m_instance;

        /// <summary>
        /// When false, messages of type Debug are dropped before reaching the writer; all other
        /// types are always written.
        /// </summary>
        public bool IsVerbose { get; set; }

        public string LogPath => m_logPath;

        private AutoTestLogger(string logPath)
        {
            // CompressionThreshold is 5,000,000, i.e. five million bytes of log before the writer
            // compresses.
            m_textLogWriter = new TextFileLogWriter(logPath)
            {
                CompressionThreshold = 5 * 1000 * 1000
            };
            // LogPath exposes this value so callers can report where the log was written.
            m_logPath = logPath;
        }

        public void AddLog(string message, LogMessageType type = LogMessageType.None)
        {
            if (!IsVerbose && type == LogMessageType.Debug)
            {
                return;
            }
                m_textLogWriter.Write(new LogMessage(DateTime.Now, type, message));
            // Flushing after every message keeps the file current even if the process stops
            // without disposing the writer.
            m_textLogWriter.Flush();
        }

        /// <summary>
        /// The file name is fixed at first call, for example 20240101_093000_AutoTest.log, so later
        /// calls never start a new file.
        /// </summary>
        public static AutoTestLogger GetInstance()
        {
            // Uses the double-check locking ("double check lock") pattern of checking for null before
            // entering the locked code. This prevents unnecessary locking once the shared resource is
            // instantiated. Note that volatile keyword is used to make sure that multiple threads 
            // handle the instance variable correctly.
            if (m_instance == null)
            {
                lock (m_instanceLocker)
                {
                    if (m_instance == null)
                    {
                        // If this is the first time we're calling GetInstance, we create the log file
                        // and start adding traces to it.
                        var path =
                            Path.Combine(LogService.Instance.LogDirectory, "AutoTestLogs", $"{DateTime.Now:yyyyMMdd_HHmmss}_AutoTest.log");

                        // Only this line creates an instance, and only while holding the lock, so
                        // two threads cannot create two loggers.
                        m_instance = new AutoTestLogger(path);
                    }
                }
            }
            return m_instance;
        }
    }
}
