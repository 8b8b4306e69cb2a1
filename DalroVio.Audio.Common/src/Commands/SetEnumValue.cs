using System;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set an Enum property
    /// </summary>
    public class SetEnumValue : SetIntValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetEnumValue" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="path"> Set Enum Value path </param>
        /// <param name="parameters">list</param>
        public SetEnumValue(Enum value, string path, params object[] parameters) : base(Convert.ToInt32(value), path, parameters) { }
    }
}
