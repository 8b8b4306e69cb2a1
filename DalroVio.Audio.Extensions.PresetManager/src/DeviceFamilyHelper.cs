using DalroVio.Audio.CustomModels;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.PresetManager
{
    /// <summary>
    /// Provides helper methods for device family.
    /// </summary>
    public static class DeviceFamilyHelper
    {
        #region Methods.Internal

        /// <summary>
        /// Determines if the specified family is a DSP4 based family; otherwise false.
        /// </summary>
        /// <param name="family">The family to examine.</param>
        /// <returns>true if the specified family is a DSP4 based family; otherwise false.</returns>
        public static bool IsDsp4BasedDeviceFamily(IDeviceFamily family)
        {
            // Matches either the built-in DSP4 family or a custom model family whose DSP type is
            // DSP4; any other family, including null, yields false.
            return family is DSP4ModelFamily
                || family is CustomModelDeviceFamily customModelDeviceFamily && customModelDeviceFamily.DspType == DspType.DSP4v2;
        }

        #endregion
    }
}
