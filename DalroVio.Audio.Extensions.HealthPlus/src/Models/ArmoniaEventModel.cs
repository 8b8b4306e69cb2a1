namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// Pairs an event name with the name of the device it concerns.
    /// </summary>
    public class ArmoniaEventModel
    {
        /// <summary>
        /// Event name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Device name
        /// </summary>
        public string Device { get; set; }
    }
}
