namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Identify an object that in the Dsp contains an Id that identifies a specific rout/gageable object.
    /// </summary>
    public interface ISignalTermination
    {
        /// <summary>
        /// Attribute the id of the intance; used for memory where swap byte order is required ex: S8G1,D8
        /// </summary>
        int ID { get; set; }
    }
}
