/*
 * Builds the model description shared by every eight-channel amplifier model derived from
 * AdauBasedModel: a static table of state details, identity strings, command gating and a periodic
 * polling schedule. The type initializer fills m_StateDetailsRegister once, and
 * TryExtractStateDetails checks that table before it asks the base model. The constructor attaches
 * a GPIO predicate to seven alarm and measurement command types. InitializePeriodicInvokes later
 * queues those same types for each block and side at the interval held in m_MinGetGpioStatusDelay.
 * The layout of four blocks with two sides each shows up in the polling loop, in the event
 * definitions and in NumberOfOutputChannels, so those three must change together.
 */
using DalroVio.PrivateSecurity;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Adau.OttoCanali
{
    using Audio.Common.Adau.Commands.DSP;
    using Audio.Entities.Presets;
    using Audio.Models.Adau.Base;
    using Audio.Models.Components.Details;
    using Components;
    using Components.Details;
    using Network;
    using Entities;
    using Entities.Interfaces;
    
    using Events;
    using Globalization;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using Audio.Common.Adau.Commands;
    using Audio.Components.Details;

    /// <summary>
    /// The class is abstract and its constructor is internal, so only subclasses in the same
    /// assembly can be created. To AdauBasedModel it adds fixed identity strings, a device family,
    /// event definitions, its own state-details lookup and a constant output-channel count for
    /// IProvideNumberOfOutputChannels.
    /// </summary>
    public abstract class BaseOttoCanaliModel : AdauBasedModel, IProvideNumberOfOutputChannels
    {
        #region statics
        /// <summary>
        /// This field is static readonly and is set only in the type initializer. Every instance of
        /// every subclass therefore polls at the same interval, and the interval cannot be changed
        /// per device at run time.
        /// </summary>
        private static readonly TimeSpan m_MinGetGpioStatusDelay;
        /// <summary>
        /// This register maps each descriptor to the details object this model supplies for it, and
        /// it is read only through TryExtractStateDetails. It is written only inside the type
        /// initializer. Later lookups are reads, which Dictionary supports from several threads at
        /// once as long as nothing writes to it.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        /// <summary>
        /// The register ends up with 34 entries. The order of the Add calls does not affect
        /// lookups, because the dictionary is keyed by descriptor. The order only decides which Add
        /// throws first if a duplicate key is ever introduced.
        /// </summary>
        static BaseOttoCanaliModel()
        {
            // This is the minimum interval for every alarm and measurement poll in
            // InitializePeriodicInvokes. With 56 such polls, lowering it raises the command rate
            // across all of them at once.
            m_MinGetGpioStatusDelay = TimeSpan.FromSeconds(15.0);

            // The register is built once per AppDomain in the type initializer and shared by every
            // instance. Dictionary.Add throws on a duplicate descriptor, which would make the type
            // initializer fail and leave this class unusable. Each descriptor must therefore
            // appear only once below.
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            // The output current and output voltage entries use
            // NumericalStateDetailsWithConversionFactor, which takes four numbers before the unit.
            // The settable entries below use NumericalChangeableStateDetails, which takes five
            // numbers. The arguments are positional, so an edit must keep each number in its slot.
            m_StateDetailsRegister
                .Add(Audio.Models.Components.Descriptors.OutputCurrentStateDescriptor.Instance,
                     new NumericalStateDetailsWithConversionFactor(Audio.Models.Components.Descriptors.OutputCurrentStateDescriptor.Instance,
                                                                   1.0,
                                                                   1.0,
                                                                   15.0,
                                                                   0.85,
                                                                   UnitMeasure.Ampere));

            // This entry has the same shape as the current entry above: the same details class,
            // four positional numbers and then the unit, which here is Volt instead of Ampere.
            m_StateDetailsRegister
                .Add(Audio.Models.Components.Descriptors.OutputVoltageStateDescriptor.Instance,
                     new NumericalStateDetailsWithConversionFactor(Audio.Models.Components.Descriptors.OutputVoltageStateDescriptor.Instance,
                                                                   3.0,
                                                                   3.0,
                                                                   38.0,
                                                                   1.238,
                                                                   UnitMeasure.Volt));

            // The sixth argument is the constant expression (45.0 - 10.0) / 14.0, which the
            // compiler folds to 35.0 / 14.0 = 2.5. The 10.0 and 45.0 inside it match the third and
            // fourth arguments but are separate literals. Editing either of those arguments leaves
            // 2.5 unchanged unless the expression is edited too.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.PeakLimiterThresholdStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.PeakLimiterThresholdStateDescriptor.Instance,
                                                                           15.0,
                                                                           10.0,
                                                                           45.0,
                                                                           0.5,
                                                                           (45.0 - 10.0) / 14.0,
                                                                           UnitMeasure.Volt));

            // Every BooleanStateDetails in this register, alarm enables and alarm states alike, is
            // created with false. Only the descriptor tells one flag from another.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneInputAlarmEnableStateDescriptor.Instance,
                                       new BooleanStateDetails(Audio.Models.Components.Descriptors.ToneInputAlarmEnableStateDescriptor.Instance,
                                                               false));

            // The fourth argument is the int literal 22000. It converts implicitly to double, so
            // it acts exactly like 22000.0 here.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneInputFrequencyStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.ToneInputFrequencyStateDescriptor.Instance,
                                                                           20000.0,
                                                                           20.0,
                                                                           22000,
                                                                           10.0,
                                                                           100.0,
                                                                           UnitMeasure.Hertz));

            // The input amplitude minimum and maximum entries differ only in their first argument,
            // 0.2 here and 0.8 below. The other four numbers and the unit are identical, so both
            // values sit in the same bounds and steps.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneInputAmplitudeMinimumStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.ToneInputAmplitudeMinimumStateDescriptor.Instance,
                                                                           0.2,
                                                                           0.0,
                                                                           1.0,
                                                                           0.01,
                                                                           0.1,
                                                                           UnitMeasure.Volt));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneInputAmplitudeMaximumStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.ToneInputAmplitudeMaximumStateDescriptor.Instance,
                                                                           0.8,
                                                                           0.0,
                                                                           1.0,
                                                                           0.01,
                                                                           0.1,
                                                                           UnitMeasure.Volt));

            // ToneOutputEnable is a descriptor separate from ToneOutputAlarmEnable further down.
            // Each one is its own key with its own details object.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputEnableStateDescriptor.Instance,
                                       new BooleanStateDetails(Audio.Models.Components.Descriptors.ToneOutputEnableStateDescriptor.Instance,
                                                               false));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputAmplitudeStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.ToneOutputAmplitudeStateDescriptor.Instance,
                                                                           2.0,
                                                                           1.0,
                                                                           10.0,
                                                                           1.0,
                                                                           10.0,
                                                                           UnitMeasure.Volt));

            // This entry repeats the input frequency arguments exactly, including the int literal
            // 22000, so the input and output tone frequencies are described the same way.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputFrequencyStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.ToneOutputFrequencyStateDescriptor.Instance,
                                                                           20000.0,
                                                                           20.0,
                                                                           22000,
                                                                           10.0,
                                                                           100.0,
                                                                           UnitMeasure.Hertz));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputAlarmEnableStateDescriptor.Instance,
                                       new BooleanStateDetails(Audio.Models.Components.Descriptors.ToneOutputAlarmEnableStateDescriptor.Instance,
                                                               false));

            // The output tone limits use a range up to 30.0 V, while the input tone limits use a
            // range up to 1.0 V.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputAmplitudeMinimumStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.ToneOutputAmplitudeMinimumStateDescriptor.Instance,
                                                                           .2,
                                                                           0.0,
                                                                           30.0,
                                                                           0.1,
                                                                           1.0,
                                                                           UnitMeasure.Volt));

            // The first argument 29.8 differs from the .2 of the minimum entry. The second to
            // fifth arguments (0.0, 30.0, 0.1, 1.0) and the unit are shared with it.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputAmplitudeMaximumStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.ToneOutputAmplitudeMaximumStateDescriptor.Instance,
                                                                           29.8,
                                                                           0.0,
                                                                           30.0,
                                                                           0.1,
                                                                           1.0,
                                                                           UnitMeasure.Volt));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.LoadImpedanceAlarmEnableStateDescriptor.Instance,
                                       new BooleanStateDetails(Audio.Models.Components.Descriptors.LoadImpedanceAlarmEnableStateDescriptor.Instance,
                                                               false));

            // The minimum and maximum impedance limits share the same range and steps. This keeps
            // the two thresholds comparable on one scale.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.LoadMinimumImpedanceStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.LoadMinimumImpedanceStateDescriptor.Instance,
                                                                           2.2,
                                                                           2.0,
                                                                           1000.0,
                                                                           0.1,
                                                                           10.0,
                                                                           UnitMeasure.Ohm));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.LoadMaximumImpedanceStateDescriptor.Instance,
                                       new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.LoadMaximumImpedanceStateDescriptor.Instance,
                                                                           99.7,
                                                                           2.0,
                                                                           1000.0,
                                                                           0.1,
                                                                           10.0,
                                                                           UnitMeasure.Ohm));

            
            // The next four entries are alarm states, which are descriptors separate from the
            // AlarmEnable flags registered earlier. Both kinds use BooleanStateDetails with false,
            // so mixing up the two descriptor families would not fail to compile.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneInputVoltageAlarmStateDescriptor.Instance, 
                                       new BooleanStateDetails(Audio.Models.Components.Descriptors.ToneInputVoltageAlarmStateDescriptor.Instance, false));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputVoltageAlarmStateDescriptor.Instance, 
                                       new BooleanStateDetails(Audio.Models.Components.Descriptors.ToneOutputVoltageAlarmStateDescriptor.Instance, false));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputCurrentAlarmStateDescriptor.Instance, 
                                       new BooleanStateDetails(Audio.Models.Components.Descriptors.ToneOutputCurrentAlarmStateDescriptor.Instance, false));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.LoadImpedanceAlarmStateDescriptor.Instance, 
                                       new BooleanStateDetails(Audio.Models.Components.Descriptors.LoadImpedanceAlarmStateDescriptor.Instance, false));

            // Measured tone and load readings are registered with no range limit, from
            // double.MinValue to double.MaxValue, so any value the device reports is accepted as
            // it is.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneInputVoltageStateDescriptor.Instance, 
                                       new NumericalStateDetails(Audio.Models.Components.Descriptors.ToneInputVoltageStateDescriptor.Instance, 0.0, 
                                                                 double.MinValue, 
                                                                 double.MaxValue, 
                                                                 3, UnitMeasure.Volt));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputVoltageStateDescriptor.Instance, 
                                       new NumericalStateDetails(Audio.Models.Components.Descriptors.ToneOutputVoltageStateDescriptor.Instance, 0.0, 
                                                                 double.MinValue, 
                                                                 double.MaxValue, 
                                                                 3, UnitMeasure.Volt));

            // The measured current reading has the same argument shape as the two voltage
            // readings: 0.0, the full double range, 3, and then the unit, which here is Ampere.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.ToneOutputCurrentStateDescriptor.Instance, 
                                       new NumericalStateDetails(Audio.Models.Components.Descriptors.ToneOutputCurrentStateDescriptor.Instance, 
                                                                 0.0, 
                                                                 double.MinValue, 
                                                                 double.MaxValue, 3, UnitMeasure.Ampere));

            // This entry is split across uneven lines, but its arguments have the same shape as
            // the three readings above: 0.0, double.MinValue, double.MaxValue, 3 and then the
            // unit, which here is Ohm.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.DetectedLoadImpedanceStateDescriptor.Instance, new NumericalStateDetails(Audio.Models.Components.Descriptors.DetectedLoadImpedanceStateDescriptor.Instance, 0.0, 
                                                                                                                                                     double.MinValue, 
                                                                 double.MaxValue, 
                                                                 3, UnitMeasure.Ohm));
            

            // Alarm flags default to false until the device reports otherwise.
            m_StateDetailsRegister.Add(Audio.Models.Adau.Base.Components.Descriptors.ClipAdcAlarmStateDescriptor.Instance,
                                       new BooleanStateDetails(Audio.Models.Adau.Base.Components.Descriptors.ClipAdcAlarmStateDescriptor.Instance,
                                                               false));

            // ClipAdcAlarm and TransformerPresence come from the
            // Audio.Models.Adau.Base.Components.Descriptors namespace, while most entries come
            // from Audio.Models.Components.Descriptors. The full namespace path on each line
            // decides which descriptor class is meant.
            m_StateDetailsRegister.Add(Audio.Models.Adau.Base.Components.Descriptors.TransformerPresenceStateDescriptor.Instance,
                                       new BooleanStateDetails(Audio.Models.Adau.Base.Components.Descriptors.TransformerPresenceStateDescriptor.Instance,
                                                               false));

            // Each network entry builds its own IPAddress from a freshly allocated four-byte
            // array, so no two entries share one address object.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.CurrentIPAddressStateDescriptor.Instance,
                                       new IPAddressStateDetails(Audio.Models.Components.Descriptors.CurrentIPAddressStateDescriptor.Instance, new IPAddress(new byte[4] { 0, 0, 0, 0 })));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.CurrentGatewayStateDescriptor.Instance,
                                       new IPAddressStateDetails(Audio.Models.Components.Descriptors.CurrentGatewayStateDescriptor.Instance, new IPAddress(new byte[4] { 0, 0, 0, 0 })));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.CurrentSubnetMaskStateDescriptor.Instance,
                                       new IPAddressStateDetails(Audio.Models.Components.Descriptors.CurrentSubnetMaskStateDescriptor.Instance, new IPAddress(new byte[4] { 0, 0, 0, 0 })));

            // The MAC entry uses MACAddressStateDetails with PhysicalAddress.None from
            // System.Net.NetworkInformation, not an IPAddress. It is the only network entry of
            // that details type.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.CurrentMACAddressStateDescriptor.Instance,
                                       new MACAddressStateDetails(Audio.Models.Components.Descriptors.CurrentMACAddressStateDescriptor.Instance, System.Net.NetworkInformation.PhysicalAddress.None));

            // The Static gateway, address and subnet mask entries are keys separate from the
            // Current ones above. Each has its own details object, so a change to one set's
            // details does not touch the other set.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.StaticGatewayStateDescriptor.Instance,
                                       new IPAddressStateDetails(Audio.Models.Components.Descriptors.StaticGatewayStateDescriptor.Instance, new IPAddress(new byte[4] { 0, 0, 0, 0 })));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.StaticIPAddressStateDescriptor.Instance,
                                       new IPAddressStateDetails(Audio.Models.Components.Descriptors.StaticIPAddressStateDescriptor.Instance, new IPAddress(new byte[4] { 0, 0, 0, 0 })));

            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.StaticSubnetMaskStateDescriptor.Instance,
                                       new IPAddressStateDetails(Audio.Models.Components.Descriptors.StaticSubnetMaskStateDescriptor.Instance, new IPAddress(new byte[4] { 0, 0, 0, 0 })));

            // The firmware version is the only entry that uses the generic StateDetails<string>
            // directly. It is also the last Add, so a duplicate key earlier in the initializer
            // would throw before this line runs.
            m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.FirmwareVersionStateDescriptor.Instance,
                                       new StateDetails<string>(Audio.Models.Components.Descriptors.FirmwareVersionStateDescriptor.Instance, string.Empty));
        }
        #endregion
        #region ctor
        /// <summary>
        /// Because defaultPresets is a params array, a caller that passes no presets hands the base
        /// an empty array. The array is forwarded unchanged. The version string is likewise passed
        /// straight to AdauBasedModel, and this constructor does nothing with either value.
        /// </summary>
        internal BaseOttoCanaliModel(String version,
                                     params PresetEntry[] defaultPresets) : base(version, defaultPresets)
        {
            // These seven command types are gated by OttoCanaliAmp.CanInvokeGetGpio, while the
            // periodic entries built in InitializePeriodicInvokes pass
            // RemoteableEntity.DefaultCanInvokePredicate. A new alarm or measurement command type
            // polled in that loop needs its own line here to be gated the same way.
            AddInvokePredicate(typeof(GetTfAlarmDspParameters), OttoCanaliAmp.CanInvokeGetGpio);
            // AddInvokePredicate takes a Type rather than a command instance. One call therefore
            // covers every block and side that InitializePeriodicInvokes later creates for that
            // command type.
            AddInvokePredicate(typeof(GetPtDetectVoutAlarmDspParameters), OttoCanaliAmp.CanInvokeGetGpio);
            AddInvokePredicate(typeof(GetPtDetectIoutAlarmDspParameters), OttoCanaliAmp.CanInvokeGetGpio);
            AddInvokePredicate(typeof(GetPtDetectVinAlarmDspParameters), OttoCanaliAmp.CanInvokeGetGpio);
            // The first four calls cover the alarm commands and the last three cover the
            // measurement commands, seven types in all. GetDeviceStatusCommand and
            // GetVUMeterCommand, which the loop also queues, get no predicate here.
            AddInvokePredicate(typeof(GetPtDetectVoutMeasureDspParameters), OttoCanaliAmp.CanInvokeGetGpio);
            AddInvokePredicate(typeof(GetPtDetectIoutMeasureDspParameters), OttoCanaliAmp.CanInvokeGetGpio);
            AddInvokePredicate(typeof(GetPtDetectVinMeasureDspParameters), OttoCanaliAmp.CanInvokeGetGpio);
        }
        #endregion ctor
        #region public interface
        #region IHaveCompatibilityID
        public override string CompatibilityId
        {
            // The suffix is appended to the base identifier, so models sharing the base id are
            // told apart by it.
            get { return base.CompatibilityId + "_OTTOCANALI"; }
        }
        #endregion

        /// <summary>
        /// Manufacturer, Category and Description each return a fixed literal without reading the
        /// base property. Name and UniqueId, by contrast, combine a literal with the base value.
        /// </summary>
        public override string Manufacturer
        {
            get { return "Garsalin"; }
        }

        public override string Category
        {
            get { return "Ottocanali Series"; }
        }

        public override string Name
        {
            // base.Name is appended with no separator, so any spacing must already be in the base
            // value.
            get { return "Ottocanali 1204" + base.Name; }
        }

        public override string UniqueId
        {
            // The prefix is placed in front of the base identifier with no separator.
            get { return "Ottocanali" + base.UniqueId; }
        }

        /// <summary>
        /// Because the value is a literal, every subclass reports the same description unless it
        /// overrides this property again.
        /// </summary>
        public override string Description
        {
            get { return "The brand new eight-channels amplifier"; }
        }

        #region RemoteableEntity

        /// <summary>
        /// This is a constant true with no per-instance logic, so every subclass gives the same
        /// answer unless it overrides the property.
        /// </summary>
        public override Boolean AreEntitiesDetailed
        {
            get { return true; }
        }
        #endregion RemoteableEntity

        #region DeviceModel

        /// <summary>
        /// The method only registers schedule entries through AddPeriodicInvoke and returns. Each
        /// entry pairs a command instance with a can-invoke predicate and a delay. Calling the
        /// method twice would register the same set again, because nothing here checks for entries
        /// already present.
        /// </summary>
        protected override void InitializePeriodicInvokes()
        {
            // The base polls are registered before the model-specific ones, so the model's polls
            // are added to whatever the base has already scheduled.
            base.InitializePeriodicInvokes();

            // Four blocks, each polled for a Left and a Right channel, give the eight channels
            // reported by NumberOfOutputChannels. Each block adds 14 alarm and measurement polls,
            // 56 in all, and every one of them uses the shared 15-second m_MinGetGpioStatusDelay.
            for (UInt32 block = 0; block < 4u; ++block)
            {
                // GetTfAlarmDspParameters is the only command in this loop built with a third
                // argument, which is passed as null. The other six command types take only the
                // block and the side.
                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetTfAlarmDspParameters(block, Audio.ChannelIdentifier.Left, null),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetTfAlarmDspParameters(block, Audio.ChannelIdentifier.Right, null),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                // Every command type is added as a pair, Left then Right. Deleting one line of a
                // pair would leave that side of the block without that poll while the other side
                // kept it.
                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectVoutAlarmDspParameters(block, Audio.ChannelIdentifier.Left),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectVoutAlarmDspParameters(block, Audio.ChannelIdentifier.Right),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectIoutAlarmDspParameters(block, Audio.ChannelIdentifier.Left),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectIoutAlarmDspParameters(block, Audio.ChannelIdentifier.Right),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectVinAlarmDspParameters(block, Audio.ChannelIdentifier.Left),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectVinAlarmDspParameters(block, Audio.ChannelIdentifier.Right),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                // The measurement polls follow the alarm polls and use the same
                // m_MinGetGpioStatusDelay. A measurement and its matching alarm are therefore
                // scheduled with the same interval.
                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectVoutMeasureDspParameters(block, Audio.ChannelIdentifier.Left),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectVoutMeasureDspParameters(block, Audio.ChannelIdentifier.Right),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectIoutMeasureDspParameters(block, Audio.ChannelIdentifier.Left),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectIoutMeasureDspParameters(block, Audio.ChannelIdentifier.Right),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectVinMeasureDspParameters(block, Audio.ChannelIdentifier.Left),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                AddPeriodicInvoke(new PeriodicInvokeCommandData(
                              new GetPtDetectVinMeasureDspParameters(block, Audio.ChannelIdentifier.Right),
                              RemoteableEntity.DefaultCanInvokePredicate,
                              m_MinGetGpioStatusDelay));

                
                // Block 0 gets no status or VU-meter poll from this loop, so only blocks 1 to 3
                // get one here. Anything block 0 needs along those lines must come from
                // base.InitializePeriodicInvokes, which runs first. Changing this condition
                // changes how many status and meter commands are queued.
                if (block > 0u)
                {
                    // Worked count: block 0 adds 14 entries and blocks 1, 2 and 3 add 16 each, so
                    // one call queues 14 + 3 × 16 = 62 entries on top of the base entries. The
                    // status command is scheduled with m_minGetStatusDelay, not the GPIO interval.
                    AddPeriodicInvoke(new PeriodicInvokeCommandData(
                                              new GetDeviceStatusCommand(block),
                                              RemoteableEntity.DefaultCanInvokePredicate,
                                              m_minGetStatusDelay));

                    // The meter poll has its own interval, m_minGetMetersDelay. Like the status
                    // poll above it, it has no predicate registered in the constructor.
                    AddPeriodicInvoke(new PeriodicInvokeCommandData(
                                              new GetVUMeterCommand(block),
                                              RemoteableEntity.DefaultCanInvokePredicate,
                                              m_minGetMetersDelay));
                }
            }
        }

        /// <summary>
        /// This is the entity type created for devices of this model. It is the same class that
        /// supplies CanInvokeGetGpio in the constructor.
        /// </summary>
        public override Type GetCreateEntityType()
        {
            return (typeof(OttoCanaliAmp));
        }
        #endregion DeviceModel

        #region IProduceDeviceFamily
        public override IDeviceFamily DeviceFamily
        {
            // A new family object is returned on every read, so callers should not rely on
            // reference identity between reads.
            get { return new OttocanaliModelFamily(); }
        }

        #endregion
        #endregion public interface

        /// <summary>
        /// This lookup overrides the base one so that the static register takes priority. The
        /// method returns true as soon as the register holds the descriptor, and delegates to the
        /// base otherwise. A null descriptor makes TryGetValue throw ArgumentNullException before
        /// the base is reached.
        /// </summary>
        protected override Boolean TryExtractStateDetails(StateDescriptor descriptor,
            out IStateDetails details)
        {
            // This register is checked before the base, so a descriptor listed here takes this
            // model's details even if the base also defines it. Descriptors missing from the
            // register fall through to the base lookup.
            if (m_StateDetailsRegister.TryGetValue(descriptor, out details) == true)
                return (true);

            // On a miss, TryGetValue has already set details to null, since IStateDetails is a
            // reference type. The base call then writes the same out parameter, so the caller sees
            // only the base result and its return value.
            return (base.TryExtractStateDetails(descriptor, out details));
        }

        #region protected override event
        /// <summary>
        /// Because this is an iterator, the plugin is not called when GetEventDefinitions returns.
        /// It is called when the sequence is first enumerated, and again each time the sequence is
        /// enumerated anew.
        /// </summary>
        public override IEnumerable<EventDefinition> GetEventDefinitions()
        {
            // The arguments 4 and 2 match the four blocks and the Left/Right pair polled per
            // block, so 4 × 2 = 8 agrees with NumberOfOutputChannels.
            foreach (EventDefinition definition in OttocanaliModelsEventsPlugin.GetEventDefinitions(4, 2))
                yield return (definition);
        }
        #endregion
        
        #region IProvideNumberOfOutputChannels Members

        /// <summary>
        /// IsRackable sits in this region, but it is an override from the base model and not a
        /// member of IProvideNumberOfOutputChannels. It is a constant true.
        /// </summary>
        public override Boolean IsRackable
        {
            get { return (true); }
        }

        /// <summary>
        /// This property is not virtual, so a subclass cannot override it, and the value 8 holds
        /// for every subclass unless one re-implements the interface.
        /// </summary>
        public int NumberOfOutputChannels
        {
            // This must stay consistent with the four-block, two-channel layout used for polling
            // and for event definitions.
            get { return (8); }
        }

        #endregion
    }

}
