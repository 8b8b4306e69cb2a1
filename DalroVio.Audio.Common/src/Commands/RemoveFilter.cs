namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Remove a filter
    /// </summary>
    public class RemoveFilter : BaseSetCommand<object>
    {
        /// <summary>
        /// Constructor of RemoveFilter
        /// </summary>
        /// <param name="o">out</param>
        /// <param name="parameters">list</param>
        /// <param name="path">Remove Filter Path</param>
        public RemoveFilter(object o, string path, params object[] parameters) : base(o, path, parameters)
        {
        }
    }
}
