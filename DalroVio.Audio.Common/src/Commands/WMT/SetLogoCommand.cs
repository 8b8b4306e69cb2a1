using DalroVio.Audio.Common.WMT;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.WMT
{
    /// <summary>
    /// Set the WMT device logo.
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command" />
    public class SetLogoCommand : Command
    {
        /// <summary>
        /// Gets or sets the logo.
        /// </summary>
        /// <value>
        /// The logo.
        /// </value>
        public WMTImage Logo { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetLogoCommand"/> class.
        /// </summary>
        public SetLogoCommand()
        {
        }
    }
}
