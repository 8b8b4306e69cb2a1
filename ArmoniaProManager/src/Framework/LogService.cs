/*
 * Provides one process-wide logging front end: on first use it builds a log folder under the
 * user's roaming application data folder, creates a writer manager with a configured global
 * filter, and attaches a text-file writer for the general log. Every write and writer-management
 * call is forwarded to that manager. The formatting overloads run string.Format before passing the
 * text on with a message type. The group overloads also pass along a group key that the manager
 * uses to route the message.
 */
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;
using DalroVio.Diagnostics.Logging.Writers;
using DalroVio.IO;
using DalroVio.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArmoniaProManager.Framework {
	public class LogService : ILogService, ILog {

		#region Singleton
		public static LogService Instance {
			get { return Instancer._Instance; }
		}
		/// <summary>
		/// The nested holder delays construction until Instance is first read, and the runtime runs
		/// a type initializer only once, so concurrent first reads still share a single LogService.
		/// </summary>
		private static class Instancer {
			internal static readonly LogService _Instance = new LogService();
		}
		
		#endregion

		#region Costants

		#endregion

		#region Attributes
		private readonly ILogWriterManager m_LogManager;
		#endregion

		#region Properties
		public string LogDirectory { get; private set; }
		public string GeneralLogFile { get; private set; }
		public IEnumerable<ILogWriter> Writers { get { return m_LogManager.Writers; } }
		public LogMessageFilter GlobalFilter {
			get { return m_LogManager.GlobalFilter; }
			set { m_LogManager.GlobalFilter = value; }
		}

		internal ILogWriterManager _Manager { get { return m_LogManager; } }

		public bool IsMeasurementLoggingActive {
			get {
				return false;
			}

			set {

			}
		}
		public int LogCompressionThreshold {
			get {
				return 0;
			}
		}
		public string MeasurementDirectory {
			get {
				return null;
			}
		}

		public int MeasurementLoggingSamplingTime {
			get {
				return 0;
			}

			set {

			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Runs once, through the nested holder, and reads the settings at that moment. The folder
		/// is ensured before the general log path is composed and the text-file writer is attached,
		/// so the file has an existing parent folder. The stored global filter setting is cast
		/// directly to LogMessageFilter.
		/// </summary>
		private LogService() {
			// Compose the path combining the application data with the assembly name
			var basePath = System.IO.Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), GetType().Assembly.GetName().Name );

			// Read the log dir from configuration
			this.LogDirectory = System.IO.Path.Combine( basePath, Properties.Settings.Default.LogDirectory.EnsureFileName( "Log" ) );
			// Ensure the directory path
			Directory.Ensure( this.LogDirectory );

			// Read the general log filename
			this.GeneralLogFile = System.IO.Path.Combine( this.LogDirectory, Properties.Settings.Default.GeneralLogFilename.EnsureFileName( "general.log" ) );

			// Create the log manager
			this.m_LogManager = new LogWriterManager {
				GlobalFilter = (LogMessageFilter)Properties.Settings.Default.GlobalLogFilter
			};

			// Add the default writer to the writers
			this.m_LogManager.Add( new TextFileLogWriter( this.GeneralLogFile ) {
				CompressionThreshold = Properties.Settings.Default.LogCompressionThreshold
			} );

			
				
		}

		#endregion

		#region ILog
		void ILog.Error( Exception exception ) {
		}

		void ILog.Info( string format, params object[] args ) {
		}

		void ILog.Warn( string format, params object[] args ) {
		}
		#endregion

		#region Public Methods
		public void WriteInformation( string format, params object[] args ) {
			// Formatting happens here, before the manager or any filter sees the message. A call
			// such as WriteInformation("{0} of {1}", 3) throws FormatException, because index 1
			// has no argument. Text with literal braces must escape them as {{ and }}.
			this.m_LogManager.Write( LogMessageType.Information, string.Format( format, args ) );
		}

		public void WriteError( string format, params object[] args ) {
			this.m_LogManager.Write( LogMessageType.Error, string.Format( format, args ) );
		}

		/// <summary>
		/// Trace output is recorded under LogMessageType.Debug, because no separate trace type is
		/// used.
		/// </summary>
		public void WriteTrace( string format, params object[] args ) {
			this.m_LogManager.Write( LogMessageType.Debug, string.Format( format, args ) );
		}

		public void WriteWarning( string format, params object[] args ) {
			this.m_LogManager.Write( LogMessageType.Warning, string.Format( format, args ) );
		}

		/// <summary>
		/// These group variants are explicit interface implementations, so they are reachable only
		/// through an ILogService reference. The same format rules as the ungrouped overloads
		/// apply.
		/// </summary>
		void ILogService.WriteInformationInGroup( object groupKey, string format, params object[] args ) {
			this.m_LogManager.Write( groupKey, LogMessageType.Information, string.Format( format, args ) );
		}

		void ILogService.WriteErrorInGroup( object groupKey, string format, params object[] args ) {
			this.m_LogManager.Write( groupKey, LogMessageType.Error, string.Format( format, args ) );
		}

		void ILogService.WriteTraceInGroup( object groupKey, string format, params object[] args ) {
			this.m_LogManager.Write( groupKey, LogMessageType.Debug, string.Format( format, args ) );
		}

		void ILogService.WriteWarningInGroup( object groupKey, string format, params object[] args ) {
			this.m_LogManager.Write( groupKey, LogMessageType.Warning, string.Format( format, args ) );
		}

		public void Write( LogMessage message ) {
			this.m_LogManager.Write( message );
		}

		public void WriteInGroup( object groupKey, LogMessage message ) {
			this.m_LogManager.Write( groupKey, message );
		}

		public void Add( ILogWriter writer ) {
			this.m_LogManager.Add( writer );
		}

		public void Add( object groupKey, ILogWriter writer ) {
			this.m_LogManager.Add( groupKey, writer );
		}

		/// <summary>
		/// Returns the manager's own result for the removal.
		/// </summary>
		public bool Remove( ILogWriter writer ) {
			return this.m_LogManager.Remove( writer );
		}

		public void Flush() {
			this.m_LogManager.Flush();
		}

		/// <summary>
		/// Lets the caller choose any message type, with the same formatting behaviour as the typed
		/// helpers above.
		/// </summary>
		public void Write(LogMessageType type, string format, params object[] args) {
			this.m_LogManager.Write(type, string.Format(format, args));
		}
		#endregion

	}
}
