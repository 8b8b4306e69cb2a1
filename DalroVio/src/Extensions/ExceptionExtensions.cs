using System.Text;
using DalroVio.Diagnostics.Logging;

namespace DalroVio.Extensions;

public static class ExceptionExtensions
{
	/// <summary>
	/// Text for the log: the message (when given), then type, message and stack trace of the
	/// exception and of each inner exception.
	/// </summary>
	public static string GetLogMessage(this Exception exception, string message = null) {
		var builder = new StringBuilder();

		if (!string.IsNullOrEmpty(message)) {
			builder.AppendLine(message);
		}

		for (var current = exception; current != null; current = current.InnerException) {
			if (!ReferenceEquals(current, exception)) {
				builder.AppendLine("Inner exception:");
			}
			builder.Append(current.GetType().FullName).Append(": ").AppendLine(current.Message);

			if (!string.IsNullOrEmpty(current.StackTrace)) {
				builder.AppendLine(current.StackTrace);
			}
		}

		return builder.ToString().TrimEnd();
	}

	/// <summary>
	/// The whole trace of the exception: type, message and stack trace of it and of each inner exception.
	/// </summary>
	public static string GetFullTraceString(this Exception exception) {
		return exception.GetLogMessage();
	}

	/// <summary>
	/// Writes the exception to the log as an error and returns the text written.
	/// </summary>
	public static string LogAsError(this Exception exception, string message = null) {
		var logMessage = exception.GetLogMessage(message);
		LogManager.WriteError(logMessage);
		return logMessage;
	}
}
