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
    /// Represents a <see cref="K10DSPModel"/>.
    /// </summary>
    public class K10DSPModel : BaseKDSPModel   
    {

        /// <summary>
        /// Holds the details that defines the behavior of each component of an amplifier.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;


        /// <summary>
        /// Initializes the <see cref="K10DSPModel"/> class.
        /// </summary>
        static K10DSPModel()
        {

            // K10DSP
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            // Dictionary.Add throws on a duplicate key, so each descriptor may be registered only
            // once. A second entry for the same descriptor would make the static constructor fail
            // and the type unusable.
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 200, 40, 200, 1, 10, UnitMeasure.Volt));
            // The mains current entry uses the figures 32, 15, 32, which K4DSP and K6DSP also use.
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
            // The figure 200 matches the max output voltage entry above. Keep the two in step when
            // either one changes.
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 200, 10, 200, 1, 5, UnitMeasure.Volt));
            // This is one of only two entries in the series with a conversion factor other than 1
            // (0.84). The other is K6DSP.
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 125, 0.84, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance,
                new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 127));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 190, 0.91, UnitMeasure.Volt));

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="K10DSPModel"/> class.
        /// </summary>
        public K10DSPModel() :
            base("10")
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
