using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using DalroVio.Diagnostics.Logging.Writers;
using DalroVio.IO;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Provides a temporary logging facility to all modules of the DalroVio whilst
/// custom log writers are unavailable.
/// </summary>
/// <remarks>
/// This class is thread safe and uses the singleton pattern to grant a single point of
/// access.
/// </remarks>
public class Logger
{
	#region Private data **************************************************************

	private readonly TextFileLogWriter m_textLogWriter;

	private static readonly object m_instanceLocker = new();
	private static volatile Logger? m_instance = null;

	#endregion


	#region Construction **************************************************************

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="filePath">
	/// Full path to the logging file, including file extension.
	/// </param>
	private Logger(string filePath)
	{
		m_textLogWriter = new TextFileLogWriter(filePath)
		{
			CompressionThreshold = 5000000
		};
	}

	#endregion


	#region Logging functionality *****************************************************

	/// <summary>
	/// Adds a string to the log.
	/// </summary>
	/// <param name="message"></param>
	[Conditional("DEBUG")]
	public void AddLog(string message)
	{
		// Calls are removed, arguments included, from builds without the DEBUG symbol. The write
		// is fire-and-forget, so order between calls is not guaranteed and a failing Write is
		// never observed.
		_ = Task.Run(() => m_textLogWriter.Write(new(DateTime.Now, LogMessageType.Trace, message)));
	}

	#endregion


	#region Singleton pattern *********************************************************

	/// <summary>
	/// Gets the singleton's instance.
	/// </summary>
	/// <param name="filePath">
	/// Full path of the log file. If not supplied, the default temporary file path is
	/// used.
	/// </param>
	/// <returns></returns>
	public static Logger GetInstance(string? filePath = null)
	{
		// Double-checked locking. The volatile field keeps readers outside the lock from seeing a
		// partly constructed instance.
		if (m_instance == null) {
			lock (m_instanceLocker) {
				// The path only matters on the first call. Later filePath arguments are ignored
				// once an instance exists.
				m_instance ??= new(filePath ?? System.IO.Path.Combine(TempManager.GetTempFolder(), "temporaryLog.txt"));
			}
		}
		return m_instance;
	}

	#endregion
}
