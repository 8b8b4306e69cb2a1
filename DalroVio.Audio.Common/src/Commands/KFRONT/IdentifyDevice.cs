using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to make the VFD display the device's name.
    /// </summary>
    public class IdentifyDevice : Command, IIdentificationCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether [turn off].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [turn off]; otherwise, <c>false</c>.
        /// </value>
        public bool TurnOff { get; set; }


        /// <inheritdoc />
        public IdentifyDevice() : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentifyDevice" /> class.
        /// </summary>
        /// <param name="stop">if set to <c>true</c> [stop].</param>
        public IdentifyDevice(bool stop)
        {
            // TurnOff is part of CommandId, so start and stop requests get different ids. The
            // setter is public, so the id can change after construction.
            TurnOff = stop;
        }

        /// <inheritdoc />
        public override string CommandId => base.CommandId + TurnOff;
    }
}
