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
    /// Represents a <see cref="K2DSPModel"/>.
    /// </summary>
    public class K2DSPModel : BaseKDSPModel   
    {

        /// <summary>
        /// Holds the details that defines the behavior of each component of an amplifier.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;


        /// <summary>
        /// Initializes the <see cref="K2DSPModel"/> class.
        /// </summary>
        static K2DSPModel()
        {
            
            // K2DSP
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            // Dictionary.Add throws on a duplicate key, so each descriptor may be registered only
            // once per model.
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 140, 40, 140, 1, 10, UnitMeasure.Volt));
            // K2DSP and K3DSP share the figures 16, 8, 16, 1, 4 here. The other models use 32, 15,
            // 32, 1, 5.
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance,
                new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 16, 8, 16, 1, 4, UnitMeasure.Ampere));
            // The figure 140 matches the max output voltage entry above. Keep the two in step when
            // either one changes.
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 140, 10, 140, 1, 5, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 102, 1, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance,
                new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 106));
            // The figure 140 again matches the max output voltage, with a conversion factor of 1.
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 140, 1, UnitMeasure.Volt));

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="K2DSPModel"/> class.
        /// </summary>
        public K2DSPModel() :
            base("2")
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
