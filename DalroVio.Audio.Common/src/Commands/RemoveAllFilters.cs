namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Remove all the filters
    /// </summary>
    public class RemoveAllFilters : BaseSetCommand<object>
    {
        /// <summary>
        /// Constructor of RemoveAllFilters
        /// </summary>
        /// <param name="o">out</param>
        /// <param name="parameters">list</param>
        /// <param name="path">Remove All Filters Path</param>
        public RemoveAllFilters(object o, string path, params object[] parameters) : base(o, path, parameters)
        {
        }
    }
}
