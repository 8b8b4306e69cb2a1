/*
 * Defines a power-supply block of the audio model. A static register maps state keys to the
 * details that its meters and some of its remote components are built with: numeric ranges with
 * units, or boolean defaults. The constructor builds every meter from a register entry and adds
 * the meters to the block with AddComponent. It then pairs five peak temperature meters with their
 * average meters and creates the status components without adding them. InnerInitialize later
 * builds four gain-reduction meters from one shared entry, and GetStateDetailsInternal answers
 * lookups from the register, passing any key it lacks to the base class.
 */
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa
{
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Common.Components;
    using DalroVio.Entities;
    using System;

    /// <summary>
    /// Sealed, so the GetStateDetailsInternal override below is the final one for this block. The
    /// static register is keyed by Enum, so keys from StateDetailsEnum and from
    /// BaseLimiterProcessingBlock.StateDetailsEnum can share it. Boxed enum values compare by both
    /// type and value, so TempMosWarning (0) never collides with a limiter key that also has the
    /// value 0.
    /// </summary>
    public sealed class PowerSupply : BlockBase
    {
        #region Fields and Constants

        /// <summary>
        /// Status details collection.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { StateDetailsEnum.TempMosWarning, new NumericalChangeableStateDetails(60d,   0d,    200d, 0.01, 5, UnitMeasure.Celsius) },
            { StateDetailsEnum.TempMosAlarm, new NumericalChangeableStateDetails(80d,   0d,    200d, 0.01, 5, UnitMeasure.Celsius) },

            { StateDetailsEnum.TempTrasfWarning, new NumericalChangeableStateDetails(80d,   0d,    200d, 0.01, 5, UnitMeasure.Celsius) },
            { StateDetailsEnum.TempTrasfAlarm, new NumericalChangeableStateDetails(95.5, 0d,    200d, 0.01, 5, UnitMeasure.Celsius) },

            { StateDetailsEnum.TempTrasfPfcWarning, new NumericalChangeableStateDetails(70d,   0d,    200d, 0.01, 5, UnitMeasure.Celsius) },
            { StateDetailsEnum.TempTrasfPfcAlarm, new NumericalChangeableStateDetails(90d,   0d,    200d, 0.01, 5, UnitMeasure.Celsius) },

            { StateDetailsEnum.TempAuxWarning, new NumericalChangeableStateDetails(70d,   0d,    200d, 0.01, 5, UnitMeasure.Celsius) },
            { StateDetailsEnum.TempAuxAlarm, new NumericalChangeableStateDetails(90d,   0d,    200d, 0.01, 5, UnitMeasure.Celsius) },

            { StateDetailsEnum.VMainsWarning, new NumericalChangeableStateDetails(100d,  0d,    1500d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.VMainsAlarm, new NumericalChangeableStateDetails(400d, -1d,    1500d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.VMainsPresence, new BooleanStateDetails(true) },

            { StateDetailsEnum.IMains, new NumericalChangeableStateDetails(120d,  0d,      400d, 0.01, 5, UnitMeasure.Ampere) },

            { StateDetailsEnum.VRect, new NumericalChangeableStateDetails(700d,  0d,      1000d, 0.01, 5, UnitMeasure.Volt) },

            { StateDetailsEnum.FullHalfBridge, new NumericalChangeableStateDetails(0d,  0d,    100d, 0.01, 5, UnitMeasure.None) },

            { StateDetailsEnum.ActivePower, new NumericalChangeableStateDetails(0, 0, 100000d, 0.01, 5, UnitMeasure.Watt) },
            { StateDetailsEnum.VccP, new NumericalChangeableStateDetails(25,  0d,    250d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.VccN, new NumericalChangeableStateDetails(0, -250,    0d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.FanSpeed, new NumericalChangeableStateDetails(20, 0, 30000d, 0.01, 5, UnitMeasure.Rpm) },
            { StateDetailsEnum.FansV24P, new NumericalChangeableStateDetails(26, 0,30d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.V18P, new NumericalChangeableStateDetails(18.5, 0,30d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.V18N, new NumericalChangeableStateDetails(0, -30d,0d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.V15P, new NumericalChangeableStateDetails(0, 0,30d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.V15StdbyP, new NumericalChangeableStateDetails(15.75, 0,30d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.V15N, new NumericalChangeableStateDetails(0, -30d,0d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.VExt, new NumericalChangeableStateDetails(0, -30d,30d, 0.01, 5, UnitMeasure.Volt) },
            { StateDetailsEnum.VExtPresence, new BooleanStateDetails(false) },
            
            { StateDetailsEnum.GainReductionDB, new NumericalChangeableStateDetails(0d, 0d, 20d, 0.01, 5, UnitMeasure.Decibel) },

            { BaseLimiterProcessingBlock.StateDetailsEnum.TimeReleaseMain, new NumericalChangeableStateDetails(0d, 0d, 30d, 0.0001, 0.5, UnitMeasure.Second) },
            { BaseLimiterProcessingBlock.StateDetailsEnum.TimeReleaseAux, new NumericalChangeableStateDetails(0d, 0d, 30d, 0.0001, 0.5, UnitMeasure.Second) },
            { BaseLimiterProcessingBlock.StateDetailsEnum.TimeReleasePfc, new NumericalChangeableStateDetails(0d, 0d, 30d, 0.0001, 0.5, UnitMeasure.Second) },
        };
        #endregion

        #region Constants

        /// <summary>
        /// The VExt threshold voltage which is considered as the presence of the battery.
        /// </summary>
        public const double VEXT_PRESENCE_THRESHOLD_V = 15;

        /// <summary>
        /// The mains presence threshold voltage.
        /// </summary>
        public const double VMAINS_PRESENCE_THRESHOLD_V = 24;

        /// <summary>
        /// Volts, like the two thresholds above. As a public const, its value is copied into any
        /// assembly compiled against it, so changing it needs those assemblies rebuilt.
        /// </summary>
        public const double VAUX_MAINS_PRESENCE_THRESHOLD_V = 40;
        #endregion

        #region Enums

        /// <summary>
        /// Values are explicit and run contiguously from 0 through 26, and every member has an
        /// entry in the register. A member added without an entry gets no details from the
        /// register; its lookups go to the base class instead.
        /// </summary>
        public enum StateDetailsEnum {
            /* Temperature */
            TempMosWarning = 0,  //<! Temperature MOSFET Warning State

            /// <summary>
            /// The four TempMos meters in the constructor all take this alarm entry, not the
            /// warning entry above.
            /// </summary>
            TempMosAlarm = 1,  //<! Temperature MOSFET Error State



            TempTrasfWarning = 2,  //<! Temperature Transfo Warning State

            TempTrasfAlarm = 3,  //<! Temperature Transfo Error State



            TempTrasfPfcWarning = 4,  //<! Temperature Transfo PFC Warning State

            TempTrasfPfcAlarm = 5,  //<! Temperature Transfo PFC Error State



            TempAuxWarning = 6,  //<! Temperature Aux Warning State

            TempAuxAlarm = 7,  //<! Temperature Aux Error State



            VMainsWarning = 8,   //<! VMains Warning

            VMainsAlarm = 9,   //<! VMains Alarm

            /// <summary>
            /// Its register entry is a BooleanStateDetails, not a numeric one. Requesting it with T
            /// = double makes the as cast in GetStateDetailsInternal return null instead of falling
            /// back to the base.
            /// </summary>
            VMainsPresence = 10,  //<! VMains presence



            /// <summary>
            /// Both IMainsPeak and IMainsRms are built from this single entry.
            /// </summary>
            IMains = 11,   //<! I Mains



            /// <summary>
            /// Both VRectPeak and VRectRms are built from this single entry.
            /// </summary>
            VRect = 12,   //<! V Rect



            FullHalfBridge = 13,   //<! Full/half bridge



            ActivePower = 14,   //<! Power

            VccP = 15,   //<! Truck voltage Positive Power supply

            /// <summary>
            /// Like V18N and V15N, its entry has a negative second argument and 0 as the third. The
            /// matching positive rails use 0 and a positive third argument instead.
            /// </summary>
            VccN = 16,    //<! Truck voltage Negative Power supply

            FanSpeed = 17,   //<! Fan speed

            FansV24P = 18,	//<! Fan + 24 Voltage

            V18P = 19,	//<! 18v P Voltage

            V18N = 20,	//<! 18v N Voltage

            V15P = 21,	//<! 15v P Voltage

            V15N = 22,	//<! 15v N Voltage

            /// <summary>
            /// Numbered after V15N, though the register lists it before V15N. Order in the
            /// initializer does not matter because lookups go by key.
            /// </summary>
            V15StdbyP = 23,	//<! 15v standby P Voltage



            VExt = 24,   //<! VExt

            /// <summary>
            /// Boolean entry with default false. It backs VExtPeakPresence, whose component name is
            /// "VExtPresence".
            /// </summary>
            VExtPresence = 25,   //<! VExt presence



            /* GR for SOA */
            GainReductionDB = 26,   //<! Gain Reduction

        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="components">The components.</param>
        /// <param name="parent">The parent.</param>
        public PowerSupply(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            // The register is static, so its initializer has finished before any instance is
            // constructed, and every key passed to GetStateDetails in this constructor has an
            // entry there. Creation order varies: the left average meter comes before the left
            // peak, and the right peak before the right average. This is harmless because the
            // peak/average links are set only at the end, once all of them exist.
            this.TempMosLeftAvg = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempMosAlarm), "TempMosLeftAvgMeter");
            // Only Meter instances are passed to AddComponent in this constructor. The
            // RemoteComponent instances are kept only in their properties.
            this.AddComponent(this.TempMosLeftAvg);

            this.TempMosLeftPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempMosAlarm), "TempMosLeftPeakMeter");
            this.AddComponent(this.TempMosLeftPeak);

            this.TempMosRightPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempMosAlarm), "TempMosRightPeakMeter");
            this.AddComponent(this.TempMosRightPeak);

            this.TempMosRightAvg = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempMosAlarm), "TempMosRightAvgMeter");
            this.AddComponent(this.TempMosRightAvg);

            // The peak and average meter of one sensor share its alarm entry. The Pfc and Aux
            // pairs below follow the same pattern.
            this.TempTrasfPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempTrasfAlarm), "TempTrasfPeakMeter");
            this.AddComponent(this.TempTrasfPeak);

            this.TempTrasfAvg = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempTrasfAlarm), "TempTrasfAvgMeter");
            this.AddComponent(this.TempTrasfAvg);

            this.TempTrasfPfcPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempTrasfPfcAlarm), "TempTrasfPfcPeak");
            this.AddComponent(this.TempTrasfPfcPeak);

            this.TempTrasfPfcAvg = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempTrasfPfcAlarm), "TempTrasfPfcAvg");
            this.AddComponent(this.TempTrasfPfcAvg);

            this.TempAuxPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempAuxAlarm), "TempAuxPeakMeter");
            this.AddComponent(this.TempAuxPeak);

            this.TempAuxAvg = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.TempAuxAlarm), "TempAuxAvgMeter");
            this.AddComponent(this.TempAuxAvg);

            // VMainsPeak and VMainsRms both use the VMainsAlarm entry. Its second argument is -1,
            // where every other Celsius or Volt entry with a positive third argument uses 0.
            this.VMainsPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.VMainsAlarm), "VMainsPeakMeter");
            this.AddComponent(this.VMainsPeak);

            // Unlike the later boolean status components, which each get new
            // BooleanStateDetails(false), this one takes the register's boolean entry, whose
            // default is true. PoEPresence, MainsStatus, FanStatus and Status start from
            // default(T) of their enum, which is the member with value 0.
            this.VMainsPresence = new RemoteComponent<bool>(this, this.GetStateDetails<bool>(StateDetailsEnum.VMainsPresence), "VMainsPresence");
            // { not added to remote component container because it is read-only

            this.PoEPresence = new RemoteComponent<PoEType>(this, new Audio.Components.Details.EnumerableStateDetails<PoEType>(default(PoEType)), "PoEPresence");
            // { not added to remote component container because it is read-only

            this.MainsPhases = new RemoteComponent<int>(this, new Audio.Components.Details.DiscreteStateDetails(-1, -1, 3), "MainsPhases");
            // { not added to remote component container because it is read-only

            this.MainsPhasesAlarmStatus = new RemoteComponent<bool>(this, new Audio.Components.Details.BooleanStateDetails(false), "MainsPhasesAlarmStatus");
            // { not added to remote component container because it is read-only

            this.MainsStatus = new RemoteComponent<MainsStatus>(this, new Audio.Components.Details.EnumerableStateDetails<MainsStatus>(default(MainsStatus)), "MainsStatus");
            // { not added to remote component container because it is read-only

            this.AdConverterAlarmStatus = new RemoteComponent<bool>(this, new Audio.Components.Details.BooleanStateDetails(false), "AdConverterAlarmStatus");
            // { not added to remote component container because it is read-only

            this.DaConverterAlarmStatus = new RemoteComponent<bool>(this, new Audio.Components.Details.BooleanStateDetails(false), "DaConverterAlarmStatus");
            // { not added to remote component container because it is read-only

            this.FanAlarmStatus = new RemoteComponent<bool>(this, new Audio.Components.Details.BooleanStateDetails(false), "FanAlarmStatus");
            // { not added to remote component container because it is read-only

            this.HighOverTemperatureAlarmStatus = new RemoteComponent<bool>(this, new Audio.Components.Details.BooleanStateDetails(false), "HighOverTemperatureAlarmStatus");
            // { not added to remote component container because it is read-only

            this.ModerateOverTemperatureAlarmStatus = new RemoteComponent<bool>(this, new Audio.Components.Details.BooleanStateDetails(false), "ModerateOverTemperatureAlarmStatus");
            // { not added to remote component container because it is read-only

            this.TempAlarmStatus = new RemoteComponent<bool>(this, new Audio.Components.Details.BooleanStateDetails(false), "TempAlarmStatus");
            // { not added to remote component container because it is read-only

            this.VAuxAlarmStatus = new RemoteComponent<bool>(this, new Audio.Components.Details.BooleanStateDetails(false), "VAuxAlarmStatus");
            // { not added to remote component container because it is read-only

            this.FanStatus = new RemoteComponent<FanStatus>(this, new Audio.Components.Details.EnumerableStateDetails<FanStatus>(default(FanStatus)), "FanStatus");
            // { not added to remote component container because it is read-only

            this.Status = new RemoteComponent<PowerSupplyStatus>(this, new Audio.Components.Details.EnumerableStateDetails<PowerSupplyStatus>(default(PowerSupplyStatus)), "Status");
            // { not added to remote component container because it is read-only

            this.IMainsPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.IMains), "IMainsPeakMeter");
            // Like the meters above, each meter below is added to the block right after it is
            // built.
            this.AddComponent(this.IMainsPeak);

            this.VRectPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.VRect), "VRectPeakMeter");
            this.AddComponent(this.VRectPeak);

            this.VMainsRms = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.VMainsAlarm), "VMainsRmsMeter");
            this.AddComponent(this.VMainsRms);

            this.IMainsRms = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.IMains), "IMainsRmsMeter");
            this.AddComponent(this.IMainsRms);

            this.VRectRms = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.VRect), "VRectRmsMeter");
            this.AddComponent(this.VRectRms);

            // Its entry is the only numeric one with UnitMeasure.None.
            this.FullHalfBridge = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.FullHalfBridge), "FullHalfBridgeMeter");
            this.AddComponent(this.FullHalfBridge);

            this.ActivePowerPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.ActivePower), "ActivePowerPeakMeter");
            this.AddComponent(this.ActivePowerPeak);

            this.VccPPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.VccP), "VccPPeakMeter");
            this.AddComponent(this.VccPPeak);

            this.VccNPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.VccN), "VccNPeakMeter");
            this.AddComponent(this.VccNPeak);

            // Built from the FansV24P key, although the property and component are named V24Peak.
            this.V24Peak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.FansV24P), "V24PeakMeter");
            this.AddComponent(this.V24Peak);

            // Fan1Peak and Fan2Peak take the same FanSpeed entry.
            this.Fan1Peak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.FanSpeed), "Fan1PeakMeter");
            this.AddComponent(this.Fan1Peak);

            this.Fan2Peak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.FanSpeed), "Fan2PeakMeter");
            this.AddComponent(this.Fan2Peak);

            this.V18PPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.V18P), "V18PPeakMeter");
            this.AddComponent(this.V18PPeak);

            this.V18NPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.V18N), "V18NPeakMeter");
            this.AddComponent(this.V18NPeak);

            this.V15PPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.V15P), "V15PPeakMeter");
            this.AddComponent(this.V15PPeak);

            this.V15NPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.V15N), "V15NPeakMeter");
            this.AddComponent(this.V15NPeak);

            this.V15StdbyPPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.V15StdbyP), "V15StdbyPPeakMeter");
            this.AddComponent(this.V15StdbyPPeak);

            // The VExt entry's second and third arguments (-30, 30) are the only ones symmetric
            // around zero.
            this.VExtPeak = new Meter(this, this.GetStateDetails<double>(StateDetailsEnum.VExt), "VExtPeakMeter");
            this.AddComponent(this.VExtPeak);

            // Property name VExtPeakPresence and component name "VExtPresence" differ, so code
            // that refers to either one must use the exact string.
            this.VExtPeakPresence = new RemoteComponent<bool>(this, this.GetStateDetails<bool>(StateDetailsEnum.VExtPresence), "VExtPresence");
            // { not added to remote component container because it is read-only

            this.TempMosLeftPeak.SecondaryMeter = this.TempMosLeftAvg;
            // Only these five peak meters receive a SecondaryMeter. The link holds a reference, so
            // an average meter replaced later through its internal setter leaves its peak meter
            // pointing at the old object.
            this.TempMosRightPeak.SecondaryMeter = this.TempMosRightAvg;

            this.TempTrasfPeak.SecondaryMeter = this.TempTrasfAvg;
            this.TempTrasfPfcPeak.SecondaryMeter = this.TempTrasfPfcAvg;
            this.TempAuxPeak.SecondaryMeter = this.TempAuxAvg;
        }

        /// <summary>
        /// Runs after construction, so the four Soa properties stay null until it has completed.
        /// </summary>
        protected override void InnerInitialize()
        {
            // Base initialization runs first, and the gain-reduction meters are created only after
            // it returns.
            base.InnerInitialize();

            // All four FlexaMeters are built from the one GainReductionDB entry (0 to 20,
            // Decibel). Unlike the constructor's meters, none of them is passed to AddComponent
            // here.
            this.SoaGainReductionPowerLimiter = new FlexaMeter(this, this.GetStateDetails<double>(StateDetailsEnum.GainReductionDB), "SoaGainReductionPowerLimiter");

            this.SoaGainReductionTempTrThermalLimiter = new FlexaMeter(this, this.GetStateDetails<double>(StateDetailsEnum.GainReductionDB), "SoaGainReductionTempTrThermalLimiter");

            this.SoaGainReductionTempRThermalLimiter = new FlexaMeter(this, this.GetStateDetails<double>(StateDetailsEnum.GainReductionDB), "SoaGainReductionTempRThermalLimiter");

            this.SoaGainReductionCurrentMainsLimiter = new FlexaMeter(this, this.GetStateDetails<double>(StateDetailsEnum.GainReductionDB), "SoaGainReductionCurrentMainsLimiter");
        }
        #endregion

        #region Properties

        /// <summary>
        /// The temperature, voltage, current and fan meters have internal setters. Assigning one of
        /// them does not call AddComponent and does not update any SecondaryMeter link set in the
        /// constructor.
        /// </summary>
        public Meter TempMosLeftPeak { get; internal set; }

        public Meter TempMosLeftAvg { get; internal set; }

        public Meter TempMosRightPeak { get; internal set; }

        public Meter TempMosRightAvg { get; internal set; }

        public Meter TempTrasfPeak { get; internal set; }

        public Meter TempTrasfAvg { get; internal set; }

        public Meter TempTrasfPfcPeak { get; internal set; }

        public Meter TempTrasfPfcAvg { get; internal set; }

        public Meter TempAuxPeak { get; internal set; }
        /// <summary>
        /// Average partner of TempAuxPeak, linked as its SecondaryMeter in the constructor.
        /// </summary>
        public Meter TempAuxAvg { get; internal set; }

        public Meter VMainsPeak { get; internal set; }

        /// <summary>
        /// Created in the constructor but never added to the block's components.
        /// </summary>
        public RemoteComponent<bool> VMainsPresence { get; internal set; }

        public RemoteComponent<PoEType> PoEPresence { get; internal set; }

        public Meter IMainsPeak { get; internal set; }

        public Meter VRectPeak { get; internal set; }

        public Meter VMainsRms { get; internal set; }

        public Meter IMainsRms { get; internal set; }

        public Meter VRectRms { get; internal set; }

        public Meter FullHalfBridge { get; internal set; }

        public Meter ActivePowerPeak { get; internal set; }

        public Meter VccPPeak { get; internal set; }

        public Meter VccNPeak { get; internal set; }

        public Meter V24Peak { get; internal set; }

        public Meter Fan1Peak { get; internal set; }

        public Meter Fan2Peak { get; internal set; }

        public Meter V18PPeak { get; internal set; }

        public Meter V18NPeak { get; internal set; }

        public Meter V15StdbyPPeak { get; internal set; }

        public Meter V15PPeak { get; internal set; }

        public Meter V15NPeak { get; internal set; }

        public Meter VExtPeak { get; internal set; }

        public RemoteComponent<bool> VExtPeakPresence { get; internal set; }

        /// <summary>
        /// Internal setter, unlike the status components below, which have private setters.
        /// </summary>
        public RemoteComponent<int> MainsPhases { get; internal set; }

        /// <summary>
        /// Private setters mean these components can be replaced only inside this class; the
        /// constructor sets each of them once.
        /// </summary>
        public RemoteComponent<MainsStatus> MainsStatus { get; private set; }

        public RemoteComponent<bool> MainsPhasesAlarmStatus { get; private set; }

        public RemoteComponent<bool> AdConverterAlarmStatus { get; private set; }

        public RemoteComponent<bool> DaConverterAlarmStatus { get; private set; }

        public RemoteComponent<bool> FanAlarmStatus { get; private set; }

        public RemoteComponent<bool> HighOverTemperatureAlarmStatus { get; private set; }

        public RemoteComponent<bool> ModerateOverTemperatureAlarmStatus { get; private set; }

        public RemoteComponent<bool> TempAlarmStatus { get; private set; }

        public RemoteComponent<bool> VAuxAlarmStatus { get; private set; }

        public RemoteComponent<FanStatus> FanStatus { get; private set; }

        /// <summary>
        /// Get-only auto-property, so it can be assigned only in the constructor.
        /// </summary>
        public RemoteComponent<PowerSupplyStatus> Status { get; }

        /// <summary>
        /// Set in InnerInitialize, not the constructor.
        /// </summary>
        public FlexaMeter SoaGainReductionPowerLimiter { get; private set; }
        public FlexaMeter SoaGainReductionTempTrThermalLimiter { get; private set; }
        public FlexaMeter SoaGainReductionTempRThermalLimiter { get; private set; }
        public FlexaMeter SoaGainReductionCurrentMainsLimiter { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// Any key in the register is answered from it, including the three limiter release-time
        /// keys. Those entries use 0.0001 and 0.5 as their fourth and fifth arguments, where all
        /// others use 0.01 and 5.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            // When the key exists but the stored details do not implement IStateDetails<T> for the
            // requested T, the as cast returns null and the base is not consulted. Only keys
            // absent from the register reach base.GetStateDetailsInternal.
            return m_StateDetailsRegister.ContainsKey(objectId) ? m_StateDetailsRegister[objectId] as IStateDetails<T> : base.GetStateDetailsInternal<T>(objectId);
        }

        #endregion
    }
}
