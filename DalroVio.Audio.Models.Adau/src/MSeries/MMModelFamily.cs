/*
 * MM variant of the M-series family. It keeps MModelFamily's slots, folder and product family,
 * changes only the GUID and description, and adds preset manager support.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.MSeries
{
    public class MMModelFamily : MModelFamily, ISupportPresetManager
    {
        public MMModelFamily() : this("{DAB785F9-D943-495D-910F-50DB4AEF1D9E}")
        {
        }

        public MMModelFamily(string guid) : base(guid)
        {
            this.Description = "MM Series";
        }
    }
}
