using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Graphics.Enums;

namespace DalroVio.Audio.Models.Adau.Ipal;

/// <summary>
/// Defines the Ipal-DSP_L
/// </summary>
public class IpalDspL : BaseIpalDspL
#pragma warning disable CS0618 // Type or member is obsolete
    , IActiveSpeakerModel
#pragma warning restore CS0618 // Type or member is obsolete
{
    /// <summary>
    /// Defines the orientation of an Active Speaker
    /// </summary>
    public virtual Orientation Orientation { get { return Orientation.Portrait; } }
    #region CTOR
    /// <summary>
    /// Instantiates an Ipal Dsp L model
    /// </summary>
    public IpalDspL()
    {
    }

    /// <summary>
    /// Instantiates an Ipal Dsp L model with the supplied presets
    /// </summary>
    /// <param name="defaultPresets"></param>
    public IpalDspL(params PresetEntry[] defaultPresets)
        : base(defaultPresets)
    {
    }
    #endregion
}
