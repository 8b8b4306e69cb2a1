/*
 * Describes one TSeriesNoDante device model through fixed channel counts, a snapshot model string
 * and three static tables of IStateDetails. The static constructor fills the tables once, and
 * every instance shares them. Each TryExtractStateDetails overload checks its own table first and
 * passes any miss to the base class, so entries here replace series values only for the keys they
 * list. The type-keyed table applies only when the caller passes the matching component type.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.TSeries
{
    /// <summary>
    /// 	The T-602-T602 device model.
    /// </summary>
    public class T602NoDante : TSeriesNoDante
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
                // The model reports two input channels whatever the instance state.
                return 2;
            }
        }
        /// <inheritdoc/>
        public override int NumberOfOutputChannels
        {
            get
            {
                // Two output channels, matching the input count above.
                return 2;
            }
        }
        /// <inheritdoc/>
        public override string SnapshotModel
        {
            get
            {
                // Formats to "T-2-0". The string is built anew on each read, so callers get equal
                // but not identical instances.
                return string.Format("T-{0}-{1}", 2, 0);
            }
        }

        #region Constructors

        /// <summary>
        /// 	Builds a default instance.
        /// </summary>
        static T602NoDante()
        {
            // Collection initializers call Add, so a repeated key would throw while the type
            // initializes, and later uses of the class would fail with
            // TypeInitializationException. Identifiers not listed here go to the base lookup in
            // the single-enum overload.
            m_stateDetailsRegister = new()
            {
                { Enums.StateDetailsMaxSupportedThresholdEnum.MainsCurrent,           new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 15, 0.1, 1, UnitMeasure.Ampere) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxMainsVoltage,        new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 142, 0.1, 1, UnitMeasure.Volt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxMainsVoltageOutput0, new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 142, 0.1, 1, UnitMeasure.Volt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxTemperature,         new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Celsius) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxVoltage,             new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 60, 0.1, 1, UnitMeasure.Volt) },
            };

            // Keyed by the shared descriptor Instance, so a lookup hits only for that object or
            // one equal to it under StateDescriptor's equality. This entry uses the constructor
            // overload that also takes the descriptor itself.
            m_stateDetailsDescriptorRegister = new()
            {
                {
                    Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance,
                    new Audio.Components.Details.NumericalChangeableStateDetails(Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 2, UnitMeasure.Ampere)
                },
            };

            // Only typeof(Way) has overrides here, and only for the current and power clamp
            // thresholds. Any other Type, or any other identifier under Way, falls back to the
            // base type-aware lookup.
            m_stateDetailsOverrideRegister = new Dictionary<Type, Dictionary<Enum, IStateDetails>>()
            {
                {
                    typeof(Way),
                    new Dictionary<Enum, IStateDetails>()
                    {
                        { BaseSignalOutput.StateDetailsEnum.MaxCurrentClampThresholdDb, new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere) },
                        { BaseSignalOutput.StateDetailsEnum.MaxPowerClampThresholdDb,   new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere) },
                    }
                },
            };
        }
        /// <summary>
        /// 	Builds a default instance.
        /// </summary>
        public T602NoDante()
            : base("T602-T602", "602")
        {
        }

        #endregion

        #region Details Methods

        /// <inheritdoc />
        protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails? details)
        {
            // Two-step lookup: first the inner table for the exact Type, then the identifier
            // within it. Because && short-circuits, states is dereferenced only after the outer
            // TryGetValue succeeded. For example, (MaxPowerClampThresholdDb, typeof(Way)) returns
            // the entry registered above, while (MaxVoltageClampThresholdDb, typeof(Way)) misses
            // the inner table and goes to the base.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out Dictionary<Enum, IStateDetails>? states) &&
                states!.TryGetValue(stateDetailsId, out details))
            {
                return true;
            }

            // Reached on either miss. The base call also assigns details, which covers the case
            // where the inner lookup never ran.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }
        /// <inheritdoc />
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // If the local TryGetValue fails it sets details to null, and the base call then
            // overwrites it. On a hit, || skips the base entirely, so a local entry hides any base
            // entry for the same descriptor.
            return
                m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
                base.TryExtractStateDetails(descriptor, out details);
        }
        /// <inheritdoc />
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails? details)
        {
            // Plain identifiers follow the same local-first rule. Enum keys compare by both type
            // and value, so members of different enum types with equal numbers do not collide in
            // this table.
            return
                m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion
    }
}
