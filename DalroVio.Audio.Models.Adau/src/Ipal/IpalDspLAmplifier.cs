using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;
using System;

namespace DalroVio.Audio.Models.Adau.Ipal;

/// <summary>
/// Defines the IpalDspL for the Amplifier variant
/// </summary>
public class IpalDspLAmplifier : BaseIpalDspL
{
    /// <summary>
    /// Returns the unique identifier for the Amplifier variant
    /// </summary>
    public override string UniqueId { get { return base.UniqueId + "_AMPLIFIER"; } }

    #region CTOR
    /// <summary>
    /// Instantiates an Ipal Dsp L model for the Amplifier variant
    /// </summary>
    public IpalDspLAmplifier()
    {
    }

    /// <summary>
    /// Instantiates an Ipal Dsp L model for the Amplifier variant with the supplied presets
    /// </summary>
    /// <param name="defaultPresets"></param>
    public IpalDspLAmplifier(params PresetEntry[] defaultPresets)
        : base(defaultPresets)
    {
    }

    /// <summary>
    /// Implements the IEntityModel contract by providing a new instance of ther associated entity
    /// </summary>
    /// <param name="id">an optional id, will be otherwise generated</param>
    /// <returns>an instance of <see cref="IpalAmplifier"/> associated to this model</returns>
    protected override IEntity InternalCreateEntity(Guid? id)
    {
        // The amplifier variant creates an IpalAmplifier instead of the speaker entity, so it must
        // stay in step with GetCreateEntityType below.
        return new IpalAmplifier(this, id);
    }

    /// <summary>
    /// Returns the entity type associated to this model
    /// </summary>
    /// <returns>the type of the entity associated to this model</returns>
    public override Type GetCreateEntityType()
    {
        // Has to name the same type that InternalCreateEntity returns, since callers may use it to
        // tell which entity a model produces.
        return typeof(IpalAmplifier);
    }
    #endregion
}
