/*
 * Computes an editable filter's magnitude and phase responses together at every frequency in
 * FilterCommons.Frequencies. It serves them to two nested point generators through callbacks that
 * the constructor installs. Each generator's GetSamples calls GetMagnitudeAndPhasePoints, which,
 * under a per-instance lock, returns flat samples, a cached pair or a fresh computation. A fresh
 * computation first consults a static cache shared by all instances and keyed by the filter's
 * cache key. Callers bracket filter edits with BeginUpdateFrequencyResponsePoints and
 * EndUpdateFrequencyResponsePoints, which raise Points notifications on both generators and mark
 * the instance cache stale.
 */
namespace DalroVio.Audio.Common.Equalizers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using DalroVio.Audio.Common.Filters;
    using DalroVio.Audio.Common.Interfaces;

    public sealed class EditableFilterFrequencyResponseGenerator : BaseFilterFrequencyResponseGenerator
    {
        /// <summary>
        /// Guards the instance cache fields and the mode flags while samples are computed; it is
        /// not held while events are raised.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Any change discards both cached lists and marks them invalid, so the next read
        /// recomputes; the notification is raised as "UsePointsCache" after the lock is released.
        /// </summary>
        public bool CacheSamples
        {
            get
            {
                return m_CacheSamples;
            }
            set
            {
                if (m_CacheSamples != value)
                {
                    lock (m_SyncRoot)
                    {
                        m_CacheSamples = value;
                        m_ArePointsCachesInvalid = true;
                        m_MagnitudePointsCache = null;
                        m_PhasePointsCache = null;
                    }

                    this.OnPropertyChanged<Boolean>("UsePointsCache", oldValue: !value, newValue: value);
                }
            }
        }

        /// <summary>
        /// Wrapped in begin/end, so both generators raise Points changing before the switch and
        /// changed after it, with the cache marked invalid in between.
        /// </summary>
        public bool UseFlatSamples
        {
            get
            {
                return m_UseFlatSamples;
            }
            set
            {
                if (m_UseFlatSamples != value)
                {
                    this.BeginUpdateFrequencyResponsePoints();
                    m_UseFlatSamples = value;
                    this.OnPropertyChanged<Boolean>("UseFlatSamples", oldValue: !value, newValue: value);
                    this.EndUpdateFrequencyResponsePoints();
                }
            }
        }

        /// <summary>
        /// Set by EndUpdateFrequencyResponsePoints and by caching changes; cleared only after a
        /// recompute.
        /// </summary>
        private bool m_ArePointsCachesInvalid;
        private bool m_CacheSamples;
        private System.Collections.Generic.IEnumerable<double> m_MagnitudePointsCache;
        private System.Collections.Generic.IEnumerable<double> m_PhasePointsCache;
        private bool m_UseFlatSamples;
        /// <summary>
        /// Shared by all instances and guarded by m_sampleGlobalCacheLock; it maps a filter cache
        /// key to its magnitude and phase lists.
        /// </summary>
        private static readonly Dictionary<DalroVio.CacheKey, Tuple<List<double>, List<double>>> m_sampleGlobalCache = new Dictionary<DalroVio.CacheKey, Tuple<List<double>, List<double>>>();
        private static readonly object m_sampleGlobalCacheLock = new object();

        /// <summary>
        /// Both generators wrap the same filter. The callbacks must be installed before any sample
        /// read, because the nested GetSamples invokes its callback directly.
        /// </summary>
        public EditableFilterFrequencyResponseGenerator(IFilter filter)
            : base(new SimpleFilterPointGenerator(filter), new SimpleFilterPointGenerator(filter))
        {
            this.m_UseFlatSamples = false;
            this.m_CacheSamples = true;
            this.m_ArePointsCachesInvalid = true;

            SimpleFilterPointGenerator magnitude = (SimpleFilterPointGenerator)this.Magnitude;
            magnitude._InitializeCallback(this.GetMagnitudeSamples);

            SimpleFilterPointGenerator phase = (SimpleFilterPointGenerator)this.Phase;
            phase._InitializeCallback(this.GetPhaseSamples);
        }

        /// <summary>
        /// Produces both series and keeps only magnitude; with caching on, the phase read that
        /// follows reuses the same cached pair.
        /// </summary>
        private IEnumerable<double> GetMagnitudeSamples()
        {
            IEnumerable<double> magnitude, phase;
            this.GetMagnitudeAndPhasePoints(out magnitude, out phase);

            return magnitude;
        }

        private IEnumerable<double> GetPhaseSamples()
        {
            IEnumerable<double> magnitude, phase;
            this.GetMagnitudeAndPhasePoints(out magnitude, out phase);

            return phase;
        }

        private void GetMagnitudeAndPhasePoints(out IEnumerable<double> magnitude, out IEnumerable<double> phase)
        {
            lock (m_SyncRoot)
            {
                if (this.m_UseFlatSamples)
                {
                    magnitude = FilterCommons.FlatSamples;
                    phase = FilterCommons.FlatSamples;
                }
                else if (m_CacheSamples) // if caching is enabled do extra check
                {
                    // A recompute happens when an update or a mode change has invalidated the
                    // pair, or when either list is missing.
                    if (this.m_ArePointsCachesInvalid || this.m_MagnitudePointsCache == null || this.m_PhasePointsCache == null)
                    {
                        ComputeSamples(out m_MagnitudePointsCache, out m_PhasePointsCache);
                        m_ArePointsCachesInvalid = false;
                    }

                    magnitude = m_MagnitudePointsCache;
                    phase = m_PhasePointsCache;
                }
                else
                {
                    // Compute the Points every time.
                    ComputeSamples(out magnitude, out phase);
                }
            }
        }



        /// <summary>
        /// Casts the filter to IEditableFilter, so a filter without that interface fails here. Each
        /// call returns new lists; on a global-cache hit the stored values are copied, so the
        /// shared lists are never handed out.
        /// </summary>
        private void ComputeSamples(out IEnumerable<double> magnitude, out IEnumerable<double> phase)
        {
            List<double> magnitudeList = new List<double>();
            List<double> phaseList = new List<double>();

            IEditableFilter currentEditabileFilter = (IEditableFilter)((BaseFilterPointGenerator)Magnitude).Filter;
            var key = currentEditabileFilter.GetCacheKey();

            Tuple<List<double>, List<double>> tupleRes;
            bool found;
            lock (m_sampleGlobalCacheLock)
            {
                found = m_sampleGlobalCache.TryGetValue(key, out tupleRes);
            }
            if (!found)
            {
                double[] coefficients = currentEditabileFilter.GetCoefficients();

                // Coefficients are fetched once; entry i of each list corresponds to frequency
                // element i.
                for (int i = 0; i < FilterCommons.Frequencies.Count(); i++)
                {
                    double magnitudeSample;
                    double phaseSample;
                    currentEditabileFilter.ComputeSamples(coefficients, FilterCommons.Frequencies.ElementAt(i), out magnitudeSample, out phaseSample);
                    magnitudeList.Add(magnitudeSample);
                    phaseList.Add(phaseSample);
                }

                try
                {
                    lock (m_sampleGlobalCacheLock)
                    {
                        // Once more than 200 keys are held, the whole cache is emptied before
                        // inserting, so it never exceeds 201 entries; for example, an insert at
                        // 201 entries leaves 1.
                        if (m_sampleGlobalCache.Count > 200)
                        {
                            m_sampleGlobalCache.Clear();
                        }

                        // The indexer overwrites any entry another instance stored for the same
                        // key meanwhile.
                        m_sampleGlobalCache[key] = new Tuple<List<double>, List<double>>(magnitudeList, phaseList);
                    }
                }
                catch { } // dictionary concurrency

            }
            else
            {
                magnitudeList.AddRange(tupleRes.Item1);
                phaseList.AddRange(tupleRes.Item2);
            }

            magnitude = magnitudeList;
            phase = phaseList;
        }

        public void BeginUpdateFrequencyResponsePoints()
        {
            ((SimpleFilterPointGenerator)this.Magnitude)._BeginPointsUpdate();
            ((SimpleFilterPointGenerator)this.Phase)._BeginPointsUpdate();
        }

        /// <summary>
        /// The cache is invalidated before "changed" is raised, so handlers that re-read the points
        /// get recomputed values.
        /// </summary>
        public void EndUpdateFrequencyResponsePoints()
        {
            lock (m_SyncRoot)
            {
                m_ArePointsCachesInvalid = true;
            }
            ((SimpleFilterPointGenerator)this.Magnitude)._EndPointsUpdate();
            ((SimpleFilterPointGenerator)this.Phase)._EndPointsUpdate();
        }

        /// <summary>
        /// Raises changing then changed with nothing in between, forcing a recompute on the next
        /// read.
        /// </summary>
        public void UpdateFrequencyResponsePoints()
        {
            this.BeginUpdateFrequencyResponsePoints();
            this.EndUpdateFrequencyResponsePoints();
        }

        /// <summary>
        /// Point generator whose samples come entirely from a callback, with internal hooks the
        /// outer class uses to raise Points notifications.
        /// </summary>
        private sealed class SimpleFilterPointGenerator : EditableFilterPointGenerator
        {
            public delegate IEnumerable<double> GetSamplesCallback();

            private GetSamplesCallback m_Callback;

            public SimpleFilterPointGenerator(IFilter filter)
                : base(filter)
            {
            }

            /// <summary>
            /// Called once by the outer constructor; a null callback is rejected here rather than
            /// failing later in GetSamples.
            /// </summary>
            internal void _InitializeCallback(GetSamplesCallback callback)
            {
                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                this.m_Callback = callback;
            }

            internal void _BeginPointsUpdate()
            {
                this.OnPropertyChanging("Points");
            }

            internal void _EndPointsUpdate()
            {
                this.OnPropertyChanged("Points");
            }

            protected override IEnumerable<double> GetSamples()
            {
                return this.m_Callback();
            }

        }

    }
}
