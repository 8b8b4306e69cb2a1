using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Logging facility for Garsalin development applications, hosting services to issue 
/// events and receive log messages.
/// </summary>
public static class LogManager
{
	#region Public properties

	/// <summary>
	/// Configuration manager for this log manager; if not set, writes and retrieval 
	/// operations will NOT have an effect.
	/// <para/>
	/// <b>Example</b>:
	/// <code language="CSHARP">
	///     LogManager.Configure(new DefaultLogWriterManager(AppDomain.CurrentDomain.BaseDirectory, "Log"));
	/// </code>
	/// </summary>
	public static ILogWriterManager WriterManager { get; private set; } = new BootstrapLogWriterManager();

	/// <summary>
	/// Defines the number of messages to hold while the log manager is not yet configured.
	/// </summary>
	public static int BootstrapCapacity { get; set; } = 200;

	/// <summary>
	/// The log service behind this log manager: the configured writer manager, whose global filter
	/// applies to everything written through it.
	/// </summary>
	public static ILogWriterManager LogService => WriterManager;

	#endregion

	#region Public Properties ***************************************************
	public static bool DeepNetworkTrace { get; set; }
	#endregion

	#region Public attributes ***************************************************

	/// <summary>
	/// Indicates if the LogManager is configured.  If this property is false,
	/// no messages are written to file.
	/// </summary>
	public static bool IsConfigured => WriterManager is not BootstrapLogWriterManager;

	#endregion

	#region Configuration *******************************************************

	/// <summary>
	/// Checks if the specific message type is allowed.
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static bool Allows(LogMessageType type) => type.IsAllowedBy(WriterManager.GlobalFilter);


	/// <summary>
	/// Attempts to configure a log manager.
	/// </summary>
	/// <param name="writerManager"></param>
	/// <exception cref="ArgumentNullException">
	/// Supplied writer manager is not a valid instance.
	/// </exception>
	public static void Configure(ILogWriterManager writerManager)
	{
		if (writerManager == null) {
			throw new ArgumentNullException(nameof(writerManager));
		}

		// Capture any messages held in the bootstrap.
		BootstrapLogWriterManager? bootstrap = WriterManager as BootstrapLogWriterManager;

		// Switch to the new writer manager.
		WriterManager = writerManager;

		// The bootstrap was captured before the switch, so only the first Configure drains held
		// messages. Messages written from here on go straight to the new manager.
		bootstrap?.DrainInto(writerManager);
	}

	#endregion


	#region Public methods ************************************************************

	/// <summary>
	/// Retrieves the log directory of every file writer.
	/// </summary>
	/// <returns>
	/// Enumerable list of directories.
	/// </returns>
	public static IEnumerable<string> GetLogDirectories()
	{
		// Several file writers can share one directory, hence Distinct.
		return WriterManager.Writers.OfType<IFileLogWriter>().Select(x => x.DirectoryPath).Distinct();
	}


	/// <summary>
	/// Retrieves the log files of every file writer.
	/// </summary>
	/// <returns>
	/// Enumerable list of log files.
	/// </returns>
	public static IEnumerable<string> GetLogFiles()
	{
		// No Distinct, so writers sharing a file yield that path more than once.
		return WriterManager.Writers.OfType<IFileLogWriter>().Select(x => x.Path);
	}

	#endregion

	#region Public Methods **********************************************************

	/// <summary>
	///  Return formatted string. If any exceptions occur it returns string concatenated with solely string format and all parameters. 
	/// </summary>
	public static string GetSafeFormattedString(string format, params object[] args)
	{
		string logMessage;
		try
		{
			// Without arguments the format is returned untouched, so braces in plain text are not
			// parsed. Unbalanced braces or an index past args make string.Format throw.
			logMessage = args.Length > 0 ? string.Format(format, args) : format;
		}
		catch (Exception)
		{
			// Fallback lists the raw format and every argument. Example: "Value {1}" with args [5]
			// gives "Value {1}\nArg 0:5\n". A null argument prints nothing after the colon.
			logMessage = format + "\n";
			for (int i = 0; i < args.Length; i++)
			{
				object? argument = args[i];
				logMessage += "Arg " + i.ToString() + ":" + argument?.ToString() + "\n";
			}
		}

		return logMessage;
	}

	public static void Write(LogMessageType type, string logMessage)
	{
		// The global filter is checked before anything else, so disabled types never reach the
		// writer manager.
		if (!type.IsAllowedBy(WriterManager.GlobalFilter)) return;

		WriterManager.Write(type, logMessage);
	}

	public static void Write(LogMessageType type, string logMessage, params object[] args)
	{
		// Filtering first means disabled types pay no formatting cost.
		if (!type.IsAllowedBy(WriterManager.GlobalFilter)) return;

		WriterManager.Write(type, GetSafeFormattedString(logMessage, args));
	}

	public static void Write(LogMessageType type, [InterpolatedStringHandlerArgument(nameof(type))] LogInterpolatedStringHandler handler)
	{
		// The type is passed to the handler's constructor through the attribute. IsEnabled false
		// means nothing is built or written. Write re-checks the filter.
		if (handler.IsEnabled) Write(type, handler.ToStringAndClear());
	}

	public static void WriteError(string logMessage)
	{
		Write(LogMessageType.Error, logMessage);
	}

	public static void WriteError(string logMessage, params object[] args)
	{
		Write(LogMessageType.Error, logMessage, args);
	}

	public static void WriteError(ErrorInterpolatedStringHandler handler)
	{
		if (handler.IsEnabled) Write(LogMessageType.Error, handler.ToStringAndClear());
	}

	public static void WriteInformation(string logMessage)
	{
		Write(LogMessageType.Information, logMessage);
	}

	public static void WriteInformation(string logMessage, params object[] args)
	{
		Write(LogMessageType.Information, logMessage, args);
	}

	public static void WriteInformation(InformationInterpolatedStringHandler handler)
	{
		if (handler.IsEnabled) Write(LogMessageType.Information, handler.ToStringAndClear());
	}

	public static void WriteNetworkTrace(string logMessage)
	{
		Write(LogMessageType.NetworkTrace, logMessage);
	}

	public static void WriteNetworkTrace(string logMessage, params object[] args)
	{
		Write(LogMessageType.NetworkTrace, logMessage, args);
	}

	public static void WriteNetworkTrace(NetworkTraceInterpolatedStringHandler handler)
	{
		if (handler.IsEnabled) Write(LogMessageType.NetworkTrace, handler.ToStringAndClear());
	}

	public static void WriteTrace(string logMessage)
	{
		Write(LogMessageType.Trace, logMessage);
	}

	public static void WriteTrace(string logMessage, params object[] args)
	{
		Write(LogMessageType.Trace, logMessage, args);
	}

	public static void WriteTrace(TraceInterpolatedStringHandler handler)
	{
		if (handler.IsEnabled) Write(LogMessageType.Trace, handler.ToStringAndClear());
	}

	public static void WriteWarning(string logMessage)
	{
		Write(LogMessageType.Warning, logMessage);
	}

	public static void WriteWarning(string logMessage, params object[] args)
	{
		Write(LogMessageType.Warning, logMessage, args);
	}

	public static void WriteWarning(WarningInterpolatedStringHandler handler)
	{
		if (handler.IsEnabled) Write(LogMessageType.Warning, handler.ToStringAndClear());
	}

	#endregion
}
