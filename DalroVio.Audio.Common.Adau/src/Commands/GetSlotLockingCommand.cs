namespace DalroVio.Audio.Common.Adau.Commands
{
    /// <summary>
    /// Module 0 is used because slot locking is requested for the device.
    /// </summary>
    public class GetSlotLockingCommand : BaseCommand
    {
        /// <summary>
        /// Constructor for <see cref="GetSlotLockingCommand"/>
        /// </summary>
        public GetSlotLockingCommand()
            : base(0)
        {
        }
    }
}
