// ReSharper disable once CheckNamespace

using DalroVio.Audio.Common.Flexa.Commands.PbusFwUpdate;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Flexa.Mezzo.Models;

/// <summary>
/// Each override answers one request from the base handler by reading or building an
/// UpdateFirmwareCommand.
/// </summary>
internal sealed class MezzoFirmwareUpdateHandler : CommandFirmwareUpdateHandlerBase<UpdateFirmwareCommand>
{
    public MezzoFirmwareUpdateHandler(RemoteEntity entity)
        : base(entity)
    {
    }

    /// <summary>
    /// The firmware bytes and the IP are passed to the command unchanged.
    /// </summary>
    protected override UpdateFirmwareCommand BuildCommand(byte[] firmwareBytes, string ip) => new(firmwareBytes, ip);

    /// <summary>
    /// Progress is CurrentStep out of TotalSteps, both read straight from the command.
    /// </summary>
    protected override long GetCurrentStep(UpdateFirmwareCommand command) => command.CurrentStep;

    protected override string GetDestinationAddress(UpdateFirmwareCommand command) => command.DestinationIp;

    protected override long GetTotalSteps(UpdateFirmwareCommand command) => command.TotalSteps;

    /// <summary>
    /// Returns 5000 whatever the number of updating entities, so the argument has no effect.
    /// </summary>
    public override int GetStartCheckFwUpdateDelay(int numUpdatingEntities) => 5000;
}
