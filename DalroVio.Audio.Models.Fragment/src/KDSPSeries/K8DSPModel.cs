/*
 * Supplies per-state details for one KDSP model: a static register maps six state descriptors to
 * changeable numeric, conversion-factor or discrete detail objects, and every instance shares it.
 * The register is filled once in the static constructor. TryExtractStateDetails reads it before
 * falling back to the base class, so an entry here overrides any base entry for the same
 * descriptor.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// The <see cref="K8DSPModel"/> class.
    /// </summary>
    public class K8DSPModel : BaseKDSPModel
    {
        #region Private fields

        /// <summary>
        /// The internal pairs register for <see cref="StateDescriptor"/> vs <see cref="IStateDetails"/>
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Constructor & destructor

        /// <summary>
        /// Initializes the <see cref="K8DSPModel"/> class.
        /// </summary>
        static K8DSPModel()
        {
            // The static constructor runs once before the type is first used, so the register is
            // complete before any instance can query it.
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            // Dictionary.Add throws on a duplicate key, so each descriptor may be registered only
            // once here; a repeat would make the type initializer fail and leave the class
            // unusable.
            m_StateDetailsRegister.Add(
                MaxOutputVoltageStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    MaxOutputVoltageStateDescriptor.Instance,
                    169,
                    40,
                    169,
                    1,
                    10,
                    UnitMeasure.Volt
                )
             );
            m_StateDetailsRegister.Add(
                MaxMainsCurrentStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    MaxMainsCurrentStateDescriptor.Instance,
                    32,
                    15,
                    32,
                    1,
                    5,
                    UnitMeasure.Ampere
                )
            );
            m_StateDetailsRegister.Add(
              PeakLimiterThresholdStateDescriptor.Instance,
              new NumericalChangeableStateDetails(
                  PeakLimiterThresholdStateDescriptor.Instance,
                  169,
                  10,
                  169,
                  1,
                  5,
                  UnitMeasure.Volt
              )
            );
            // The output-current and output-voltage readings use the conversion-factor details
            // type rather than the changeable one; their positional arguments are interpreted by
            // that type.
            m_StateDetailsRegister.Add(
              OutputCurrentStateDescriptor.Instance,
              new NumericalStateDetailsWithConversionFactor(
                  OutputCurrentStateDescriptor.Instance,
                  0.0d,
                  0.0d,
                  125,
                  0.82,
                  UnitMeasure.Ampere
              )
            );
            // The second argument is passed as default, the default value of that parameter's
            // type.
            m_StateDetailsRegister.Add(
               OutputVoltageLevelStateDescriptor.Instance,
               new DiscreteStateDetails(
                  OutputVoltageLevelStateDescriptor.Instance,
                  default,
                  0,
                  127
              )
            );
            m_StateDetailsRegister.Add(
               OutputVoltageStateDescriptor.Instance,
               new NumericalStateDetailsWithConversionFactor(
                  OutputVoltageStateDescriptor.Instance,
                  0.0d,
                  0.0d,
                  180,
                  1.04,
                  UnitMeasure.Volt
              )
            );
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="K8DSPModel"/> class.
        /// </summary>
        public K8DSPModel() : base("8")
        {

        }
        #endregion

        #region BaseKDSPModel

        /// <inheritdoc/>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits, so the base class is asked only when this register has no
            // entry. On a miss, TryGetValue sets details to its default, and the base call then
            // overwrites it with its own result.
            return
                m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
                base.TryExtractStateDetails(descriptor, out details);
        }

        #endregion
    }
}
