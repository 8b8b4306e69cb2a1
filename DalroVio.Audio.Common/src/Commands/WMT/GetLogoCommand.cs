using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.WMT
{
    /// <summary>
    /// Get the WMT device logo.
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command" />
    public class GetLogoCommand : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetLogoCommand"/> class.
        /// </summary>
        public GetLogoCommand()
        {
        }
    }
}
