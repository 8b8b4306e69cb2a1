/*
 * Computes a filter's magnitude and phase response at each frequency in FilterCommons.Frequencies
 * and serves them through two nested point generators whose samples come from callbacks into this
 * class. A request picks, under SyncRoot, flat samples, then a per-instance cache built on demand,
 * then a fresh computation, in that priority. Computed curves also go into a static cache keyed by
 * the filter's cache key, so filters with equal keys compute once. Filter changes go between
 * BeginUpdateFrequencyResponsePoints and EndUpdateFrequencyResponsePoints, so both generators
 * raise Points changing and changed and the cache is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Equalizers.PointGenerators
{
    public class EditableFilterFrequencyResponseGenerator : BaseFilterFrequencyResponseGenerator
    {
        /// <summary>
        /// Maps a filter cache key to its magnitude and phase lists; being static, it is shared by
        /// all instances and threads.
        /// </summary>
        private static readonly ThreadSafeCache<CacheKey, Tuple<List<double>, List<double>>> m_sampleGlobalCache;

        private bool m_cacheSamples;
        private IEnumerable<double> m_magnitudePointsCache;
        private IEnumerable<double> m_phasePointsCache;
        private bool m_useFlatSamples;

        static EditableFilterFrequencyResponseGenerator()
        {
            // The argument is 52428800 divided by the frequency count, then by 2 and by 8, in
            // integer arithmetic; with 1000 frequencies it is 52428 / 2 / 8 = 3276.
            m_sampleGlobalCache = new ThreadSafeCache<CacheKey, Tuple<List<double>, List<double>>>((52428800 / FilterCommons.Frequencies.Count) / 2 / 8);
        }

        public EditableFilterFrequencyResponseGenerator(IFilter filter) : base(
            new SimpleFilterPointGenerator(filter),
            new SimpleFilterPointGenerator(filter))
        {
            m_useFlatSamples = false;
            m_cacheSamples = true;
            ArePointsCachesInvalid = true;
            ((SimpleFilterPointGenerator) Magnitude)._InitializeCallback(GetMagnitudeSamples);
            ((SimpleFilterPointGenerator) Phase)._InitializeCallback(GetPhaseSamples);
        }

        #region GetSamples
        private void ComputeSamples(out IEnumerable<double> magnitude, out IEnumerable<double> phase)
        {
            List<double> magnitudeSamples = new List<double>();
            List<double> phaseSamples = new List<double>();
            var filter = (IEditableFilter) ((BaseFilterPointGenerator) Magnitude).Filter;
            CacheKey filterCacheKey = filter.GetCacheKey();

            // The shared cache is checked without the lock, then again after taking the
            // upgradeable read token, since another thread may have added the key in between; only
            // a miss under the token computes and stores.
            if (!m_sampleGlobalCache.TryGet(filterCacheKey, out Tuple<List<double>, List<double>> config))
            {
                using (var tinyLock = m_sampleGlobalCache.Lock.CreateUpgradeableReadToken())
                {
                    tinyLock.Acquire();
                    if (!m_sampleGlobalCache.TryGet(filterCacheKey, out config))
                    {
                        // Each frequency yields one magnitude and one phase sample, so both lists
                        // end with FilterCommons.Frequencies.Count entries in frequency order.
                        IFilterCoefficients fCoefficients = filter.GetCoefficients();
                        for (int i = FilterCommons.Frequencies.Count, j = 0; j < i; ++j)
                        {
                            fCoefficients.GetOutputSamples(FilterCommons.Frequencies[j], out double magnitudeOut, out double phaseOut);
                            magnitudeSamples.Add(magnitudeOut);
                            phaseSamples.Add(phaseOut);
                        }
                        // The lists just built are both stored in the shared cache and returned to
                        // this caller, so the returned sequences must not be modified; cache hits
                        // hand out copies instead.
                        m_sampleGlobalCache.Add(filterCacheKey, new Tuple<List<double>, List<double>>(magnitudeSamples, phaseSamples));
                    }
                    else
                    {
                        magnitudeSamples.AddRange(config.Item1);
                        phaseSamples.AddRange(config.Item2);
                    }
                }
            }
            else
            {
                magnitudeSamples.AddRange(config.Item1);
                phaseSamples.AddRange(config.Item2);
            }

            magnitude = magnitudeSamples;
            phase = phaseSamples;
        }

        private void GetMagnitudeAndPhasePoints(out IEnumerable<double> magnitude, out IEnumerable<double> phase)
        {
            lock (SyncRoot)
            {
                if (m_useFlatSamples)
                {
                    magnitude = FilterCommons.FlatSamples;
                    phase = FilterCommons.FlatSamples;
                }

                else if (m_cacheSamples)
                {
                    // The cache is rebuilt when flagged invalid or when either list was cleared by
                    // InvalidatePointCache.
                    if (ArePointsCachesInvalid || m_magnitudePointsCache == null || m_phasePointsCache == null)
                        BuildCache();
                    magnitude = m_magnitudePointsCache;
                    phase = m_phasePointsCache;
                }

                else
                    ComputeSamples(out magnitude, out phase);
            }
        }

        private IEnumerable<double> GetMagnitudeSamples()
        {
            // Both curves are fetched and the phase discarded; with caching off, each request
            // computes both curves.
            GetMagnitudeAndPhasePoints(out IEnumerable<double> magnitude, out IEnumerable<double> _);
            return magnitude;
        }

        private IEnumerable<double> GetPhaseSamples()
        {
            GetMagnitudeAndPhasePoints(out IEnumerable<double> _, out IEnumerable<double> phase);
            return phase;
        }
        #endregion //GetSamples

        protected object SyncRoot { get; } = new object();
        protected bool ArePointsCachesInvalid { get; private set; }

        public bool CacheSamples
        {
            get => m_cacheSamples;

            set
            {
                if (m_cacheSamples == value)
                    return;

                // The mode flag and the cache change together under SyncRoot, so a concurrent
                // sample request never returns a cache built under the old mode.
                lock (SyncRoot)
                {
                    m_cacheSamples = value;
                    InvalidatePointCache();
                }

                OnPropertyChanged(nameof(CacheSamples), !value, value);
            }
        }

        public bool UseFlatSamples
        {
            get => m_useFlatSamples;

            set
            {
                if (m_useFlatSamples == value)
                    return;

                // Wrapping the switch in Begin/End makes both generators raise Points changing
                // with the old samples and Points changed with the new ones.
                BeginUpdateFrequencyResponsePoints();
                m_useFlatSamples = value;
                OnPropertyChanged(nameof(UseFlatSamples), !value, value);
                EndUpdateFrequencyResponsePoints();
            }
        }

        protected virtual void BuildCache()
        {
            ComputeSamples(out m_magnitudePointsCache, out m_phasePointsCache);
            ArePointsCachesInvalid = false;
        }

        protected virtual void InvalidatePointCache()
        {
            ArePointsCachesInvalid = true;
            m_magnitudePointsCache = null;
            m_phasePointsCache = null;
        }

        #region UpdateFrequencyResponse
        public virtual void BeginUpdateFrequencyResponsePoints()
        {
            ((SimpleFilterPointGenerator) Magnitude)._BeginPointsUpdate();
            ((SimpleFilterPointGenerator) Phase)._BeginPointsUpdate();
        }

        public virtual void EndUpdateFrequencyResponsePoints()
        {
            // The cache is marked invalid before the changed notifications, so a handler reading
            // samples gets values rebuilt from the filter's current state. Begin raises changing
            // while the old cache is still valid, so handlers there read the old values.
            lock (SyncRoot)
            {
                ArePointsCachesInvalid = true;
            }
            ((SimpleFilterPointGenerator) Magnitude)._EndPointsUpdate();
            ((SimpleFilterPointGenerator) Phase)._EndPointsUpdate();
        }

        public void UpdateFrequencyResponsePoints()
        {
            BeginUpdateFrequencyResponsePoints();
            EndUpdateFrequencyResponsePoints();
        }
        #endregion //UpdateFrequencyResponse

        /// <summary>
        /// A point generator whose samples come from the callback given to _InitializeCallback,
        /// which must be set before samples are requested.
        /// </summary>
        protected sealed class SimpleFilterPointGenerator : EditableFilterPointGenerator
        {
            private GetSamplesCallback m_callback;

            public SimpleFilterPointGenerator(IFilter filter) : base(filter) { }

            protected override IEnumerable<double> GetSamples() { return m_callback(); }

            /// <summary>
            /// These let the outer class raise this generator's Points changing and changed
            /// notifications around a recomputation.
            /// </summary>
            public void _BeginPointsUpdate() { OnPropertyChanging("Points"); }

            public void _EndPointsUpdate() { OnPropertyChanged("Points"); }

            public void _InitializeCallback(GetSamplesCallback callback)
            {
                if (callback == null)
                    throw new ArgumentNullException(nameof(callback));
                m_callback = callback;
            }

            public delegate IEnumerable<double> GetSamplesCallback();
        }
    }
}
