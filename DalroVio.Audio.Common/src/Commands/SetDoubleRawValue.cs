using DalroVio.Audio.Common._Amplifier.Interfaces;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set a raw double value
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.SetDoubleValue" />
    /// <seealso cref="DalroVio.Audio.Common._Amplifier.Interfaces.IRawCommand" />
    public class SetDoubleRawValue : SetDoubleValue, IRawCommand
    {
        /// <summary>
        /// Constructor of SetDoubleRawValue
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path"> Set Double Raw Value path</param>
        public SetDoubleRawValue(double value, string path, params object[] parameters) : base(value, path, parameters)
        {
        }
    }
}
