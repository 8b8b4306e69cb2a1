/*
 * Builds the general settings block of a Flexa device. It always creates standby, latency
 * compensation and description components, and adds others only when the root entity's model
 * implements the matching capability interface. Each writable component sends a new value as a
 * command addressed by the block path plus a lowercase key, gated by IsNotInitializing. State
 * details for four keys come from a static register that is checked before the base lookup. Status
 * reads add an "invertStandby" marker, and an incoming status without that marker has its standby
 * flag flipped. Energy-save and signal-generator child blocks are attached and detached through
 * their property setters.
 */
using Newtonsoft.Json;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class General : BlockBase
    {
        /// <summary>
        /// Keys into m_StateDetailsRegister; GetStateDetailsInternal resolves these before falling
        /// back to the base class.
        /// </summary>
        public enum StateDetailsEnum
        {
            LatencyCompensationType = 0,
            LatencyCompensationValue,
            ConnectedAmplifierGain,
            LineOutMode
        }

        public class DescriptionJson
        {
            public List<Boolean> DanteOutsIsAutomatic { get; set; }

            /// <summary>
            /// An empty list counts as invalid as well as a missing one, so at least one entry is
            /// required.
            /// </summary>
            public Boolean IsValid()
            {
                return (DanteOutsIsAutomatic != null) && (DanteOutsIsAutomatic.Count() > 0);
            }

            /// <summary>
            /// Eight entries, all true; its serialized form is both the initial value and the
            /// fallback of descriptionJsonStateDetails.
            /// </summary>
            public static readonly DescriptionJson Default = new DescriptionJson
            {
                DanteOutsIsAutomatic = new List<bool>()
                {
                    true, true, true, true, true, true, true, true
                }
            };
        }

        private class descriptionJsonStateDetails : StateDetails<String>
        {
            /// <summary>
            /// Serialized once when the type initializes and reused by both the constructor and
            /// coerce.
            /// </summary>
            static readonly String m_defaultJson = JsonConvert.SerializeObject(DescriptionJson.Default);

            public descriptionJsonStateDetails() : base(m_defaultJson, coerce)
            {

            }

            /// <summary>
            /// Keeps the incoming string exactly as given when it parses to a DescriptionJson that
            /// passes IsValid; otherwise it substitutes the default JSON. For example,
            /// {"DanteOutsIsAutomatic":[]} parses but fails IsValid, and the text "null" yields a
            /// null object, so both become the default. Any exception, such as one from malformed
            /// text, is also caught and mapped to the default.
            /// </summary>
            static String coerce(String value, Object parameter)
            {
                try
                {
                    DescriptionJson json = JsonConvert.DeserializeObject<DescriptionJson>(value);

                    return ((json != null) && json.IsValid()) ? value : m_defaultJson;
                }
                catch
                {
                    return m_defaultJson;
                }
            }
        }

        /// <summary>
        /// Restriction ids passed to the RestrictedEnable components built in the constructor.
        /// </summary>
        public const String AUTOSTANDBY_ENABLE_RESTRICT_ID = "general.autostandbyenable";

        public const String DISPLAYMODE_ENABLE_RESTRICT_ID = "general.displaymodeenable";

        public const String SILENTMODE_ENABLE_RESTRICT_ID = "general.silentmodeenable";

        /// <summary>
        /// Filled once by the static constructor and shared by all instances.
        /// </summary>
        static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        private SignalGenerator m_signalGenerator;

        private EnergySave m_EnergySave;

        public Enable AutoPowerOn { get; }

        public RestrictedEnable AutoStandbyEnable { get; }

        /// <summary>
        /// ConnectedAmplifierGain is a read-only property that retrieves or publishes the value of the connected amplifier gain
        /// </summary>
        public IntComponent ConnectedAmplifierGain { get; }

        /// <summary>
        /// Description is a read-only property that gets or sets the description of the Flexa object
        /// </summary>
        public StringComponent Description { get; }

        /// <summary>DisplayMode is a read-only property that indicates whether the current object is in
        /// display mode.</summary>
        public RestrictedEnable DisplayMode { get; }

        /// <summary>EcoModeEnable is a read-only property that represents the enable state of eco mode.</summary>
        public Enable EcoModeEnable { get; }

        /// <summary>LatencyCompensationType is a read-only property that represents the type of
        /// latency compensation. It is an instance of the RestrictedRemoteableComponent.WithCommand class
        /// specialized with the LatencyCompensationEnum type.</summary>
        public RemoteableComponent.WithCommand<LatencyCompensationEnum> LatencyCompensationType { get; }

        /// <summary>LatencyCompensationValue is a read-only property that is used to represent the
        /// latency compensation value.</summary>
        public RemoteableComponent.WithCommand<Double> LatencyCompensationValue { get; }

        /// <summary>
        /// A non-null value is added as a child block, while null removes the currently held block
        /// before the field is cleared. SetPropertyValueWithPropertyEvents then stores the value
        /// and raises the change events.
        /// </summary>
        public EnergySave EnergySave
        {
            get { return m_EnergySave; }
            set
            {
                if (value != null)
                {
                    AddBlock(value);
                }
                else
                {
                    RemoveBlock(m_EnergySave);
                }

                SetPropertyValueWithPropertyEvents(value, ref m_EnergySave);
            }
        }

        /// <summary>LineOutMode is a read-only property that gets or sets the line out mode for the
        /// current block.</summary>
        public StandardComponentWithCommand<LineOutMode> LineOutMode { get; }

        /// <summary>MaxCurrentDraw represents the maximum current draw that the system can handle.</summary>
        public MaxCurrentDraw MaxCurrentDraw { get; }

        /// <summary>
        /// Same add/remove pattern as EnergySave, applied to the signal generator child block.
        /// </summary>
        public SignalGenerator SignalGenerator
        {
            get { return m_signalGenerator; }
            set
            {
                if (value != null)
                {
                    AddBlock(value);
                }
                else
                {
                    RemoveBlock(m_signalGenerator);
                }

                SetPropertyValueWithPropertyEvents(value, ref m_signalGenerator);
            }
        }

        /// <summary>SilentMode is a read-only property of type RestrictedEnable. It is used to set or get
        /// the silent mode of the system.</summary>
        public RestrictedEnable SilentMode { get; }

        /// <summary>StandbyActive is a read-only property of type RemoteComponent bool. It indicates
        /// whether the standby mode is active or not.</summary>
        public RemoteComponent<Boolean> StandbyActive { get; }

        /// <summary>UserStandby enables or disables the standby requested by the user.</summary>
        public Enable UserStandby { get; }

        /// <summary>
        /// ConnectedAmplifierGain defaults to 32 and uses an EnumerableValueCoercer over the eight
        /// listed gains, 25 through 44. The other entries default to zero or the enum's default.
        /// </summary>
        static General()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {StateDetailsEnum.LatencyCompensationType, new StateDetails<LatencyCompensationEnum>(default(LatencyCompensationEnum))},
                {StateDetailsEnum.LatencyCompensationValue, new StateDetails<double>(0)},
                {StateDetailsEnum.ConnectedAmplifierGain, new EnumerableStateDetails<int>(32, new EnumerableValueCoercer<int>(25, 26, 29, 32, 35, 38, 41, 44)) },
                {StateDetailsEnum.LineOutMode, new EnumerableStateDetails<LineOutMode>(default(LineOutMode)) }
            };
        }

        public General(String blockId, int nModules, IEnumerable<DalroVio.Entities.Components.IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
        {
            IEntity entity = RootEntity;
            // One details instance is shared by UserStandby and StandbyActive, both defaulting to
            // false.
            var boolDetailsType = new StateDetails<Boolean>(false);
            UserStandby = new(this, boolDetailsType, (x) => InvokeCommand(new SetEnable(x, $"{GetBlockPath()}.standby")), IsNotInitializing, "standby");
            StandbyActive = new(this, boolDetailsType, "StandbyActive");

            // Each capability-gated component stays null when the model lacks the interface, so
            // code using AutoPowerOn, AutoStandbyEnable, SilentMode, DisplayMode, EcoModeEnable,
            // MaxCurrentDraw, ConnectedAmplifierGain or LineOutMode must allow for null.
            if (entity.Model is ISupportAutoPowerOnEnable)
            {
                AutoPowerOn = new(this, new StateDetails<Boolean>(true), (x) => InvokeCommand(new SetEnable(x, $"{GetBlockPath()}.autopoweron")), IsNotInitializing, "autopoweron");
                AddComponent(AutoPowerOn);
            }

            if (entity.Model is ISupportAutoStandbyEnable)
            {
                AutoStandbyEnable = new(this, new StateDetails<Boolean>(true), AUTOSTANDBY_ENABLE_RESTRICT_ID, (x) => InvokeCommand(new SetEnable(x, $"{GetBlockPath()}.autostandbyenable")), IsNotInitializing, "autostandbyenable");
                AddComponent(AutoStandbyEnable);
            }

            if (entity.Model is ISupportSilentMode)
            {
                SilentMode = new(this, new StateDetails<Boolean>(false), SILENTMODE_ENABLE_RESTRICT_ID, (x) => InvokeCommand(new SetEnable(x, $"{GetBlockPath()}.silentmodeenable")), IsNotInitializing, "silentmodeenable");
                AddComponent(SilentMode);
            }

            if (entity.Model is ISupportDisplayMode)
            {
                DisplayMode = new(this, new StateDetails<Boolean>(false), DISPLAYMODE_ENABLE_RESTRICT_ID, (x) => InvokeCommand(new SetEnable(x, $"{GetBlockPath()}.displaymodeenable")), IsNotInitializing, "displaymodeenable");
                AddComponent(DisplayMode);
            }

            if (entity.Model is ISupportEcoMode)
            {
                EcoModeEnable = new(this, new StateDetails<Boolean>(true), (x) => InvokeCommand(new SetEnable(x, $"{GetBlockPath()}.ecomodeenable")), IsNotInitializing, "ecomodeenable");
                AddComponent(EcoModeEnable);
            }

            // The enum value is sent as its integer through SetIntValue.
            LatencyCompensationType = new RestrictedRemoteableComponent.WithCommand<LatencyCompensationEnum>(this, GetStateDetails<LatencyCompensationEnum>(StateDetailsEnum.LatencyCompensationType),
                    (x) => InvokeCommand(new SetIntValue((int)x, $"{GetBlockPath()}.latencycompensationtype")), IsNotInitializing, "latencykstyle", "latencycompensationtype");

            LatencyCompensationValue = new(this, GetStateDetails<double>(StateDetailsEnum.LatencyCompensationValue),
                (x) => InvokeCommand(new SetDoubleValue(x, $"{GetBlockPath()}.latencycompensationvalue")), IsNotInitializing, "latencycompensationvalue");

            // Uses descriptionJsonStateDetails, so a description that is not valid JSON of the
            // expected shape is replaced by the default.
            Description = new(this, new descriptionJsonStateDetails(), (value) => InvokeCommand(new SetStringValue(value, $"{GetBlockPath()}.description")), IsNotInitializing, "description", true);

            AddComponent(Description);

            // Fetched whether or not the model supports MaxCurrentDraw.
            var mainsDetails = GetStateDetails<NumericalChangeableStateDetails>(MaxMainsCurrentStateDescriptor.Instance);

            if (entity.Model is ISupportMaxCurrentDraw)
            {
                // The lambda reads MaxCurrentDraw.StateDetails when the command fires, not at
                // construction, and sends the normalized value rather than the raw one.
                MaxCurrentDraw = new(this, mainsDetails, (value) =>
                {
                    var normalizedValue = ((NumericalChangeableStateDetails)MaxCurrentDraw.StateDetails).GetNormalizedValue(value);
                    InvokeCommand(new SetDoubleValue(normalizedValue, $"{GetBlockPath()}.MaxCurrentDraw"));
                }, IsNotInitializing);

                // Lets MaxCurrentDraw_PropertyChanging veto edits; DisposeComponents removes this
                // handler.
                MaxCurrentDraw.PropertyChanging += MaxCurrentDraw_PropertyChanging;

                AddComponent(MaxCurrentDraw);
            }

            AddComponent(LatencyCompensationType);
            AddComponent(LatencyCompensationValue);
            AddComponent(UserStandby);

            if (entity.Model is IHaveLineOutWays)
            {
                ConnectedAmplifierGain = new(this, GetStateDetails<int>(StateDetailsEnum.ConnectedAmplifierGain),
                    value => InvokeCommand(new SetIntValue(value, $"{GetBlockPath()}.connectedamplifiergain")), IsNotInitializing, "connectedamplifiergain");

                AddComponent(ConnectedAmplifierGain);

                LineOutMode = new(this, GetStateDetails<LineOutMode>(StateDetailsEnum.LineOutMode),
                    value => InvokeCommand(new SetEnumValue(value, $"{GetBlockPath()}.lineoutmode")), IsNotInitializing, "lineoutmode", true);

                AddComponent(LineOutMode);
            }

            // The module count is passed on unless the model supports a software energy-save
            // enable, in which case it is 1. For example, nModules 4 becomes 1. Assigning through
            // the property adds the block as a child.
            if (SupportEnergySave())
            {
                int value = nModules;

                if (entity.Model is ISupportEnergySaveSwEnable)
                {
                    value = 1;
                }

                EnergySave = new($"EnergySave", value, parent: this);
            }

            if (SupportSignalGenerator())
            {
                SignalGenerator = new($"SignalGenerator", parent: this);
            }
        }


        /// <summary>
        /// Cancels a change to EditableState or RawEditableState while MaxCurrentDraw is
        /// restricted. Other property names, and event args that are not
        /// PropertyChangingEventArgs&lt;double&gt;, pass through untouched.
        /// </summary>
        private void MaxCurrentDraw_PropertyChanging(Object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            var availableCurrentOutputArgs = e as PropertyChangingEventArgs<double>;

            if (availableCurrentOutputArgs == null)
            {
                return;
            }

            if ((e.PropertyName != "EditableState") && (e.PropertyName != "RawEditableState"))
            {
                return;
            }

            if (MaxCurrentDraw.Restricted)
            {
                availableCurrentOutputArgs.Cancel = true;
            }
        }

        /// <summary>
        /// For MaxCurrentDraw on a Flexa root, status is applied only when the device model's
        /// UniqueId equals CurrentSettingModelId and the base check also allows it. All other
        /// components and roots use the base rule.
        /// </summary>
        protected override bool CanSetStatusForComponent(IComponent component)
        {
            if (component != MaxCurrentDraw)
            {
                return base.CanSetStatusForComponent(component);
            }

            if (!(RootEntity is Flexa device))
            {
                return base.CanSetStatusForComponent(component);
            }

            return (device.Model.UniqueId == device.CurrentSettingModelId) && base.CanSetStatusForComponent(component);
        }

        /// <summary>
        /// Detaches the handler while MaxCurrentDraw is still reachable, before the base disposes
        /// the components.
        /// </summary>
        protected override void DisposeComponents()
        {
            var c = MaxCurrentDraw;

            if (c != null)
            {
                c.PropertyChanging -= MaxCurrentDraw_PropertyChanging;
            }

            base.DisposeComponents();
        }

        /// <summary>
        /// A registered key never falls back to the base. If T does not match the registered type,
        /// the as-cast returns null, so asking for int details under LatencyCompensationValue,
        /// which is a double, yields null.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> value;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                value = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                value = base.GetStateDetailsInternal<T>(objectId);
            }

            return value;
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            var status = base.GetStatus(operation);

            // Marks the status so that SetStatus later applies the standby value unchanged.
            status.Registry["invertStandby"] = false;

            return status;
        }

        /// <summary>
        /// When the marker is absent and standby reads as a Boolean, the value is inverted before
        /// the base applies it, so true becomes false. Status produced by GetStatus carries the
        /// marker and passes through as is.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            if ((!status.Registry.ContainsKey("invertStandby")) && (status.Registry.TryGetValue("standby", out Boolean standby)))
            {
                status.Registry["standby"] = !standby;
            }

            base.SetStatus(status, operation);
        }

        /// <summary>
        /// Returns false when there is no root entity.
        /// </summary>
        public Boolean SupportEnergySave()
        {
            IEntity entity = RootEntity;

            if (entity == null)
            {
                return false;
            }

            return entity.Model is ISupportEnergySave;
        }

        /// <summary>
        /// Returns false when the root is not ISupportTuneSystemTest, including when it is null.
        /// </summary>
        public Boolean SupportSignalGenerator()
        {
            var entity = this.RootEntity as ISupportTuneSystemTest;

            return (entity != null) && entity.SupportSignalGenerator;
        }
    }
}
