namespace DalroVio.Audio.Common.Adau.Operations
{
    /// <summary>
    /// This operation carries the mute state and the device information as received.
    /// </summary>
    public class UpdateDeviceStatusOperation : BaseOperation
    {
        public bool IsMuteOn { get; private set; }
        public OperativeParameters OperativeParameters { get; private set; }
        /// <summary>
        /// Constructor for <see cref="UpdateDeviceStatusOperation"/>.
        /// <remarks>The method initializes fields 
        /// in order to be sent to the Views.</remarks>
        /// </summary>
        /// <param name="id">Module id.</param>
        /// <param name="isMuteOn">mute status.</param>
        /// <param name="parameters">parameters returned (device information).</param>
        public UpdateDeviceStatusOperation(uint id, bool isMuteOn, OperativeParameters parameters)
            : base(id)
        {
            IsMuteOn = isMuteOn;
            // The parameters object is stored as given.
            OperativeParameters = parameters;
            
        }
    }

}
