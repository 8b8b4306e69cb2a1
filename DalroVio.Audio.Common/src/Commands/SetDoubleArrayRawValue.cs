using System.Collections.Generic;
using DalroVio.Audio.Common._Amplifier.Interfaces;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set a raw double array value
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.SetDoubleArrayValue" />
    /// <seealso cref="DalroVio.Audio.Common._Amplifier.Interfaces.IRawCommand" />
    public class SetDoubleArrayRawValue : SetDoubleArrayValue, IRawCommand
    {
        /// <summary>
        /// Constructor of SetDoubleArrayRawValue
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path"> Set Double Array Value path</param>
        public SetDoubleArrayRawValue(IEnumerable<double> value, string path, params object[] parameters) : base(value, path, parameters)
        {
            
        }
    }
}
