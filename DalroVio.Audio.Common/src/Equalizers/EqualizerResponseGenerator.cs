/*
 * Keeps a shared curve up to date with the equalizer's latest response. The curve lives in the
 * provider's LastEqCurves, keyed by the equalizer's UniqueId. Whenever this generator's Magnitude
 * or Phase raises "Points", updateCurvePoints fetches the curve for the current id, creating it if
 * absent. It then sets the magnitude and phase points from the equalizer's
 * FrequencyResponseGenerator, plus a default coherence derived from the magnitude points. When the
 * UniqueId changes, the curve under the previous id is removed and disposed before one is filled
 * under the new id; disposal removes the curve for the last id the same way.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Extensions;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Audio.Common.Equalizers
{
    public class EqualizerResponseGenerator : CompositeFrequencyResponseGenerator
    {
        public IProvideCustomCurves CustomCurvesProvider
        {
            get;
            private set;
        }

        public EqualizerResponseGenerator(IEqualizer equalizer) 
        {
            CustomCurvesProvider = Caliburn.Micro.IoC.Get<IProvideCustomCurves>();
            m_eq = equalizer;
            // The id is remembered separately because, once UniqueId changes, the equalizer no
            // longer reports the key the old curve was stored under.
            m_lastUniqueId = m_eq.UniqueId;
            m_eq.PropertyChanged += m_eq_PropertyChanged;
            Magnitude.PropertyChanged += Generator_PropertyChanged;
            Phase.PropertyChanged += Generator_PropertyChanged;
        }

        void Generator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Points")
            {
                updateCurvePoints();
            }
        }

        void m_eq_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "UniqueId")
            {
                // Must run before m_lastUniqueId is overwritten, or the old entry could no longer
                // be found and would stay in LastEqCurves.
                clearLastCurve();
                m_lastUniqueId = m_eq.UniqueId;
                updateCurvePoints();
            }
        }

        private void clearLastCurve()
        {
            var id = m_lastUniqueId;
            // A null id was never used as a key, so there is nothing to remove.
            if (id == null)
                return;

            IBaseCurve curve;

            var eqCurves = CustomCurvesProvider.LastEqCurves;

            // The lookup and the removal happen under one token, so the entry found is the one
            // removed.
            using (var readToken = eqCurves.Lock.CreateUpgradeableReadToken())
            {
                readToken.Acquire();

                if (!eqCurves.TryGetValue(id, out curve))
                    return;

                eqCurves.Remove(id);
            }

            // The curve is disposed after the lock is released and only when an entry was actually
            // found and removed.
            curve.Dispose();
        }

        private void updateCurvePoints()
        {
            var eq = m_eq;

            // m_eq is set to null during dispose, so a late Points event does nothing.
            if (eq == null)
                return;

            var locId = eq.UniqueId;

            // Without an id there is no key to store a curve under.
            if (locId == null)
                return;

            IBaseCurve curve;

            var eqCurves = CustomCurvesProvider.LastEqCurves;

            using (var readToken = eqCurves.Lock.CreateUpgradeableReadToken())
            {
                readToken.Acquire();

                if (!eqCurves.TryGetValue(locId, out curve))
                {
                    //try create it
                    curve = new BaseCurve();
                    // The new curve is empty until SetPoints below fills it.
                    eqCurves.Add(locId, curve);
                }
            }

            // Points are set outside the dictionary lock; only the lookup and insertion need it.
            curve.SetPoints(eq.FrequencyResponseGenerator.Magnitude.Points,
                                                 eq.FrequencyResponseGenerator.Phase.Points,
                                                 CurvesMath.DefaultCoherence(eq.FrequencyResponseGenerator.Magnitude.Points));
            
        }

        protected override void DisposeManagedResources()
        {
            Magnitude.PropertyChanged -= Generator_PropertyChanged;
            Phase.PropertyChanged -= Generator_PropertyChanged;
            m_eq.PropertyChanged -= m_eq_PropertyChanged;

            // Cleared before clearLastCurve so that any Points event arriving from here on returns
            // early instead of recreating the entry.
            m_eq = null;

            clearLastCurve();

            base.DisposeManagedResources();
        }

        private IEqualizer m_eq;
        private string m_lastUniqueId;
    }
}
