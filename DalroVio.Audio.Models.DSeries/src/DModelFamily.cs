using DalroVio.Entities;

namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// The D-Series device family
    /// </summary>
    public class DModelFamily : DeviceFamily
    {
        /// <inheritdoc/>
        public DModelFamily() : base("{78C81B0B-EA0D-409A-8A19-BE311DF21598}")
        {
            // The family identity comes from the fixed GUID passed to the base constructor; this
            // text is only the display name.
            Description = "D Series";
        }
    }
}
