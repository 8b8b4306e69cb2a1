/*
 * Describes an abstract amplifier model with two lookup tables. One is a static table mapping
 * state descriptors to their details objects. It is filled once in the static constructor, shared
 * by every instance of every derived model, and read through GetStateDetails and
 * TryGetStateDetails. The other is a per-instance table of invoke predicates keyed by command
 * type. The instance constructor seeds it for GetStatus, GetMeters and GetVoltages, and
 * AddInvokePredicate, RemoveInvokePredicate and GetInvokePredicate manage it afterward.
 * CreateEntity builds a QAmplifier bound to this model.
 */
namespace DalroVio.Audio.Models.QSeries
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DalroVio.Audio.Common.Components.Descriptors;
    using DalroVio.Audio.Models.Components.Descriptors;
    using DeviceNameStateDescriptor = DalroVio.Audio.Common.Components.Descriptors.DeviceNameStateDescriptor;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Common.Commands;
    using DalroVio.Collections.ObjectModel;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Extensions;
    using DalroVio.Generic;
    using DalroVio.Globalization;

    public abstract class BaseQRModel : BaseQModel, IRemoteableEntityModel, IComponentAwareEntityModel, IProvideStateDetails
    {
        #region Fields

        /// <summary>
        /// Holds at most one predicate per command type, and AddInvokePredicate admits only keys
        /// assignable to Command; each predicate takes the command and its producer.
        /// </summary>
        private readonly Dictionary<Type, Func<Command, ICommandProducer, bool>> m_InvokePredicates;
        /// <summary>
        /// Static, so all derived models share a single table; in this class it is written only by
        /// the static constructor.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Properties

        public ReadOnlyDictionary<Type, Func<Command, ICommandProducer, bool>> InvokePredicates
        {
            // Exposed read-only so that every change goes through AddInvokePredicate or
            // RemoveInvokePredicate, which validate the key type.
            get { return m_InvokePredicates.AsReadOnly(); }
        }

        public override string Description
        {
            get { return "The remoteable evolution of DIGAM technology for a wide range of 4-channels uses"; }
        }

        public override bool AreEntitiesDetailed
        {
            get { return true; }
        }

        public override string Category
        {
            get { return "Q Series"; }
        }

        public override int SortingIndex
        {
            get { return 0; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once before the type is first used; Dictionary.Add throws on a duplicate key, so
        /// registering the same descriptor twice here would make the type fail to initialize.
        /// </summary>
        static BaseQRModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MainsPresenceStateDescriptor.Instance, new BooleanStateDetails(MainsPresenceStateDescriptor.Instance));
            m_StateDetailsRegister.Add(OnOffSoftwareStateDescriptor.Instance, new BooleanStateDetails(OnOffSoftwareStateDescriptor.Instance, true));
            m_StateDetailsRegister.Add(DeviceNameStateDescriptor.Instance, new StateDetails<string>(DeviceNameStateDescriptor.Instance, "None"));
            m_StateDetailsRegister.Add(ClockActiveStateDescriptor.Instance, new BooleanStateDetails(ClockActiveStateDescriptor.Instance));
            m_StateDetailsRegister.Add(NegativeAuxiliaryVoltageStateDescriptor.Instance, new NumericalStateDetails(NegativeAuxiliaryVoltageStateDescriptor.Instance, 0, -10000, 0, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PositiveAuxiliaryVoltageStateDescriptor.Instance, new NumericalStateDetails(PositiveAuxiliaryVoltageStateDescriptor.Instance, 0, 0, 10000, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(ReadyStateDescriptor.Instance, new BooleanStateDetails(ReadyStateDescriptor.Instance));
            m_StateDetailsRegister.Add(ModuleTemperatureStateDescriptor.Instance, new NumericalStateDetails(ModuleTemperatureStateDescriptor.Instance, 0, -100, 100, UnitMeasure.Celsius));
            m_StateDetailsRegister.Add(NegativeBusVoltageStateDescriptor.Instance, new NumericalStateDetails(NegativeBusVoltageStateDescriptor.Instance, 0, -10000, 0, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PositiveBusVoltageStateDescriptor.Instance, new NumericalStateDetails(PositiveBusVoltageStateDescriptor.Instance, 0, 0, 10000, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 15));
            m_StateDetailsRegister.Add(InputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(InputVoltageLevelStateDescriptor.Instance, 0, 0, 15));
            // Enum.GetValues with OfType lists every declared ProtectionType member, so the
            // coercer's set follows the enum without edits here.
            m_StateDetailsRegister.Add(ProtectionStateDescriptor.Instance, new EnumerableStateDetails<ProtectionType>(ProtectionStateDescriptor.Instance, ProtectionType.NoProtection, new EnumerableValueCoercer<ProtectionType>(Enum.GetValues(typeof(ProtectionType)).OfType<ProtectionType>())));
            m_StateDetailsRegister.Add(SignalPresenceStateDescriptor.Instance, new BooleanStateDetails(SignalPresenceStateDescriptor.Instance));
            m_StateDetailsRegister.Add(ChannelMuteStateDescriptor.Instance, new BooleanStateDetails(ChannelMuteStateDescriptor.Instance));
            m_StateDetailsRegister.Add(OutputAttenuationStateDescriptor.Instance, new NumericalChangeableStateDetails(OutputAttenuationStateDescriptor.Instance, 0, -30, 0, 2, 5, UnitMeasure.Decibel));
        }

        /// <summary>
        /// The derived class's version gets "R" appended before reaching the base constructor; for
        /// example, "X" becomes "XR".
        /// </summary>
        public BaseQRModel(string version)
            : base(version + "R")
        {
            // Must be created before the AddInvokePredicate calls below, which would otherwise
            // dereference a null field.
            m_InvokePredicates = new Dictionary<Type, Func<Command, ICommandProducer, bool>>();
            AddInvokePredicate(typeof(GetStatus), Amplifier.CanInvokeGetStatus);
            AddInvokePredicate(typeof(GetMeters), Amplifier.CanInvokeGetMeters);
            AddInvokePredicate(typeof(GetVoltages), Amplifier.CanInvokeGetVoltages);

        }

        #endregion

        #region Methods

        public virtual T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails
        {
            // Throws KeyNotFoundException for an unregistered descriptor and InvalidCastException
            // when the stored details are not a T; TryGetStateDetails avoids both.
            return (T)m_StateDetailsRegister[descriptor];
        }

        public virtual bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails
        {
            IStateDetails outDetails;
            // Succeeds only when the descriptor is registered and its details are of type T; a
            // registered descriptor whose details are some other type also yields false with
            // default(T).
            if (m_StateDetailsRegister.TryGetValue(descriptor, out outDetails) &&
                outDetails is T)
            {
                details = (T)outDetails;
                return true;
            }
            details = default(T);
            return false;
        }

        public override IEntity CreateEntity(Guid? id)
        {
            // Gives the new entity this model and the optional id, so this method creates a
            // QAmplifier whichever derived model calls it.
            return new QAmplifier(this, id);
        }

        public bool AddInvokePredicate(Type commandType, Func<Command, ICommandProducer, bool> predicate)
        {
            // IsAssignableFrom accepts Command itself and any subclass, and returns false for
            // null, so a null commandType also ends in ArgumentException.
            if (!typeof(Command).IsAssignableFrom(commandType))
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            // An existing predicate is kept and false is returned; to replace one, call
            // RemoveInvokePredicate first.
            if (!m_InvokePredicates.ContainsKey(commandType))
            {
                m_InvokePredicates.Add(commandType, predicate);
                return true;
            }
            return false;
        }

        public bool RemoveInvokePredicate(Type commandType)
        {
            // Returns false when no predicate was registered for the type.
            if (!typeof(Command).IsAssignableFrom(commandType))
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            return m_InvokePredicates.Remove(commandType);
        }

        public Func<Command, ICommandProducer, bool> GetInvokePredicate(Type commandType)
        {
            Func<Command, ICommandProducer, bool> predicate;
            // Matches the exact type only, so a predicate registered for a base command type is
            // not found for a subclass; callers must handle the null result.
            if (m_InvokePredicates.TryGetValue(commandType, out predicate))
                return predicate;
            else
                return null;
        }

        #endregion
    }
}
