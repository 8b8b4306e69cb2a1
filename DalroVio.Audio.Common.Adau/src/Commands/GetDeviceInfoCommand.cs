namespace DalroVio.Audio.Common.Adau.Commands
{
    /// <summary>
    /// Class <see cref="GetDeviceInfoCommand"/> for getting DeviceInfo
    /// </summary>
    public class GetDeviceInfoCommand : BaseCommand
    {
        /// <summary>
        /// Constructor for <see cref="GetDeviceInfoCommand"/>
        /// </summary>
        public GetDeviceInfoCommand()
            : base(0)
        {
        }
    }
}
