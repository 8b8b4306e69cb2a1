namespace DalroVio.Audio.Models.KDSPSeries
{

    using DalroVio.Entities.Components;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Components.Descriptors;
    using DalroVio.Audio.Models.Components.Descriptors;
    using DalroVio.Audio.Common.Equalizers;
    using DalroVio.Audio.Models.Components.Details;
    using System.Collections.Generic;
    using DalroVio.Globalization;

    /// <summary>
    /// Represents a <see cref="K4DSPModel"/>.
    /// </summary>
    public class K4DSPModel : BaseKDSPModel   
    {

        /// <summary>
        /// Holds the details that defines the behavior of each component of an amplifier.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;


        /// <summary>
        /// Initializes the <see cref="K4DSPModel"/> class.
        /// </summary>
        static K4DSPModel()
        {

            // K4DSP
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            // This model registers no output current or output voltage entries, so lookups for
            // those descriptors always go to the series defaults.
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 125, 40, 125, 1, 10, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
            // The figure 125 matches the max output voltage entry above. Keep the two in step when
            // either one changes.
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 125, 10, 125, 1, 5, UnitMeasure.Volt));
            // The top figure here is 128, which is the highest level figure in the series.
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance,
                new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 128));

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="K4DSPModel"/> class.
        /// </summary>
        public K4DSPModel() :
            base("4")
        {
        }
        

        /// <summary>
        /// Retrieves the <see cref="IStateDetails"/>, if any, that is shared between all instances of the same component.
        /// </summary>
        /// <param name="descriptor">The <see cref="StateDescriptor"/> of the component.</param>
        /// <param name="details">The <see cref="IStateDetails"/> related to a component.</param>
        /// <returns><c>True</c> if details were found; <c>false</c> otherwise.</returns>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The register is checked first and the base only on a miss. Here that also covers
            // output current and output voltage, which this model leaves to the base.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

    }

}
