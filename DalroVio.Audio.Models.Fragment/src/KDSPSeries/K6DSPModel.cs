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
    /// Represents a <see cref="K6DSPModel"/>.
    /// </summary>
    public class K6DSPModel : BaseKDSPModel   
    {

        /// <summary>
        /// Holds the details that defines the behavior of each component of an amplifier.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;


        /// <summary>
        /// Initializes the <see cref="K6DSPModel"/> class.
        /// </summary>
        static K6DSPModel()
        {

            // K6DSP
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            // Dictionary.Add throws on a duplicate key, so each descriptor may be registered only
            // once per model.
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 153, 40, 153, 1, 10, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
            // The figure 153 matches the max output voltage entry above. Keep the two in step when
            // either one changes.
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 153, 10, 153, 1, 5, UnitMeasure.Volt));
            // The conversion factor is 0.82 here, not 1.
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 125, 0.82, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance,
                new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 127));
            // The figure 161 is above the max output voltage of 153, and the factor is 1.04.
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 161, 1.04, UnitMeasure.Volt));

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="K6DSPModel"/> class.
        /// </summary>
        public K6DSPModel() :
            base("6")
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
            // The model's own register is checked first, and || stops at the first hit, so an
            // entry here hides the series default for the same descriptor. The base is asked only
            // when this model has no entry.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

    }

}
