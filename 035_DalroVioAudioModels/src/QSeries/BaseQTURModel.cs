namespace DalroVio.Audio.Models.QSeries
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DalroVio.Audio.Common.Models;
    using DalroVio.Audio.Models.Components.Descriptors;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Common.Commands;
    using DalroVio.Collections.ObjectModel;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Extensions;
    using DalroVio.Generic;
    using DalroVio.Globalization;

    /// <summary>
    /// Remote-controllable QTU model. It keeps its own static state table, separate from
    /// BaseQRModel's, so a change made to one table is not seen by the other.
    /// </summary>
    public abstract class BaseQTURModel : BaseQTUModel, IRemoteableEntityModel, IProvideStateDetails
    {
        #region Fields

        private readonly Dictionary<Type, Func<Command, ICommandProducer, bool>> m_InvokePredicates;
        /// <summary>
        /// Shared by every model deriving from this class and filled once by the static
        /// constructor.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Properties

        public ReadOnlyDictionary<Type, Func<Command, ICommandProducer, bool>> InvokePredicates
        {
            get { return m_InvokePredicates.AsReadOnly(); }
        }

        public override string Description
        {
            get
            {
                return "The remoteable highest efficiency solution for professional medium/large PA applications";
            }
        }

        public override bool AreEntitiesDetailed
        {
            get { return true; }
        }

        public override string Category
        {
            get { return "QTU Series"; }
        }

        public override int SortingIndex
        {
            get { return 0; }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// A duplicate descriptor here makes Dictionary.Add throw, which fails type initialization.
        /// Negative rails range from -10000 to 0 and positive rails from 0 to 10000.
        /// </summary>
        static BaseQTURModel()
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
            // Every declared ProtectionType value is accepted, so new enum members are covered
            // automatically.
            m_StateDetailsRegister.Add(ProtectionStateDescriptor.Instance, new EnumerableStateDetails<ProtectionType>(ProtectionStateDescriptor.Instance, ProtectionType.None, new EnumerableValueCoercer<ProtectionType>(Enum.GetValues(typeof(ProtectionType)).OfType<ProtectionType>())));
            m_StateDetailsRegister.Add(SignalPresenceStateDescriptor.Instance, new BooleanStateDetails(SignalPresenceStateDescriptor.Instance));
            m_StateDetailsRegister.Add(ChannelMuteStateDescriptor.Instance, new BooleanStateDetails(ChannelMuteStateDescriptor.Instance));
            // Attenuation runs from -30 to 0 dB with a default of 0.
            m_StateDetailsRegister.Add(OutputAttenuationStateDescriptor.Instance, new NumericalChangeableStateDetails(OutputAttenuationStateDescriptor.Instance, 0, -30, 0, 2, 5, UnitMeasure.Decibel));
        }        

        /// <summary>
        /// The "R" suffix is added before BaseQTUModel prefixes "TU", so "X" ends as "TUXR".
        /// </summary>
        public BaseQTURModel(string version)
            : base(version + "R")
        {
            // Created before the predicate registrations below, which read it.
            m_InvokePredicates = new Dictionary<Type, Func<Command, ICommandProducer, bool>>();
            AddInvokePredicate(typeof(GetStatus), Amplifier.CanInvokeGetStatus);
            AddInvokePredicate(typeof(GetMeters), Amplifier.CanInvokeGetMeters);
            AddInvokePredicate(typeof(GetVoltages), Amplifier.CanInvokeGetVoltages);
        }

        #endregion

        #region Methods

        public virtual T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails
        {
            // Throws for an unregistered descriptor or when T does not match the stored type.
            return (T)m_StateDetailsRegister[descriptor];
        }

        /// <summary>
        /// Returns false with default(T) for both a missing descriptor and a type mismatch.
        /// </summary>
        public virtual bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails
        {
            IStateDetails outDetails;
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
            return new QTUAmplifier(this, id);
        }

        /// <summary>
        /// Returns false when a predicate for this command type already exists; the existing one is
        /// kept.
        /// </summary>
        public bool AddInvokePredicate(Type commandType, Func<Command, ICommandProducer, bool> predicate)
        {
            if (!typeof(Command).IsAssignableFrom(commandType))
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            if (!m_InvokePredicates.ContainsKey(commandType))
            {
                m_InvokePredicates.Add(commandType, predicate);
                return true;
            }
            return false;
        }

        public bool RemoveInvokePredicate(Type commandType)
        {
            if (!typeof(Command).IsAssignableFrom(commandType))
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            return m_InvokePredicates.Remove(commandType);
        }

        /// <summary>
        /// Null means no predicate is registered, because Add rejects null predicates.
        /// </summary>
        public Func<Command, ICommandProducer, bool> GetInvokePredicate(Type commandType)
        {
            Func<Command, ICommandProducer, bool> predicate;
            if (m_InvokePredicates.TryGetValue(commandType, out predicate))
                return predicate;
            else
                return null;
        }


        #endregion
    }
}
