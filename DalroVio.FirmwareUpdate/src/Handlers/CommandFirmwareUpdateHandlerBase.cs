/*
 * Sends a firmware image to one remote entity as a single command. Start reads the firmware file,
 * has the subclass build the command for the entity's communication address, and subscribes to the
 * command's inner success and failure notifications. It then executes the command on the entity.
 * Subclasses also say how to read the current step, total steps and destination address from that
 * command. Disposal removes the subscriptions that Start made.
 */
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using DalroVio.Serialization;

namespace DalroVio.FirmwareUpdate.Handlers;

public abstract partial class CommandFirmwareUpdateHandlerBase<TCommand> : DisposableBase, IFirmwareUpdateHandler
	where TCommand : Command, INotifyInnerCommandResult
{
	protected RemoteEntity Entity { get; }

	protected CommandFirmwareUpdateHandlerBase(RemoteEntity entity)
	{
		Entity = entity;
	}

	public event EventHandler<FirmwareUpdateCompletedEventArgs>? Completed;

	public event EventHandler<FirmwareUpdatingErrorEventArgs>? Error;

	public event EventHandler<FirmwareUpdatingEventArgs>? Progress;

	private TCommand? m_command;

	protected override void DisposeManagedResources()
	{
		// If Dispose runs before Start, m_command is still null and there is nothing to
		// unsubscribe.
		if (m_command is not null)
		{
			m_command.InnerCommandSucceded -= UpdateFw_InnerCommandSucceded;
			m_command.InnerCommandFailed -= UpdateFw_InnerCommandFailed;
			m_command = null;
		}

		base.DisposeManagedResources();
	}

	public virtual bool Finalize(int numUpdatingEntities)
	{
		return true;
	}

	public virtual int GetStartCheckFwUpdateDelay(int numUpdatingEntities)
	{
		// Returns 10000 ms whatever the number of updating entities; overrides can scale it.
		return 10000;
	}

	public virtual void Start(string firmwarePath)
	{
		var firmwareBytes = SerializationHelper.ReadBytesFromFile(firmwarePath);
		// An address whose ToString yields null reaches BuildCommand as an empty string.
		string ip = Entity.CommunicationAddress.ToString() ?? string.Empty;
		m_command = BuildCommand(firmwareBytes, ip);
		// The handlers are attached before Execute, so even a notification raised at once by the
		// command is received.
		m_command.InnerCommandSucceded += UpdateFw_InnerCommandSucceded;
		m_command.InnerCommandFailed += UpdateFw_InnerCommandFailed;
		Entity.Execute(m_command);
	}

	protected abstract TCommand BuildCommand(byte[] firmwareBytes, string ip);

	protected abstract long GetCurrentStep(TCommand command);

	protected abstract string GetDestinationAddress(TCommand command);

	protected abstract long GetTotalSteps(TCommand command);
}
