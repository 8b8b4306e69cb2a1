namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set a string property
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.BaseSetCommand{System.String}" />
    public class SetStringValue : BaseSetCommand<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetStringValue" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="path"> Set String value path</param>
        /// <param name="parameters">list</param>
        public SetStringValue(string value, string path, params object[] parameters) : base(value, path, parameters)
        {
        }
    }
}
