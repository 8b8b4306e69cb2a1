/*
 * Describes the remote-capable variant of a QTU amplifier model on top of BaseQTUModel, adding
 * state details and per-command invoke predicates. A static register is filled once by the type
 * initializer and shared by every instance and subclass. It maps each state descriptor to the
 * details object that GetStateDetails and TryGetStateDetails return. Each instance also owns a map
 * from command type to predicate, seeded in the constructor with the status, meter and voltage
 * checks from Amplifier and editable later through AddInvokePredicate and RemoveInvokePredicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Common.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DeviceNameStateDescriptor = DalroVio.Audio.Common.Components.Descriptors.DeviceNameStateDescriptor;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using DalroVio.Generic;
namespace DalroVio.Audio.Models.QSeries
{
    public abstract class BaseQTURModel : BaseQTUModel, IRemoteableEntityModel, IEntityModel, IProvideUniqueId, IComponentAwareEntityModel, IProvideStateDetails
    {
        /// <summary>
        /// Static, so every model of this kind sees the same details objects; it is keyed by
        /// descriptor instance, and nothing in this class adds to it after the type initializer.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        /// <summary>
        /// Per-instance map from a Command-derived type to its predicate; it holds at most one
        /// predicate per type, since AddInvokePredicate never replaces an existing entry.
        /// </summary>
        private readonly Dictionary<Type, Func<Command, ICommandProducer, bool>> m_InvokePredicates;

        #region Static stuff

        static BaseQTURModel()
        {
            // Dictionary.Add throws on a repeated key, so registering the same descriptor twice
            // here would make the type initializer fail and leave the class unusable.
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MainsPresenceStateDescriptor.Instance, new BooleanStateDetails(MainsPresenceStateDescriptor.Instance));
            m_StateDetailsRegister.Add(OnOffSoftwareStateDescriptor.Instance, new BooleanStateDetails(OnOffSoftwareStateDescriptor.Instance, true));
            // The device name details are given the string "None" alongside the descriptor.
            m_StateDetailsRegister.Add(DeviceNameStateDescriptor.Instance, new StateDetails<string>(DeviceNameStateDescriptor.Instance, "None"));
            m_StateDetailsRegister.Add(ClockActiveStateDescriptor.Instance, new BooleanStateDetails(ClockActiveStateDescriptor.Instance));
            // Voltage entries come in mirrored pairs: negative ones pass 0, -10000, 0 and positive
            // ones pass 0, 0, 10000, all in volts, so zero sits at one end of each span.
            m_StateDetailsRegister.Add(NegativeAuxiliaryVoltageStateDescriptor.Instance, new NumericalStateDetails(NegativeAuxiliaryVoltageStateDescriptor.Instance, 0d, -10000d, 0d, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PositiveAuxiliaryVoltageStateDescriptor.Instance, new NumericalStateDetails(PositiveAuxiliaryVoltageStateDescriptor.Instance, 0d, 0d, 10000d, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(ReadyStateDescriptor.Instance, new BooleanStateDetails(ReadyStateDescriptor.Instance));
            m_StateDetailsRegister.Add(ModuleTemperatureStateDescriptor.Instance, new NumericalStateDetails(ModuleTemperatureStateDescriptor.Instance, 0d, -100d, 100d, Globalization.UnitMeasure.Celsius));
            m_StateDetailsRegister.Add(NegativeBusVoltageStateDescriptor.Instance, new NumericalStateDetails(NegativeBusVoltageStateDescriptor.Instance, 0d, -10000d, 0d, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PositiveBusVoltageStateDescriptor.Instance, new NumericalStateDetails(PositiveBusVoltageStateDescriptor.Instance, 0d, 0d, 10000d, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 15));
            m_StateDetailsRegister.Add(InputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(InputVoltageLevelStateDescriptor.Instance, 0, 0, 15));
            // The allowed protection values are read from the enum with Enum.GetValues, so a
            // member added to ProtectionType is accepted here without a change; NoProtection is
            // passed first.
            m_StateDetailsRegister.Add(ProtectionStateDescriptor.Instance, new EnumerableStateDetails<ProtectionType>(ProtectionStateDescriptor.Instance, ProtectionType.NoProtection, new EnumerableValueCoercer<ProtectionType>(Enum.GetValues(typeof(ProtectionType)).OfType<ProtectionType>())));
            m_StateDetailsRegister.Add(SignalPresenceStateDescriptor.Instance, new BooleanStateDetails(SignalPresenceStateDescriptor.Instance));
            m_StateDetailsRegister.Add(ChannelMuteStateDescriptor.Instance, new BooleanStateDetails(ChannelMuteStateDescriptor.Instance));
            // Attenuation is the only entry built as changeable numeric details; it takes two
            // extra numbers, 2 and 5, after the 0, -30, 0 decibel values.
            m_StateDetailsRegister.Add(OutputAttenuationStateDescriptor.Instance, new NumericalChangeableStateDetails(OutputAttenuationStateDescriptor.Instance, 0d, -30d, 0d, 2d, 5d, Globalization.UnitMeasure.Decibel));
        }

        #endregion

        /// <summary>
        /// Read-only for callers; changes must go through AddInvokePredicate and
        /// RemoveInvokePredicate, so their type checks apply.
        /// </summary>
        public ReadOnlyDictionary<Type, Func<Command, ICommandProducer, bool>> InvokePredicates => m_InvokePredicates.AsReadOnly();

        /// <summary>
        /// Gets the textual description of this <see cref="BaseQTUModel">model</see>
        /// </summary>
        public override string Description
        {
            get { return "The remoteable highest efficiency solution for professional medium/large PA applications"; }
        }

        public override bool AreEntitiesDetailed
        {
            get { return true; }
        }

        /// <summary>
        /// Gets category name
        /// </summary>
        /// <value>The category.</value>
        public override string Category
        {
            get
            {
                return "QTU Series";
            }
        }

        public override int SortingIndex
        {
            get { return 0; }
        }

        #region Ctor

        /// <summary>
        /// The R suffix is appended before the base constructor sees the version, so "1400" from
        /// QTU1400RModel reaches BaseQTUModel as "1400R". The map must be created before the three
        /// registrations below, which would otherwise hit a null field.
        /// </summary>
        public BaseQTURModel(string version)
            : base(string.Concat(version, "R"))
        {
            m_InvokePredicates = new Dictionary<Type, Func<Command, ICommandProducer, bool>>();
            // Each type is added once to a fresh map, so all three calls return true.
            AddInvokePredicate(typeof(GetStatus), Amplifier.CanInvokeGetStatus);
            AddInvokePredicate(typeof(GetMeters), Amplifier.CanInvokeGetMeters);
            AddInvokePredicate(typeof(GetVoltages), Amplifier.CanInvokeGetVoltages);
        }


        #endregion

        #region IProvideStateDetails members

        public virtual T GetStateDetails<T>(StateDescriptor descriptor)
            where T : IStateDetails
        {
            // A descriptor missing from the register throws KeyNotFoundException, and an entry of
            // another details type throws InvalidCastException; use TryGetStateDetails when either
            // can happen.
            return (T)m_StateDetailsRegister[descriptor];
        }
        public virtual bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details)
            where T : IStateDetails
        {
            IStateDetails registered;

            // False is returned both when the descriptor is unknown and when the registered
            // details are not a T.
            if (m_StateDetailsRegister.TryGetValue(descriptor, out registered))
            {
                if (registered is T)
                {
                    details = (T)registered;
                    return true;
                }
            }

            // Reached on either failure; default(T) is null when T is a reference type.
            details = default(T);
            return false;
        }

        #endregion

        #region IEntityModel members

        /// <summary>
        /// Creates a <see cref="T:IEntity">remote entity</see> for the supplied <see cref="N:Guid">identifier</see>.
        /// </summary>
        /// <param name="id"><see cref="N:Guid">Identifier</see></param>
        /// <returns>Newly created <see cref="IEntity">enyity</see></returns>
        public override IEntity CreateEntity(Guid? id)
        {
            // Every model derived from this class creates a QTUAmplifier unless the subclass
            // overrides this method.
            return new QTUAmplifier(this, id);
        }

        #endregion

        /// <summary>
        /// Adds only: a type that already has a predicate keeps it and false is returned, so
        /// replacing a check needs RemoveInvokePredicate first. A null type also fails the Command
        /// test, because IsAssignableFrom returns false for null, and so raises ArgumentException.
        /// </summary>
        public bool AddInvokePredicate(Type commandType, Func<Command, ICommandProducer, bool> predicate)
        {
            if (!typeof(Command).IsAssignableFrom(commandType))
            {
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            }
            // The type check runs first, so a bad type with a null predicate reports the type.
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            if (!m_InvokePredicates.ContainsKey(commandType))
            {
                m_InvokePredicates.Add(commandType, predicate);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the same type rule as AddInvokePredicate; returns false when nothing was registered
        /// for the type.
        /// </summary>
        public bool RemoveInvokePredicate(Type commandType)
        {
            if (!typeof(Command).IsAssignableFrom(commandType))
            {
                throw new ArgumentException("Specified type is not valid in this context", "commandType");
            }

            return m_InvokePredicates.Remove(commandType);
        }
        /// <summary>
        /// Unlike Add and Remove, this skips the Command type check; any type without an entry,
        /// including a removed default, yields null rather than an exception.
        /// </summary>
        public Func<Command, ICommandProducer, bool> GetInvokePredicate(Type commandType)
        {
            Func<Command, ICommandProducer, bool> predicate;

            if (m_InvokePredicates.TryGetValue(commandType, out predicate))
            {
                return predicate;
            }
            return null;
        }

    }
}
