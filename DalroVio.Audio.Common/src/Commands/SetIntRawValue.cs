using DalroVio.Audio.Common._Amplifier.Interfaces;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set a raw integer value
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.SetIntValue" />
    /// <seealso cref="DalroVio.Audio.Common._Amplifier.Interfaces.IRawCommand" />		
    public class SetIntRawValue : SetIntValue, IRawCommand
    {
        /// <summary>
        /// Constructor of SetIntRawValue
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path"> Set int Raw Value path</param>
        public SetIntRawValue(int value, string path, params object[] parameters) : base(value, path, parameters)
        {
        }
    }
}
