/*
 * Registers a text file writer on a log writer manager, with a default file name and a default
 * compression threshold, and writes error-level messages through the manager.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Diagnostics.Logging.Writers;

namespace DalroVio.Extensions;
public static class ILogWriterManagerExtensions
{
	private const int DEFAULT_COMPRESSION_THRESHOLD = 5000000;
	private const string DEFAULT_LOG_NAME = "general.log";

	public static void RegisterTextFileWriter(this ILogWriterManager current, string logDirectory, string logName = DEFAULT_LOG_NAME, int compressionThreshold = DEFAULT_COMPRESSION_THRESHOLD) {
		// The writer's path joins the directory and the file name with Path.Combine, and the
		// threshold is set through an object initializer.
		current.Add(new TextFileLogWriter(Path.Combine(logDirectory, logName)) {
			CompressionThreshold = compressionThreshold
		});
	}

	/// <summary>
	/// Writes an error message through the writer manager, which applies its global filter.
	/// </summary>
	public static void WriteError(this ILogWriterManager current, string logMessage) {
		current.Write(LogMessageType.Error, logMessage);
	}
}
