using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Common.Adau.Commands
{
    /// <summary>
    /// This is an <see cref="AggregatedCommand"/> used
    /// to retrieve several information about current preset.
    /// </summary>
    public class GetCurrentPresetCommand : AggregatedCommand
    {
        /// <summary>
        /// Gets the Module Id.
        /// </summary>
        public uint ModuleId { get; private set; }
        /// <summary>
        /// Constructor for <see cref="GetCurrentPresetCommand"/>.
        /// </summary>
        /// <param name="moduleAddress">Current Module Address.</param>
        public GetCurrentPresetCommand(uint moduleAddress)
            : base(new GetCurrentPresetIdCommand(moduleAddress))
        {
            // Only the id command is queued at first. The others depend on its reply.
            m_SetBusyState = true;
            ModuleId = moduleAddress;
        }
        bool m_AreInnerCommandsAdded = false;
        /// <summary>
        /// Overridden by derived classes to be notified about successful operation processing by inner Commands.
        /// </summary>
        protected override void OnInnerCommandSucceeded(Command command, Operation operation)
        {
            // The flag makes the follow-up commands be added only once, even if another id reply
            // arrives.
            if (!m_AreInnerCommandsAdded && command is GetCurrentPresetIdCommand)
            {
                // The id reply is marked handled and successful here, so it is consumed inside
                // this aggregate.
                operation.Result.Handled = true;
                operation.Result.Result = true;
                m_AreInnerCommandsAdded = true;
                
                // The cast assumes an id command always yields an UpdateCurrentPresetIdOperation.
                byte presetNo = ((UpdateCurrentPresetIdOperation)operation).CurrentPreset;
                
                // Name, DT and preset data are all requested for the preset number that was
                // reported.
                Add(new GetCurrentPresetNameCommand(ModuleId, presetNo));
                Add(new GetCurrentPresetDTCommand(ModuleId, presetNo));
                Add(new ReadPresetFromDeviceCommand(ModuleId, presetNo));
            }
        }
    }
}
