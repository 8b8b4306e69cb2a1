using System.Linq;
using DalroVio.Network;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Adau.Commands
{
    /// <summary>
    /// Class ReadPresetFromDeviceCommand reads preset from device.
    /// </summary>
    public class ReadPresetFromDeviceCommand : AggregatedCommand
    {
        /// <summary>
        /// A preset is read in 8 chunks of 1484 bytes, 11872 bytes in all.
        /// </summary>
        private const int DspModuleMemorySize = 1484;
        private const int NumberOfDspModules = 8;

        /// <summary>
        /// Gets the Byteleft for reading.
        /// </summary>
        public int BytesLeft { get; private set; }
        /// <summary>
        /// Constructor for <see cref="ReadPresetFromDeviceCommand"/>.
        /// </summary>
        /// <param name="moduleAddress">Address of device.</param>
        /// <param name="presetNum">Preset to read.</param>
        public ReadPresetFromDeviceCommand(uint moduleAddress, byte presetNum)
            : base(new GetPresetDataCommand(moduleAddress, presetNum, 0, DspModuleMemorySize))
        {
            m_SetBusyState = true;
            // The link is paused while the multi-chunk read runs.
            m_NeedsCommunicationLinkPaused = true;
            BytesLeft = DspModuleMemorySize * NumberOfDspModules;
        }
        /// <summary>
        /// Overridden by derived classes to be notified about successful operation processing by inner Commands.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="operation"></param>
        protected override void OnInnerCommandSucceeded(Command command, Operation operation)
        {
            base.OnInnerCommandSucceeded(command, operation);

            GetPresetDataCommand getPresetData = command as GetPresetDataCommand;

            if (getPresetData != null)
            {
                // Each chunk that succeeds is counted as a full 1484 bytes.
                BytesLeft -= DspModuleMemorySize;

                if (BytesLeft > 0)
                {
                    // The next offset is the number of bytes read so far. For example, after one
                    // chunk it is 1484, and after seven it is 10388.
                    int presetCounter = DspModuleMemorySize * NumberOfDspModules - BytesLeft;
                    // The last chunk is capped at the bytes that remain. Because the total is an
                    // exact multiple, every chunk is 1484.
                    int bytesToReadOnDsp = BytesLeft > DspModuleMemorySize ? DspModuleMemorySize : BytesLeft;

                    // The next chunk is queued only after the previous one succeeds, so the reads
                    // stay sequential.
                    Add(new GetPresetDataCommand(getPresetData.ModuleId, getPresetData.PresetNum, presetCounter, bytesToReadOnDsp));
                }
            }
        }
    }
}
