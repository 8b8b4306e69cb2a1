/*
 * Speaker model for the M-Drive DSP-L variant, declared as an active speaker model with portrait
 * orientation. Both constructors forward to BaseMDriveDspL, with or without default presets.
 */
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Graphics.Enums;

namespace DalroVio.Audio.Models.Adau.MDrive;

public class MDriveDspL : BaseMDriveDspL, IActiveSpeakerModel, IEntityModel, IProvideUniqueId
{
    public virtual Orientation Orientation
    {
        get
        {
            return Orientation.Portrait;
        }
    }

    public MDriveDspL()
    {
    }

    public MDriveDspL(params PresetEntry[] defaultPresets)
        : base(defaultPresets)
    {
    }
}
