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
    /// Represents a <see cref="K3DSPModel"/>.
    /// </summary>
    public class K3DSPModel : BaseKDSPModel   
    {

        /// <summary>
        /// Holds the details that defines the behavior of each component of an amplifier.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;


        /// <summary>
        /// Initializes the <see cref="K3DSPModel"/> class.
        /// </summary>
        static K3DSPModel()
        {
            
            // K3DSP
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            // Dictionary.Add throws on a duplicate key, so each descriptor may be registered only
            // once per model.
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 165, 40, 165, 1, 10, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 16, 8, 16, 1, 4, UnitMeasure.Ampere));
            // The figure 165 matches the max output voltage entry above. Keep the two in step when
            // either one changes.
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 165, 10, 165, 1, 5, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 102, 1, UnitMeasure.Ampere));
            // The figure 165 again matches the max output voltage, with a conversion factor of 1.
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 165, 1, UnitMeasure.Volt));
            // Insertion order has no effect on lookup. Only uniqueness of each descriptor matters.
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance,
                new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 106));

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="K3DSPModel"/> class.
        /// </summary>
        public K3DSPModel() :
            base("3")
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
