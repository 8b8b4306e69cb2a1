/*
 * Adds ISupportPresetManager to the custom-model family without declaring new members; the
 * constructor passes all four arguments unchanged to the base.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.CustomModels
{
    public class CustomModelPresetManageableDeviceFamily : CustomModelDeviceFamily, ISupportPresetManager
    {
        public CustomModelPresetManageableDeviceFamily(string guid, string description, DspType dspType, string manufId) :
            base(guid, description, dspType, manufId)
        {}
    }
}
