using DalroVio.Entities;
using DalroVio.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Audio.Entities.Presets;
using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Globalization;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Graphics.Enums;

namespace DalroVio.Audio.Models.Adau.DigiMod;

/// <summary>
/// Defines the common properties and contract for DigiMod Models
/// </summary>
public abstract class BaseDigiModModel : AdauBasedModel
#pragma warning disable CS0618 // Type or member is obsolete
    , IActiveSpeakerModel
#pragma warning restore CS0618 // Type or member is obsolete
{
    /// <summary>
    /// Register for generic details
    /// </summary>
    private readonly static Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

    /// <summary>
    /// This register holds only the RMS bridge range. Lookups it cannot answer fall through to
    /// AdauBasedModel.
    /// </summary>
    static BaseDigiModModel()
    {
        m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        // The RMS bridge threshold runs from 13 W to 3400 W, with a step of 1 and a default of 13.
        m_StateDetailsRegister.Add(RMSLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13.00, 13.0, 3400, 1, 20, UnitMeasure.Watt));
    }

    #region IEntityModel
    /// <summary>
    /// Returns the Device Family ID
    /// </summary>
    public override IDeviceFamily DeviceFamily { get { return new DigimodModelFamily(); } }

    /// <summary>
    /// Returns the compatibility identifier scoped to DigiMod devices
    /// </summary>
    public override string CompatibilityId { get { return base.CompatibilityId + "_DIGIMOD"; } }

    /// <summary>
    /// Scopes the manufacturer of the devices, defines wether a Garsalin Device or Not
    /// </summary>
    public override string Manufacturer { get { return "Garsalin"; } }

    /// <summary>
    /// Scopes the Category of the devices
    /// </summary>
    public override string Category { get { return "DigiMod Series"; } }

    /// <summary>
    /// Returns the name of this device
    /// </summary>
    public override string Name { get { return "DigiMod " + base.Name; } }

    /// <summary>
    /// Returns the unique identifier for this device
    /// </summary>
    public override string UniqueId { get { return "DigiMod " + base.UniqueId; } }

    /// <summary>
    /// Returns the device description
    /// </summary>
    public override string Description { get { return "The evolution of high end active loudspeakers"; } }

    /// <summary>
    /// Defines whether the entities are detailed
    /// </summary>
    public override bool AreEntitiesDetailed
    {
        // DigiMod entities are always reported as detailed.
        get { return true; }
    }

    /// <summary>
    /// Provides the Orientation
    /// </summary>
    public Orientation Orientation { get { return Orientation.Portrait; } }
    #endregion

    #region CTOR
    /// <summary>
    /// The version string given here is combined by the base with the "DigiMod " prefix that Name
    /// and UniqueId add.
    /// </summary>
    internal BaseDigiModModel(string version, params PresetEntry[] defaultPresets)
        : base(version, defaultPresets)
    {
    }

    /// <summary>
    /// Instantiates a DigiMod without default presets
    /// </summary>
    internal BaseDigiModModel(string version)
        : base(version, [])
    {
    }
    #endregion

    /// <summary>
    /// Creates an instance of <see cref="IActiveSpeaker"/> that is associated to this model.
    /// </summary>
    /// <param name="id">an optional id for the entity</param>
    /// <returns></returns>
    protected override IEntity InternalCreateEntity(Guid? id)
    {
        // Both DigiMod families create the same DigiMod entity type. Only the family and the
        // preset folder tell them apart.
        return new DigiMod(this, id);
    }

    /// <summary>
    /// Provides the type of the entity associated to this model
    /// </summary>
    /// <returns>the type of the entity associated to this model</returns>
    public override Type GetCreateEntityType()
    {
        // Must match the entity created in InternalCreateEntity.
        return typeof(DigiMod);
    }

    /// <summary>
    /// Provides the state details from the target descriptor
    /// </summary>
    /// <param name="descriptor">the Out state descriptor</param>
    /// <param name="details">the details associated to the target Out state descriptor</param>
    /// <returns><c>true</c> if the Out's detail exists otherwise <c>false</c></returns>
    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
    {
        // The local register is checked first, then the base. A descriptor found in neither
        // returns false.
        return m_StateDetailsRegister.TryGetValue(descriptor, out details)
            || base.TryExtractStateDetails(descriptor, out details);
    }
}
