/*
 * Models a speaker block that exposes thirteen numeric parameters as DoubleComponents, with each
 * parameter's numeric settings and unit held in one static register shared by all instances.
 * InnerInitialize runs the base initialization and then InitializeComponents, which builds each
 * component from its register entry and hands it the matching abstract command that a subclass
 * implements. Components exist only after that step, so HandleUpdateOperation, which copies a
 * received BaseSpeakerParams into every component's remote state, must be called after
 * initialization. GetStateDetailsInternal is the lookup hook through which components obtain their
 * register entries, falling back to BlockBase for any other key.
 */
using System;
using System.Collections.Generic;
using IPALCommon;
using IPALCommon.ProtocolData;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events;
using DalroVio.Events.Enums;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Ipal.IPAL.Speaker;

public abstract class BaseSpeaker : BlockBase, IHandleUpdateOperation<BaseSpeakerParams>
{
    /// <summary>
    /// Keys for the state-details register; each of the thirteen members has exactly one register
    /// entry and one same-named component property, so adding a parameter means touching all three
    /// places plus the update mapping.
    /// </summary>
    public enum StateDetailsEnum
    {
        ElectricalCMES,
        ElectricalLCES,
        ElectricalRe,
        ElectroMechanicalBL,
        ElectroMechanicalCMS,
        ElectroMechanicalMMS,
        ElectroMechanicalRMS,
        Re,
        RefEff,
        RoMedium,
        Sd,
        SoundSpeed,
        SPL,
    }

    /// <summary>
    /// These properties are assigned only in InitializeComponents and stay null until
    /// InnerInitialize has run.
    /// </summary>
    public DoubleComponent ElectricalCMES { get; private set; }
    public DoubleComponent ElectricalLCES { get; private set; }
    public DoubleComponent ElectricalRe { get; private set; }
    public DoubleComponent ElectroMechanicalBL { get; private set; }
    public DoubleComponent ElectroMechanicalCMS { get; private set; }
    public DoubleComponent ElectroMechanicalMMS { get; private set; }
    public DoubleComponent ElectroMechanicalRMS { get; private set; }
    public DoubleComponent Re { get; private set; }
    public DoubleComponent RefEff { get; private set; }
    public DoubleComponent RoMedium { get; private set; }
    public DoubleComponent Sd { get; private set; }
    public DoubleComponent SoundSpeed { get; private set; }
    public DoubleComponent SPL { get; private set; }
    /// <summary>
    /// Each abstract command is passed to its component as the callback argument, so a subclass
    /// decides what happens with a new value for that parameter.
    /// </summary>
    public abstract void ElectricalCMESInvokeCommand(double value);

    public abstract void ElectricalLCESInvokeCommand(double value);

    public abstract void ElectricalReInvokeCommand(double value);

    public abstract void ElectroMechanicalBLInvokeCommand(double value);

    public abstract void ElectroMechanicalCMSInvokeCommand(double value);

    public abstract void ElectroMechanicalMMSInvokeCommand(double value);

    public abstract void ElectroMechanicalRMSInvokeCommand(double value);

    public abstract void ReInvokeCommand(double value);

    public abstract void RefEffInvokeCommand(double value);

    public abstract void RoMediumInvokeCommand(double value);

    public abstract void SdInvokeCommand(double value);

    public abstract void SoundSpeedInvokeCommand(double value);

    public abstract void SPLInvokeCommand(double value);

    /// <summary>
    /// Static, so every speaker instance shares the same entries; the collection initializer calls
    /// Add, so a duplicate key would throw when the type is first initialized. Entry order is
    /// irrelevant (SPL sits before Sd), and ElectricalRe and Re are distinct keys even though both
    /// start with 0.74, since their other arguments differ.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new()
    {
        {
            StateDetailsEnum.ElectricalCMES,
            new NumericalChangeableStateDetails(
                0.001437390,
                -2.000000e+6,
                2.000000e+7,
                1.0e-8,
                1,
                UnitMeasure.Farad
            )
        },
        {
            StateDetailsEnum.ElectricalLCES,
            new NumericalChangeableStateDetails(
                0.022223690,
                -2.000000e+6,
                2.000000e+7,
                1.0e-8,
                1,
                UnitMeasure.Henry
            )
        },
        {
            StateDetailsEnum.ElectricalRe,
            new NumericalChangeableStateDetails(
                0.740000000,
                -2.000000e+6,
                2.000000e+7,
                1.0e-4,
                1,
                UnitMeasure.Ohm
            )
        },
        {
            StateDetailsEnum.ElectroMechanicalBL,
            new NumericalChangeableStateDetails(
                18.350000000,
                1.000000e+0,
                1.000000e+2,
                1.0e-4,
                1,
                UnitMeasure.None
            )
        },
        {
            StateDetailsEnum.ElectroMechanicalCMS,
            new NumericalChangeableStateDetails(
                0.000066000,
                0.000001,
                0.001000000,
                1.0e-8,
                1,
                UnitMeasure.None
            )
        },
        {
            StateDetailsEnum.ElectroMechanicalMMS,
            new NumericalChangeableStateDetails(
                0.484000000,
                0.010000000,
                50,
                1.0e-4,
                1,
                UnitMeasure.None
            )
        },
        {
            StateDetailsEnum.ElectroMechanicalRMS,
            new NumericalChangeableStateDetails(
                13.000000000,
                1.000000e+0,
                1.000000e+3,
                1.0e-4,
                1,
                UnitMeasure.None
            )
        },
        {
            StateDetailsEnum.Re,
            new NumericalChangeableStateDetails(
                0.740000000,
                0.200000000,
                50,
                1.0e-4,
                1,
                UnitMeasure.Ohm
            )
        },
        {
            StateDetailsEnum.RefEff,
            new NumericalChangeableStateDetails(
                2.980000000,
                -4.65245506207883e+16,
                4.65245506207883e+16,
                1.0e-2,
                1,
                UnitMeasure.None
            )
        },
        {
            StateDetailsEnum.RoMedium,
            new NumericalChangeableStateDetails(
                1.180000000,
                0.500000000,
                2.00000000,
                1.0e-2,
                1,
                UnitMeasure.None
            )
        },
        {
            StateDetailsEnum.SPL,
            new NumericalChangeableStateDetails(
                96.850000000,
                -1.0e+7,
                1.0e+7,
                1.0e-2,
                1,
                UnitMeasure.Decibel
            )
        },
        {
            StateDetailsEnum.Sd,
            new NumericalChangeableStateDetails(
                0.168000000,
                0.010000000,
                10,
                1.0e-4,
                1,
                UnitMeasure.Meter
            )
        },
        {
            StateDetailsEnum.SoundSpeed,
            new NumericalChangeableStateDetails(
                345.00000000,
                250.000000000,
                500.00000000,
                1.0e+0,
                2,
                UnitMeasure.MetersPerSecond
            )
        },
    };

    /// <summary>
    /// Only forwards to BlockBase; no components are created here, they appear once InnerInitialize
    /// runs.
    /// </summary>
    protected BaseSpeaker(string blockId, IComponentContainer parent) : base(blockId, parent) 
    {
    }

    /// <summary>
    /// Forwards the supplied components and optional metadata to BlockBase; the thirteen speaker
    /// components are still added later by InitializeComponents, not taken from this list.
    /// </summary>
    protected BaseSpeaker(
        string blockId, 
        IEnumerable<IComponent> components,
        IComponentContainer parent, 
        string name = null, 
        string description = null,
        int globalIndex = 0) : base(blockId, components, parent, name, description, globalIndex) 
    {
    }

    protected override void InnerInitialize()
    {
        // Base initialization runs first, so BlockBase has finished its own setup before this
        // class adds its components.
        base.InnerInitialize();
        InitializeComponents();
    }

    /// <summary>
    /// Virtual so a subclass can add more components; an override that skips the base call leaves
    /// all thirteen properties null, and HandleUpdateOperation would then fail.
    /// </summary>
    protected virtual void InitializeComponents()
    {
        // GetStateDetails resolves through the GetStateDetailsInternal override below, so this
        // receives the register entry for ElectricalCMES; the name string matches the enum member
        // and property name.
        ElectricalCMES = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ElectricalCMES), ElectricalCMESInvokeCommand, IsNotInitializing, "ElectricalCMES");

        AddComponent(ElectricalCMES);


        // Same pattern as above: register entry, abstract command, IsNotInitializing and a name
        // equal to the property name.
        ElectricalLCES = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ElectricalLCES), ElectricalLCESInvokeCommand, IsNotInitializing, "ElectricalLCES");

        AddComponent(ElectricalLCES);


        ElectricalRe = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ElectricalRe), ElectricalReInvokeCommand, IsNotInitializing, "ElectricalRe");

        AddComponent(ElectricalRe);


        ElectroMechanicalBL = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ElectroMechanicalBL), ElectroMechanicalBLInvokeCommand, IsNotInitializing, "ElectroMechanicalBL");

        AddComponent(ElectroMechanicalBL);


        ElectroMechanicalCMS = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ElectroMechanicalCMS), ElectroMechanicalCMSInvokeCommand, IsNotInitializing, "ElectroMechanicalCMS");

        AddComponent(ElectroMechanicalCMS);


        ElectroMechanicalMMS = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ElectroMechanicalMMS), ElectroMechanicalMMSInvokeCommand, IsNotInitializing, "ElectroMechanicalMMS");

        AddComponent(ElectroMechanicalMMS);


        ElectroMechanicalRMS = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ElectroMechanicalRMS), ElectroMechanicalRMSInvokeCommand, IsNotInitializing, "ElectroMechanicalRMS");

        AddComponent(ElectroMechanicalRMS);


        // Re uses its own register entry, with a different second and third argument from
        // ElectricalRe, even though both begin at 0.74.
        Re = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.Re), ReInvokeCommand, IsNotInitializing, "Re");

        AddComponent(Re);


        RefEff = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.RefEff), RefEffInvokeCommand, IsNotInitializing, "RefEff");

        AddComponent(RefEff);


        RoMedium = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.RoMedium), RoMediumInvokeCommand, IsNotInitializing, "RoMedium");

        AddComponent(RoMedium);


        Sd = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.Sd), SdInvokeCommand, IsNotInitializing, "Sd");

        AddComponent(Sd);


        // SoundSpeed is the only entry whose fifth constructor argument is 2 rather than 1.
        SoundSpeed = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.SoundSpeed), SoundSpeedInvokeCommand, IsNotInitializing, "SoundSpeed");

        AddComponent(SoundSpeed);


        SPL = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.SPL), SPLInvokeCommand, IsNotInitializing, "SPL");

        AddComponent(SPL);

    }

    /// <summary>
    /// Copies each field of the received parameters into the matching component, where the El and
    /// Em prefixes on the data fields correspond to Electrical and ElectroMechanical on the
    /// properties. Always returns true, and it does no range check of its own before passing values
    /// on.
    /// </summary>
    public bool HandleUpdateOperation(BaseSpeakerParams data)
    {
        // The order of these thirteen calls is fixed, and each call targets a different component,
        // so one update never overwrites another within the same data set.
        ElectricalCMES.UpdateRemoteState(data.ElCMES);
        ElectricalLCES.UpdateRemoteState(data.ElLCES);
        ElectricalRe.UpdateRemoteState(data.ElRe);
        ElectroMechanicalBL.UpdateRemoteState(data.EmBL);
        ElectroMechanicalCMS.UpdateRemoteState(data.EmCMS);
        ElectroMechanicalMMS.UpdateRemoteState(data.EmMMS);
        ElectroMechanicalRMS.UpdateRemoteState(data.EmRMS);
        Re.UpdateRemoteState(data.Re);
        RefEff.UpdateRemoteState(data.RefEff);
        RoMedium.UpdateRemoteState(data.RoMedium);
        Sd.UpdateRemoteState(data.Sd);
        SoundSpeed.UpdateRemoteState(data.SoundSpeed);
        SPL.UpdateRemoteState(data.SPL);

        return true;
    }

    /// <summary>
    /// Keys found in the register are served from it and all other keys go to BlockBase. If a key
    /// exists but its entry is not an IStateDetails&lt;T&gt; for the requested T, the as cast
    /// returns null instead of falling back to the base lookup.
    /// </summary>
    protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
    {
        // Lookup is by Enum equality, so only StateDetailsEnum values match here; a value from
        // another enum with the same numeric value is a different key and passes to the base.
        return m_stateDetailsRegister.ContainsKey(objectId) 
            ? m_stateDetailsRegister[objectId] as IStateDetails<T>
            : base.GetStateDetailsInternal<T>(objectId);
    }
}
