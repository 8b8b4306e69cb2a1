/*
 * Contract for a logging service. Messages are written either prebuilt or from a format string
 * with arguments, by message type or under a group key, and Flush is exposed. Writers can be
 * added, optionally under a group key, or removed. The contract also exposes a global message
 * filter, log and measurement directories, a compression threshold, and a measurement logging
 * switch with its sampling time.
 */
using System.Collections.Generic;
using DalroVio.Diagnostics.Logging;

namespace DalroVio.MVVM
{
	public interface ILogService
	{
		IEnumerable<ILogWriter> Writers { get; }
		LogMessageFilter GlobalFilter { get; set; }
		string LogDirectory { get; }
		int LogCompressionThreshold { get; }
		string MeasurementDirectory { get; }
		bool IsMeasurementLoggingActive { get; set; }
		int MeasurementLoggingSamplingTime { get; set; }
		
		void Write(LogMessageType type, string format, params object[] args);
		void WriteInformation(string format, params object[] args);
		void WriteError(string format, params object[] args);
		void WriteTrace(string format, params object[] args);
		void WriteWarning(string format, params object[] args);
		void WriteInformationInGroup(object groupKey, string format, params object[] args);
		void WriteErrorInGroup(object groupKey, string format, params object[] args);
		void WriteTraceInGroup(object groupKey, string format, params object[] args);
		void WriteWarningInGroup(object groupKey, string format, params object[] args);
		void Write(LogMessage message);
		void WriteInGroup(object groupKey, LogMessage message);
		
		void Add(ILogWriter writer);
		void Add(object groupKey, ILogWriter writer);
		bool Remove(ILogWriter writer);
		void Flush();
	}
}
