/*
 * MiniMod 4 DSP-L speaker model, reported in portrait orientation. new MiniMod4DspL() binds to the
 * parameterless constructor and so loads the default presets; the params constructor takes presets
 * supplied by the caller.
 */
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Graphics.Enums;

namespace DalroVio.Audio.Models.Adau.MiniMod;

public class MiniMod4DspL : BaseMiniMod4DspL, IActiveSpeakerModel, IEntityModel, IProvideUniqueId
{
    public virtual Orientation Orientation
    {
        get
        {
            return Orientation.Portrait;
        }
    }

    public MiniMod4DspL()
    {
    }

    public MiniMod4DspL(params PresetEntry[] defaultPresets)
        : base(defaultPresets)
    {
    }
}
