/*
 * Extends the preset-manageable family with ISupportSpeakerPresetManagement and adds no members of
 * its own; its constructor forwards every argument unchanged to the base.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.CustomModels
{
    public class CustomModelSpeakerManageableDeviceFamily : CustomModelPresetManageableDeviceFamily, ISupportSpeakerPresetManagement
    {
        public CustomModelSpeakerManageableDeviceFamily(string guid, string description, DspType dspType, string manufId) :
            base(guid, description, dspType, manufId)
        {}
    }
}
