/*
 * Describes a TSeriesNoDante model whose specific values live in two static tables, filled once by
 * the static constructor and shared by all instances. It overrides the snapshot string and the
 * descriptor-based and identifier-based lookups, each of which tries its own table before the base
 * class. Channel counts and the type-aware lookup are left to TSeriesNoDante.
 */
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.TSeries
{
    /// <summary>
    /// 	The T-604-T604 device model.
    /// </summary>
    public class T604NoDante : TSeriesNoDante
    {
        #region StateDetails

        /// <summary>
        /// 	The register containing the <see cref="IStateDetails" />
        /// 	for each defined <see cref="StateDescriptor" />.
        /// </summary>
        static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// 	The register containing the <see cref="IStateDetails" />
        /// 	for each defined domian-event type.
        /// </summary>
        static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        /// <inheritdoc/>
        public override string SnapshotModel
        {
            get
            {
                // Formats to "T-4-2" and is rebuilt on every read.
                return string.Format("T-{0}-{1}", 4, 2);
            }
        }

        #region Constructors

        /// <summary>
        /// 	Builds a default instance.
        /// </summary>
        static T604NoDante()
        {
            // Same five identifiers as T602NoDante, but with 2000 instead of 4000 for
            // MaxTemperature and 30 instead of 60 for MaxVoltage. A repeated key here would throw
            // during type initialization.
            m_stateDetailsRegister = new()
            {
                { Enums.StateDetailsMaxSupportedThresholdEnum.MainsCurrent,           new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 15, 0.1, 1, UnitMeasure.Ampere) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxMainsVoltage,        new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 142, 0.1, 1, UnitMeasure.Volt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxMainsVoltageOutput0, new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 142, 0.1, 1, UnitMeasure.Volt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxTemperature,         new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Celsius) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.MaxVoltage,             new Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt) },
            };

            // A single entry keyed by the shared descriptor Instance; every other descriptor
            // resolves through the base.
            m_stateDetailsDescriptorRegister = new()
            {
                {
                    Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance,
                    new Audio.Components.Details.NumericalChangeableStateDetails(Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 2, UnitMeasure.Ampere)
                },
            };
        }
        /// <summary>
        /// 	Builds a default instance.
        /// </summary>
        public T604NoDante()
            : base("T604-T604", "604")
        {
        }

        #endregion

        #region Details Methods

        /// <inheritdoc />
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // A hit in the local table ends the lookup, so this entry hides any base entry for the
            // same descriptor. On a miss, details is reset and then set by the base call.
            return
                m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
                base.TryExtractStateDetails(descriptor, out details);
        }
        /// <inheritdoc />
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails? details)
        {
            // TSeriesNoDante answers identifiers that are not in the five-entry table, and its
            // boolean is returned unchanged.
            return
                m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion
    }
}
