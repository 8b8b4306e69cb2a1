using DalroVio.Audio.Common._Amplifier.Interfaces;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set a raw boolean value
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.SetEnable" />
    /// <seealso cref="DalroVio.Audio.Common._Amplifier.Interfaces.IRawCommand" />
    public class SetRawEnable : SetEnable, IRawCommand
    {
        /// <summary>
        /// Constructor of SetRawEnable
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path"> Set Raw Enable to path</param>
        public SetRawEnable(bool value, string path, params object[] parameters) : base(value, path, parameters)
        {
        }
    }
}
