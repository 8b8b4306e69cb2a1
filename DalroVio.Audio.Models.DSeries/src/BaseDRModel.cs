/*
 * Provides the shared base for the remoteable D-Series models, extending the non-remoteable base
 * with a registry of state details and a table of invoke predicates. One static dictionary, filled
 * once by the static constructor, maps each state descriptor to the details object that components
 * such as DAmplifier and DChannel look up through GetStateDetails when they build themselves. Each
 * model instance also keeps its own map from command type to predicate, seeded in the constructor
 * and changed through the Add, Remove and Get methods. CreateEntity ties these together by
 * building a DAmplifier that reads its details back from this model.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;
using Descriptors = DalroVio.Audio.Models.Components.Descriptors;

namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Every concrete remoteable model derives from this class and passes only its bare version
    /// string, so all of them share one set of state details and start with the same three invoke
    /// predicates.
    /// </summary>
    public abstract class BaseDRModel : BaseDModel, IRemoteableEntityModel, IComponentAwareEntityModel
    {
        /// <summary>
        /// The state details registry
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        /// <summary>
        /// The invoke predicates chain
        /// </summary>
        private readonly Dictionary<Type, Func<Command, ICommandProducer, bool>> m_InvokePredicates;

        /// <inheritdoc/>
        public ReadOnlyDictionary<Type, Func<Command, ICommandProducer, bool>> InvokePredicates => m_InvokePredicates.AsReadOnly();

        /// <inheritdoc/>
        public override string Description { get { return "The remoteable evolution of DIGAM technology for a wide range of 2-channels uses"; } }

        /// <inheritdoc/>
        public override bool AreEntitiesDetailed { get { return true; } }

        /// <inheritdoc/>
        public override string Category { get { return "D Series"; } }

        /// <inheritdoc/>
        public override int SortingIndex { get { return 0; } }

        /// <summary>
        /// Runs once, before the type is first used, so the registry is shared by every remoteable
        /// model instance and never rebuilt; a duplicate key in these Add calls would throw and
        /// make the type initializer fail.
        /// </summary>
        static BaseDRModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MainsPresenceStateDescriptor.Instance, new BooleanStateDetails(MainsPresenceStateDescriptor.Instance));
            m_StateDetailsRegister.Add(OnOffSoftwareStateDescriptor.Instance, new BooleanStateDetails(OnOffSoftwareStateDescriptor.Instance, true));
            m_StateDetailsRegister.Add(DeviceNameStateDescriptor.Instance, new StateDetails<string>(DeviceNameStateDescriptor.Instance, "None"));
            m_StateDetailsRegister.Add(ClockActiveStateDescriptor.Instance, new BooleanStateDetails(ClockActiveStateDescriptor.Instance));
            // The negative voltage descriptors are given the numbers 0, -10000, 0 and their
            // positive counterparts 0, 0, 10000, so each pair mirrors the other around zero.
            m_StateDetailsRegister.Add(NegativeAuxiliaryVoltageStateDescriptor.Instance, new NumericalStateDetails(NegativeAuxiliaryVoltageStateDescriptor.Instance, 0, -10000, 0, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PositiveAuxiliaryVoltageStateDescriptor.Instance, new NumericalStateDetails(PositiveAuxiliaryVoltageStateDescriptor.Instance, 0, 0, 10000, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(ReadyStateDescriptor.Instance, new BooleanStateDetails(ReadyStateDescriptor.Instance));
            m_StateDetailsRegister.Add(ModuleTemperatureStateDescriptor.Instance, new NumericalStateDetails(ModuleTemperatureStateDescriptor.Instance, 0, -100, 100, UnitMeasure.Celsius));
            m_StateDetailsRegister.Add(NegativeBusVoltageStateDescriptor.Instance, new NumericalStateDetails(NegativeBusVoltageStateDescriptor.Instance, 0, -10000, 0, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PositiveBusVoltageStateDescriptor.Instance, new NumericalStateDetails(PositiveBusVoltageStateDescriptor.Instance, 0, 0, 10000, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 15));
            m_StateDetailsRegister.Add(InputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(InputVoltageLevelStateDescriptor.Instance, 0, 0, 15));
            // Every ProtectionType value is accepted by the coercer, and NoProtection is the default.
            m_StateDetailsRegister.Add(ProtectionStateDescriptor.Instance, new EnumerableStateDetails<ProtectionType>(ProtectionStateDescriptor.Instance, ProtectionType.NoProtection, new EnumerableValueCoercer<ProtectionType>(((ProtectionType[])Enum.GetValues(typeof(ProtectionType))).OfType<ProtectionType>())));
            m_StateDetailsRegister.Add(SignalPresenceStateDescriptor.Instance, new BooleanStateDetails(SignalPresenceStateDescriptor.Instance));
            m_StateDetailsRegister.Add(ChannelMuteStateDescriptor.Instance, new BooleanStateDetails(ChannelMuteStateDescriptor.Instance));
            m_StateDetailsRegister.Add(OutputAttenuationStateDescriptor.Instance, new NumericalChangeableStateDetails(OutputAttenuationStateDescriptor.Instance, 0, -30, 0, 2, 5, UnitMeasure.Decibel));
        }

        /// <summary>
        /// Initialize a new <see cref="BaseDRModel"/>
        /// </summary>
        /// <param name="version">The device version number</param>
        internal BaseDRModel(string version) : base(version + "R")
        {
            // The dictionary must be created before the Add calls below, since AddInvokePredicate
            // writes into it and would otherwise hit a null reference.
            m_InvokePredicates = new Dictionary<Type, Func<Command, ICommandProducer, bool>>();
            // The return values are ignored here; on a fresh dictionary each of these three
            // distinct types is accepted.
            AddInvokePredicate(typeof(GetStatus), Amplifier.CanInvokeGetStatus);
            AddInvokePredicate(typeof(GetMeters), Amplifier.CanInvokeGetMeters);
            AddInvokePredicate(typeof(GetVoltages), Amplifier.CanInvokeGetVoltages);
        }

        /// <inheritdoc/>
        public virtual T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails
        {
            // Throws KeyNotFoundException for a descriptor that was never registered and
            // InvalidCastException when T does not match the registered details type; use
            // TryGetStateDetails when either case is possible.
            return (T)m_StateDetailsRegister[descriptor];
        }

        /// <inheritdoc/>
        public virtual bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails
        {
            IStateDetails registered;
            // Both an unknown descriptor and a details object of another type fall through to the
            // false result, so this never throws on a mismatch.
            if (m_StateDetailsRegister.TryGetValue(descriptor, out registered) && registered is T)
            {
                details = (T)registered;
                return true;
            }
            // For a reference type T, the out value is null whenever false is returned.
            details = default;
            return false;
        }

        /// <inheritdoc/>
        public override IEntity CreateEntity(Guid? id)
        {
            // Replaces the base entity with a DAmplifier, whose constructor requires a BaseDRModel
            // and builds one module holding two channels.
            return new DAmplifier(this, id);
        }

        #region REGION: Invoke Predicates methods

        /// <summary>
        /// Add a Invoke Predicate
        /// </summary>
        /// <param name="commandType">The targeting command action type</param>
        /// <param name="predicate">the Invoke Predicate</param>
        /// <returns>True if <paramref name="commandType"/> was successfully added; otherwise, false</returns>
        public bool AddInvokePredicate(Type commandType, Func<Command, ICommandProducer, bool> predicate)
        {
            // A null commandType also fails this check, because IsAssignableFrom returns false for
            // null, so it raises ArgumentException rather than ArgumentNullException.
            if (!typeof(Command).IsAssignableFrom(commandType))
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            // A second predicate for an already registered type is rejected with false and the
            // first one is kept; remove it first to replace it.
            if (!m_InvokePredicates.ContainsKey(commandType))
            {
                m_InvokePredicates.Add(commandType, predicate);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove an Invoke Predicate registered with the specified command action type
        /// </summary>
        /// <param name="commandType">The type bound to an Invoke Predicate</param>
        /// <returns>True if <paramref name="commandType"/> was successfully removed; otherwise, false</returns>
        public bool RemoveInvokePredicate(Type commandType)
        {
            // The same type check as in AddInvokePredicate; a valid type with no registered
            // predicate simply returns false.
            if (!typeof(Command).IsAssignableFrom(commandType))
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            return m_InvokePredicates.Remove(commandType);
        }

        /// <summary>
        /// Returns the Invoke Predicate registered with the command action type, if any
        /// </summary>
        /// <param name="commandType">The type bound to an Invoke Predicate</param>
        /// <returns>The Invoke Predicate registered with <paramref name="commandType"/>, if any; otherwise null</returns>
        public Func<Command, ICommandProducer, bool> GetInvokePredicate(Type commandType)
        {
            // Unlike Add and Remove, this method does no type check, so an unrelated type just
            // yields null, while a null type makes the dictionary lookup throw.
            Func<Command, ICommandProducer, bool> predicate;
            if (!m_InvokePredicates.TryGetValue(commandType, out predicate))
            {
                return null;
            }
            return predicate;
        }

        #endregion
    }
}
