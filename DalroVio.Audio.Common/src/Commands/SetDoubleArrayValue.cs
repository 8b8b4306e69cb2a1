using System.Collections.Generic;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set Double Array value command
    /// </summary>
    public class SetDoubleArrayValue : BaseSetCommand<IEnumerable<double>>
    {
        /// <summary>
        /// Constructor of SetDoubleArrayValue
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path"> Set Double Array Value path</param>
        public SetDoubleArrayValue(IEnumerable<double> value, string path, params object[] parameters) : base(value, path, parameters)
        {
            
        }
    }
}
