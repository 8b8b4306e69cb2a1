namespace GarroTo.Communication.Interface
{
    public interface ICommand<T> : ICommand
    {
        /// <summary>
        /// Gets the parameter.
        /// </summary>
        /// <value>The parameter.</value>
        T Param { get; set; }

        /// <summary>
        /// Parse the array of byte and create an instance of the param
        /// </summary>
        /// <param name="data">The byte representing the param</param>
        /// <returns>The param instance</returns>
        T ParseParam(byte[] data);
    }
}
