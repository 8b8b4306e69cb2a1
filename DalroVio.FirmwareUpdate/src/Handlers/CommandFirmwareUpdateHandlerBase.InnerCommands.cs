using DalroVio.Network.EventArguments;

namespace DalroVio.FirmwareUpdate.Handlers;

public abstract partial class CommandFirmwareUpdateHandlerBase<TCommand>
{
	/// <summary>
	/// One step of the upload is answered: the progress is the command's current step out of its
	/// total steps; the last step completes the upload.
	/// </summary>
	private void UpdateFw_InnerCommandSucceded(object? sender, InnerCommandSuccededEventArgs e)
	{
		if (sender is not TCommand command)
			return;

		long currentStep = GetCurrentStep(command);
		long totalSteps = GetTotalSteps(command);
		string address = GetDestinationAddress(command);

		if (currentStep >= totalSteps)
		{
			Completed?.Invoke(this, new FirmwareUpdateCompletedEventArgs(address));
			return;
		}

		Progress?.Invoke(this, new FirmwareUpdatingEventArgs(address, currentStep * 100.0 / totalSteps));
	}

	/// <summary>A step of the upload failed: the update fails.</summary>
	private void UpdateFw_InnerCommandFailed(object? sender, InnerCommandFailedEventArgs e)
	{
		if (sender is not TCommand command)
			return;

		Error?.Invoke(this, new FirmwareUpdatingErrorEventArgs(GetDestinationAddress(command),
			new Exception($"Firmware update command '{e.Command?.CommandId}' failed on {Entity}")));
	}
}
