/*
 * Describes a TSeriesNoDante model with two input and two output channels, a fixed snapshot string
 * and three static tables of IStateDetails. The static constructor builds the tables once, and
 * every instance shares them. Lookups by identifier, by descriptor, and by identifier plus
 * component type each check the matching table first and defer to the base class on a miss. Its
 * type-keyed table overrides four clamp thresholds for Way, two more than T602NoDante lists.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.TSeries
{
    /// <summary>
    /// 	The T-902-T902 device model.
    /// </summary>
    public class T902NoDante : TSeriesNoDante
    {
        #region StateDetails

        /// <summary>
        /// 	The register containing the <see cref="IStateDetails" />
        /// 	for each defined <see cref="StateDescriptor" />.
        /// </summary>
        static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// 	Contains the state context's definitions for all
        /// 	the under-estimated properties.
        /// </summary>
        static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister;
        /// <summary>
        /// 	The register containing the <see cref="IStateDetails" />
        /// 	for each defined domian-event type.
        /// </summary>
        static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        /// <inheritdoc/>
        public override int NumberOfInputChannels
        {
            get
            {
                // Both channel counts are constants, independent of any instance state.
                return 2;
            }
        }
        /// <inheritdoc/>
        public override int NumberOfOutputChannels
        {
            get
            {
                // Matches the input count of two.
                return 2;
            }
        }
        /// <inheritdoc/>
        public override string SnapshotModel
        {
            get
            {
                // Formats to "T-2-4". This differs from T602NoDante's "T-2-0" even though both
                // report two input and two output channels.
                return string.Format("T-{0}-{1}", 2, 4);
            }
        }

        #region Constructors

        /// <summary>
        /// 	Builds a default instance.
        /// </summary>
        static T902NoDante()
        {
            // This model has higher mains voltage bounds than the T602, 175 against 142, and the
            // same mains current, temperature and voltage maxima. Identifiers not listed fall back
            // to the series defaults.
            m_stateDetailsRegister = new()
            {
                { Enums.StateDetailsMaxSupportedThresholdEnum.MainsCurrent,           new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 15, 0.1, 1, UnitMeasure.Ampere) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxMainsVoltage,        new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 175, 0.1, 1, UnitMeasure.Volt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxMainsVoltageOutput0, new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 175, 0.1, 1, UnitMeasure.Volt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxTemperature,         new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Celsius) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxVoltage,             new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 60, 0.1, 1, UnitMeasure.Volt) },
            };

            // Same single descriptor entry as T602NoDante and T604NoDante. Keeping it local means
            // the base table is never consulted for MaxMainsCurrentStateDescriptor.Instance.
            m_stateDetailsDescriptorRegister = new()
            {
                {
                    Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance,
                    new Audio.Components.Details.NumericalChangeableStateDetails(Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 2, UnitMeasure.Ampere)
                },
            };

            // Target-typed new() takes the outer dictionary type from the field and the inner
            // table type from the outer value type. The voltage entries use Volt and the power and
            // current entries use Ampere. A duplicate identifier in the inner initializer would
            // throw during type initialization.
            m_stateDetailsOverrideRegister = new()
            {
                {
                    typeof(Way),
                    new()
                    {
                        { BaseSignalOutput.StateDetailsEnum.MaxVoltageClampThresholdDb,       new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt) },
                        { BaseSignalOutput.StateDetailsEnum.MaxAutoVoltageClampThresholdDb,   new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 170, 0.01, 5, UnitMeasure.Volt) },
                        { BaseSignalOutput.StateDetailsEnum.MaxPowerClampThresholdDb,         new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere) },
                        { BaseSignalOutput.StateDetailsEnum.MaxCurrentClampThresholdDb,       new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere) },
                    }
                },
            };
        }
        /// <summary>
        /// 	Builds a default instance.
        /// </summary>
        public T902NoDante()
            : base("T902-T902", "902")
        {
        }

        #endregion

        #region Details Methods

        /// <inheritdoc />
        protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails? details)
        {
            // Type keys match by exact equality, so a subclass of Way does not find these
            // overrides and goes to the base. For example, (MaxAutoVoltageClampThresholdDb,
            // typeof(Way)) succeeds here, while the same pair on T602NoDante falls through to its
            // base.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out Dictionary<Enum, IStateDetails>? states) &&
                states!.TryGetValue(stateDetailsId, out details))
            {
                return true;
            }

            // Covers both misses: a Type with no table here, or Way with an identifier outside the
            // four listed.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }
        /// <inheritdoc />
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // The descriptor lookup mirrors the identifier one: the local table wins, and the base
            // answers otherwise.
            return
                m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
                base.TryExtractStateDetails(descriptor, out details);
        }
        /// <inheritdoc />
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails? details)
        {
            // For a key such as MaxMainsVoltage this returns the local entry, so any base
            // definition for it is never read.
            return
                m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion
    }
}
