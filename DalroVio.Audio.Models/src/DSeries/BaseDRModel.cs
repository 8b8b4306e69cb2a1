/*
 * Adds remote control to the D-series model through two tables. The first is a shared register of
 * state details that components query to build themselves. The second is a per-instance table of
 * predicates that decide whether a command type may be invoked. The static constructor fills the
 * register once, and DAmplifier, DModule and DChannel look up their details through
 * GetStateDetails while initializing their components. The constructor appends R to the version
 * and seeds predicates for GetStatus, GetMeters and GetVoltages from Amplifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Plugins;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Exceptions;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Logging;
using DalroVio.Serialization;


namespace DalroVio.Audio.Models.DSeries {
    public abstract class BaseDRModel : BaseDModel, IRemoteableEntityModel, IComponentAwareEntityModel {
        #region Constants
        #region Fields
        /// <summary>
        /// Shared by every remoteable model instance and filled only in the static constructor; the
        /// singleton descriptor instances are the keys, so a descriptor missing here makes
        /// GetStateDetails throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        #endregion
        #endregion


        #region Instance fields*
        /// <summary>
        /// Per-instance map from a Command subtype to its invoke predicate; keys are exact types,
        /// so a predicate registered for a base command type is not found when looking up a derived
        /// one.
        /// </summary>
        private readonly Dictionary<Type, Func<Command, ICommandProducer, Boolean>> m_InvokePredicates;
        #endregion


        #region Class constructors*
        /// <summary>
        /// Runs once before the type is first used; Dictionary.Add throws on a duplicate
        /// descriptor, which would fail type initialization for every remoteable model.
        /// </summary>
        static BaseDRModel() {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MainsPresenceStateDescriptor.Instance, new BooleanStateDetails(MainsPresenceStateDescriptor.Instance));
            m_StateDetailsRegister.Add(OnOffSoftwareStateDescriptor.Instance, new BooleanStateDetails(OnOffSoftwareStateDescriptor.Instance, true));
            m_StateDetailsRegister.Add(DeviceNameStateDescriptor.Instance,
                                       new StateDetails<String>(DeviceNameStateDescriptor.Instance, "None"));
            m_StateDetailsRegister.Add(ClockActiveStateDescriptor.Instance, new BooleanStateDetails(ClockActiveStateDescriptor.Instance));
            m_StateDetailsRegister.Add(NegativeAuxiliaryVoltageStateDescriptor.Instance,
                                       new NumericalStateDetails(NegativeAuxiliaryVoltageStateDescriptor.Instance, 0.0, -10000.0, 0.0,
                                                                    UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PositiveAuxiliaryVoltageStateDescriptor.Instance,
                                       new NumericalStateDetails(PositiveAuxiliaryVoltageStateDescriptor.Instance, 0.0, 0.0, 10000.0,
                                                                    UnitMeasure.Volt));
            m_StateDetailsRegister.Add(ReadyStateDescriptor.Instance, new BooleanStateDetails(ReadyStateDescriptor.Instance));
            m_StateDetailsRegister.Add(ModuleTemperatureStateDescriptor.Instance,
                                       new NumericalStateDetails(ModuleTemperatureStateDescriptor.Instance, 0.0, -100.0, 100.0,
                                                                    UnitMeasure.Celsius));
            m_StateDetailsRegister.Add(NegativeBusVoltageStateDescriptor.Instance,
                                       new NumericalStateDetails(NegativeBusVoltageStateDescriptor.Instance, 0.0, -10000.0, 0.0,
                                                                    UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PositiveBusVoltageStateDescriptor.Instance,
                                       new NumericalStateDetails(PositiveBusVoltageStateDescriptor.Instance, 0.0, 0.0, 10000.0,
                                                                    UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 15));
            m_StateDetailsRegister.Add(InputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(InputVoltageLevelStateDescriptor.Instance, 0, 0, 15));
            // The coercer is given every ProtectionType member from Enum.GetValues, so a new enum
            // member is included without editing this line.
            m_StateDetailsRegister.Add(ProtectionStateDescriptor.Instance, new EnumerableStateDetails<ProtectionType>(ProtectionStateDescriptor.Instance, ProtectionType.None, new EnumerableValueCoercer<ProtectionType>(Enum.GetValues(typeof(ProtectionType)).OfType<ProtectionType>())));
            m_StateDetailsRegister.Add(SignalPresenceStateDescriptor.Instance, new BooleanStateDetails(SignalPresenceStateDescriptor.Instance));
            m_StateDetailsRegister.Add(ChannelMuteStateDescriptor.Instance, new BooleanStateDetails(ChannelMuteStateDescriptor.Instance));
            m_StateDetailsRegister.Add(OutputAttenuationStateDescriptor.Instance, new NumericalChangeableStateDetails(OutputAttenuationStateDescriptor.Instance, 0.0, -30.0, 0.0, 2.0, 5.0, UnitMeasure.Decibel));
        }
        #endregion


        #region Instance properties*
        #region IRemoteableEntityModel implementation
        /// <summary>
        /// Exposed read-only; changes go through AddInvokePredicate and RemoveInvokePredicate.
        /// </summary>
        public ReadOnlyDictionary<Type, Func<Command, ICommandProducer, Boolean>> InvokePredicates {
            get { return m_InvokePredicates.AsReadOnly(); }
        }
        #endregion


        #region BaseDModel overrides
        #region IEntityModel implementation
        public override String Description {
            get { return "The remoteable evolution of DIGAM technology for a wide range of 2-channels uses"; }
        }

        public override Boolean AreEntitiesDetailed {
            get { return true; }
        }

        public override String Category {
            get { return "D Series"; }
        }

        public override Int32 SortingIndex {
            get { return 0; }
        }
        #endregion
        #endregion
        #endregion


        #region Constructors*
        /// <summary>
        /// The version passed on gains an R suffix: 2004 becomes 2004R, so Name and UniqueId read
        /// D2004R and stay distinct from the non-remoteable D2004.
        /// </summary>
        internal BaseDRModel(String version)
            : base(String.Concat(version, "R")) {
            // The dictionary must exist before the AddInvokePredicate calls below, and the three
            // defaults go through the same validation as any later call.
            m_InvokePredicates = new Dictionary<Type, Func<Command, ICommandProducer, Boolean>>();
            AddInvokePredicate(typeof (GetStatus), Amplifier.CanInvokeGetStatus);
            AddInvokePredicate(typeof (GetMeters), Amplifier.CanInvokeGetMeters);
            AddInvokePredicate(typeof (GetVoltages), Amplifier.CanInvokeGetVoltages);
        }
        #endregion


        #region Instance methods*
        #region IProvideStateDetails implementation
        /// <summary>
        /// Casts the register entry straight to T, so an unknown descriptor throws
        /// KeyNotFoundException and a mismatched T throws InvalidCastException; use
        /// TryGetStateDetails when either may happen.
        /// </summary>
        public virtual T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails {
            return (T) m_StateDetailsRegister[descriptor];
        }

        public virtual Boolean TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails {
            IStateDetails stateDetails;

            // An absent descriptor and details of another type both yield false with default(T),
            // so callers cannot tell the two cases apart.
            if (m_StateDetailsRegister.TryGetValue(descriptor, out stateDetails) && stateDetails is T) {
                details = (T) stateDetails;
                return true;
            }

            details = default(T);
            return false;
        }
        #endregion


        #region BaseDModel overrides
        #region IEntityModel implementation
        /// <summary>
        /// Returns a DAmplifier, whose constructor requires a BaseDRModel and builds one module
        /// with two channels.
        /// </summary>
        public override IEntity CreateEntity(Guid? id) {
            return new DAmplifier(this, id);
        }
        #endregion
        #endregion


        #region IRemoteableEntityModel implementation
        /// <summary>
        /// A type that is not a Command, including null, throws ArgumentException before the
        /// predicate is checked for null.
        /// </summary>
        public Boolean AddInvokePredicate(Type commandType, Func<Command, ICommandProducer, Boolean> predicate) {
            var baseType = typeof (Command);

            if (!baseType.IsAssignableFrom(commandType)) {
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            }

            if (predicate == null) {
                throw new ArgumentNullException("predicate");
            }

            // An existing entry is never replaced; a second call for the same type returns false
            // and keeps the first predicate, so replacing needs RemoveInvokePredicate first.
            if (!m_InvokePredicates.ContainsKey(commandType)) {
                m_InvokePredicates.Add(commandType, predicate);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates like AddInvokePredicate, then returns true only if an entry was actually
        /// removed, including the constructor's defaults.
        /// </summary>
        public Boolean RemoveInvokePredicate(Type commandType) {
            if (!typeof (Command).IsAssignableFrom(commandType)) {
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            }

            return m_InvokePredicates.Remove(commandType);
        }

        /// <summary>
        /// No Command type check here, so any type without an entry yields null, while a null type
        /// makes the dictionary throw ArgumentNullException.
        /// </summary>
        public Func<Command, ICommandProducer, Boolean> GetInvokePredicate(Type commandType) {
            Func<Command, ICommandProducer, Boolean> predicate;

            if (!m_InvokePredicates.TryGetValue(commandType, out predicate)) {
                return null;
            }

            return predicate;
        }
        #endregion
        #endregion
    }
}
