using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Simple command to blink the Device for identification purposes
    /// </summary>
    public class Blink : Command, IIdentificationCommand
    {
        /// <summary>
        /// Get or Set if it is an Off/On command
        /// </summary>
        public bool TurnOff { get; set; } = false;
    }
}
