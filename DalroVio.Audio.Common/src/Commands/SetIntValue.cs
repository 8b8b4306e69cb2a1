namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set an integer value
    /// </summary>
    public class SetIntValue : BaseSetCommand<int>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetIntValue" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="path"> Set int value path </param>
        /// <param name="parameters">list</param>
        public SetIntValue(int value, string path, params object[] parameters) : base(value, path, parameters) { }
    }
    
    /// <summary>
    /// Command to set an unsigned integer value
    /// </summary>
    public class SetUIntValue : BaseSetCommand<uint>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetUIntValue" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="path"> Set unsigned int value path </param>
        /// <param name="parameters">list</param>
        public SetUIntValue(uint value, string path, params object[] parameters) : base(value, path, parameters) { }
    }
}
