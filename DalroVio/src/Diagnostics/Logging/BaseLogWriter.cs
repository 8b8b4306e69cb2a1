using System;
using DalroVio.BaseImplementations;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Provides a skeleton for a log writer component used by the DalroVio.
/// <para/>
/// <b>This class is incomplete and should be used as a foundation for a log writer.</b>
/// </summary>
public abstract class BaseLogWriter : DisposableBase, ILogWriter
{
	#region Protected attributes ******************************************************

	/// <summary>
	///	Handles the composition of a log message in a customized way. Implementations
	/// should always check for the message type.
	/// </summary>
	/// <param name="message">Configured log message.</param>
	/// <returns>True if log has been written succesfully.</returns>
	protected abstract bool OnWrite(LogMessage message);

	#endregion


	#region Public attributes *********************************************************

	/// <summary>
	///	Listen to this event to copy all messages written by this component.
	/// </summary>
	public event EventHandler<LogEventArgs>? MessageWritten;
	/// <summary>
	/// Filter for messages passed to the current component; allows to exclude undesired
	/// message types from being written.
	/// <para/>
	/// <b>Example</b>:
	/// <code language="CSHARP">
	///  baseLogWriterInstance.Filter = LogMessageFilter.Error | LogMessageFilter.Warning;
	/// </code>
	/// </summary>
	public LogMessageFilter Filter { get; set; }

	/// <summary>
	///	Last log message written by Write().
	/// </summary>
	public LogMessage? LastMessage { get; private set; }

	#endregion


	#region Construction **************************************************************

	/// <summary>
	/// Constructs a log writer that accepts all messages.
	/// </summary>
	protected BaseLogWriter() :
		this(LogMessageFilter.All)
	{ }


	/// <summary>
	/// Constructs a log writer that filters messages according to the supplied filter.
	/// </summary>
	/// <param name="filter"></param>
	protected BaseLogWriter(LogMessageFilter filter)
	{
		Filter = filter;
	}

	#endregion


	#region Disposable ****************************************************************

	/// <inheritdoc />
	protected override void DisposeManagedResources()
	{
		LastMessage = null;

		base.DisposeManagedResources();
	}

	#endregion


	#region Public methods ************************************************************

	/// <inheritdoc />
	public virtual void Flush()
	{
		// Here Flush only forgets the last message. Derived writers add their own flushing.
		LastMessage = null;
	}


	/// <inheritdoc />
	public bool Write(LogMessage message)
	{
		// Messages rejected by the filter return false before OnWrite runs, so LastMessage stays
		// unchanged and MessageWritten is not raised.
		if (!message.Type.IsAllowedBy(Filter)) return false;

		// Only a successful OnWrite records the message and raises the event. A false result keeps
		// the previous LastMessage.
		if (OnWrite(message)) {
			LastMessage = message;

			// Handlers run synchronously on the writing thread after LastMessage is set. An
			// exception from a handler propagates out of Write.
			MessageWritten?.Invoke(this, new(message));
			return true;
		}
		return false;
	}

	#endregion
}
