/*
 * Pairs two composite point generators, one for magnitude and one for phase, that combine the
 * outputs of other generators. The parameterless constructor builds the magnitude side with the
 * default sum and difference and no special coercion. It builds the phase side with the same sum
 * and difference, but passes every merged value through a coercer that wraps it in degrees.
 * Disposing this object disposes both composites, which then unsubscribe from their child
 * generators.
 */
using System;
using DalroVio.Audio.Common.Filters;
using DalroVio.Generic;

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
    public class CompositeFrequencyResponseGenerator : FrequencyResponseGenerator, IDisposable
    {
        #region Public constructors

        /// <summary>
        /// The static m_PhaseCoercer is initialized before any instance is built, so it is
        /// available in this constructor chain.
        /// </summary>
        public CompositeFrequencyResponseGenerator()
            : this(new CompositePointGenerator(), new CompositePointGenerator(CompositePointGenerator.DefaultMerge, CompositePointGenerator.DefaultUnmerge, m_PhaseCoercer))
        {

        }

        public CompositeFrequencyResponseGenerator(CompositePointGenerator magnitude, CompositePointGenerator phase)
            : base(magnitude, phase)
        {

        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The casts work because the constructors accept only CompositePointGenerator instances,
        /// and those implement IDisposable. The finalizer path passes false and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ((IDisposable)Magnitude).Dispose();
                ((IDisposable)Phase).Dispose();
            }
        }

        ~CompositeFrequencyResponseGenerator()
        {
            Dispose(false);
        }

        #endregion

        #region Private class

        /// <summary>
        /// Wraps each accumulated phase value after every add or subtract, so summed phases stay in
        /// the wrapped degree range.
        /// </summary>
        private class PhaseValueCoercer : ValueCoercer<double>
        {
            public override double Coerce(double value, object parameter)
            {
                return DalroVio.Audio.Common.Filters.Common.WrapDegrees(value);
            }
        }

        #endregion

        #region Static members

        private static readonly PhaseValueCoercer m_PhaseCoercer = new PhaseValueCoercer();

        #endregion
    }
}
