using DalroVio.Audio.Common._Amplifier.Interfaces;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to get a raw value from a device
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.GetValueCommand" />
    /// <seealso cref="DalroVio.Audio.Common._Amplifier.Interfaces.IRawCommand" />
    public class GetRawValueCommand : GetValueCommand, IRawCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetRawValueCommand" /> class.
        /// </summary>
        public GetRawValueCommand(string valueId) : base(valueId) { }
    }
}
