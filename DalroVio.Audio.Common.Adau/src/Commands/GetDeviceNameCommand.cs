/*
 * Requests the device name. It always addresses module 0, so it takes no argument.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetDeviceNameCommand : BaseCommand
    {
        public GetDeviceNameCommand()
            : base(0)
        {
        }
    }
}
