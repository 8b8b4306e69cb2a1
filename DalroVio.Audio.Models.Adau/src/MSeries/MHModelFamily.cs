/*
 * High-DSP variant of the M-series family. It keeps MModelFamily's memory slots and preset
 * locking, but reports its own product family and preset folder, sets HasHighDsp, and opts into
 * preset management.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.MSeries
{
    public class MHModelFamily : MModelFamily, ISupportPresetManager
    {
        /// <summary>
        /// Parameterless use gets this family's GUID; subclasses such as MDModelFamily pass theirs
        /// to the string overload.
        /// </summary>
        public MHModelFamily() : this("{244DEAF5-2C11-4B0F-B258-6FFE4ACBE4F2}")
        {
        }

        public MHModelFamily(string guid) : base(guid)
        {
            this.Description = "MH Series";
        }

        public override string OfficialProductFamily
        {
            get { return "M-SERIES-H"; }
        }

        public override string PresetFolder
        {
            get { return "M-Series-H"; }
        }

        public override bool HasHighDsp
        {
            get { return true; }
        }
    }
}
