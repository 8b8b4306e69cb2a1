using DalroVio.Audio.Common._Amplifier.Interfaces;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set a raw string value
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.SetStringValue" />
    /// <seealso cref="DalroVio.Audio.Common._Amplifier.Interfaces.IRawCommand" />
    public class SetStringRawValue : SetStringValue, IRawCommand
    {
        /// <summary>
        /// Constructor of SetStringRawValue
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path"> Set String Raw Value path</param>
        public SetStringRawValue(string value, string path, params object[] parameters) : base(value, path, parameters)
        {
        }
    }
}
