/*
 * Builds a frequency response from two composite point generators, one for magnitude and one for
 * phase. Phase values are passed through a shared coercer that wraps degrees. Disposing the
 * response also disposes both generators.
 */
using System;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Generic;

namespace DalroVio.Audio.Common.Equalizers.PointGenerators
{
    public class CompositeFrequencyResponseGenerator : FrequencyResponseGenerator
    {
        #region Members
        /// <summary>
        /// Static and stateless, so one instance serves every response created.
        /// </summary>
        private static readonly PhaseValueCoercer m_phaseCoercer = new PhaseValueCoercer();
        #endregion

        #region Constructors
        public CompositeFrequencyResponseGenerator()
            : this(new CompositePointGenerator(), new CompositePointGenerator(CompositePointGenerator.DefaultMerge, CompositePointGenerator.DefaultUnmerge, m_phaseCoercer))
        {
        }

        public CompositeFrequencyResponseGenerator(CompositePointGenerator magnitude, CompositePointGenerator phase)
            : base(magnitude, phase)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each generator is disposed only if it implements IDisposable, before the base class
        /// releases its own resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            (Magnitude as IDisposable)?.Dispose();
            (Phase as IDisposable)?.Dispose();
            
            base.DisposeManagedResources();
        }
        #endregion

        #region Nested Types
        private class PhaseValueCoercer : ValueCoercer<double>
        {
            /// <summary>
            /// The parameter is ignored; each value is passed through Common.WrapDegrees.
            /// </summary>
            public override double Coerce(double value, object parameter)
            {
                return Filters.Helpers.Common.WrapDegrees(value);
            }
        }
        #endregion
    }
}
