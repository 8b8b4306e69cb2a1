/*
 * Produces the magnitude and phase point sequences for one editable filter. Two nested point
 * generators wrap the same filter and send their sample requests back to this object, which works
 * out both sequences together under one lock. The samples come from the filter's flat samples,
 * from a cache that is refilled only after it is invalidated, or from a fresh computation on each
 * request, depending on UseFlatSamples and CacheSamples. Code that changes the filter wraps the
 * change in BeginUpdateFrequencyResponsePoints and EndUpdateFrequencyResponsePoints. Both
 * generators then raise Points notifications, and the cache is marked stale before listeners read
 * the points again.
 */
#region #description

#endregion

#region #using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using DalroVio.Audio.Models.KDSPSeries.Equalizers.Filters;
using DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators.Support;

#endregion

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
    public sealed class EditableFilterFrequencyResponseGenerator : BaseFilterFrequencyResponseGenerator
    {
        #region Private Fields

        /// <summary>
        /// Guards the flags and the caches below, because a request from either nested generator
        /// may read or refill them.
        /// </summary>
        readonly object m_SyncRoot = new object();

        /// <summary>
        /// Set whenever the cached sequences may no longer match the filter. It is cleared only
        /// after ComputeSamples has refilled both caches.
        /// </summary>
        bool m_ArePointsCachesInvalid;
        bool m_CacheSamples;
        /// <summary>
        /// Hold the last computed sequences while CacheSamples is true. Both are reset to null when
        /// caching is switched on or off.
        /// </summary>
        IEnumerable<double> m_MagnitudePointsCache;
        IEnumerable<double> m_PhasePointsCache;
        bool m_UseFlatSamples;

        #endregion

        #region Public Properties

        public bool CacheSamples
        {
            get
            {
                return m_CacheSamples;
            }
            set
            {
                // Only a real change clears the caches and raises the notification, so assigning
                // the current value again does nothing.
                if (m_CacheSamples != value)
                {
                    lock (m_SyncRoot)
                    {
                        m_CacheSamples = value;
                        m_ArePointsCachesInvalid = true;
                        m_MagnitudePointsCache = null;
                        m_PhasePointsCache = null;
                    }

                    // The old value is passed as the negation of the new one, which holds because
                    // this branch runs only on a change.
                    OnPropertyChanged("UsePointsCache", !value, value);
                }
            }
        }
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
                    // Wrapping the flag change in the update calls makes both generators raise
                    // Points changing and changed around it. It also marks the cache stale, so
                    // readers switch between flat and computed samples.
                    BeginUpdateFrequencyResponsePoints();

                    m_UseFlatSamples = value;
                    OnPropertyChanged("UseFlatSamples", !value, value);

                    EndUpdateFrequencyResponsePoints();
                }
            }
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Both nested generators wrap the same filter, and their callbacks are wired here before
        /// any samples can be requested. The defaults are computed, cached samples, with the cache
        /// marked stale so the first request fills it.
        /// </summary>
        public EditableFilterFrequencyResponseGenerator(EditableFilter filter)
            : base(new SimpleFilterPointGenerator(filter), new SimpleFilterPointGenerator(filter))
        {
            m_UseFlatSamples = false;
            m_CacheSamples = true;
            m_ArePointsCachesInvalid = true;

            SimpleFilterPointGenerator magnitudePointGenerator = (SimpleFilterPointGenerator)Magnitude;
            magnitudePointGenerator._InitializeCallback(GetMagnitudeSamples);

            SimpleFilterPointGenerator phasePointGenerator = (SimpleFilterPointGenerator)Phase;
            phasePointGenerator._InitializeCallback(GetPhaseSamples);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each call fetches or computes both sequences and keeps one. With caching on, the phase
        /// generator's request reuses what the magnitude request computed, and the reverse also
        /// holds.
        /// </summary>
        IEnumerable<double> GetMagnitudeSamples()
        {
            IEnumerable<double> magnitudeSamples;
            IEnumerable<double> phaseSamples;

            GetMagnitudeAndPhasePoints(out magnitudeSamples, out phaseSamples);

            return magnitudeSamples;
        }
        IEnumerable<double> GetPhaseSamples()
        {
            IEnumerable<double> magnitudeSamples;
            IEnumerable<double> phaseSamples;

            GetMagnitudeAndPhasePoints(out magnitudeSamples, out phaseSamples);

            return phaseSamples;
        }

        /// <summary>
        /// Flat samples take priority over caching, and then magnitude and phase are the same
        /// Filter.FlatSamples sequence. Otherwise, with caching on, the cache is refilled when it
        /// is stale or either half is null. With caching off, both sequences are computed anew on
        /// every call.
        /// </summary>
        void GetMagnitudeAndPhasePoints(out IEnumerable<double> magnitude, out IEnumerable<double> phase)
        {
            lock (m_SyncRoot)
            {
                if (m_UseFlatSamples)
                {
                    magnitude = Filter.FlatSamples;
                    phase = Filter.FlatSamples;
                }
                else if (m_CacheSamples)
                {
                    if (m_ArePointsCachesInvalid || m_MagnitudePointsCache == null || m_PhasePointsCache == null)
                    {
                        // Writes straight into the cache fields, and the flag is cleared only
                        // afterwards. If the computation throws, the fields stay unchanged and the
                        // cache stays marked stale.
                        ComputeSamples(out m_MagnitudePointsCache, out m_PhasePointsCache);

                        m_ArePointsCachesInvalid = false;
                    }

                    magnitude = m_MagnitudePointsCache;
                    phase = m_PhasePointsCache;
                }
                else
                {
                    ComputeSamples(out magnitude, out phase);
                }
            }
        }
        /// <summary>
        /// Evaluates the filter once for each entry of Filter.Frequencies, using one coefficient
        /// array fetched up front. It returns two lists with one value per frequency, in the same
        /// order. The first output of the filter's ComputeSamples goes to the magnitude list and
        /// the second to the phase list. An empty frequency sequence gives two empty lists.
        /// </summary>
        void ComputeSamples(out IEnumerable<double> magnitude, out IEnumerable<double> phase)
        {
            List<double> magnitudePoints = new List<double>();
            List<double> phasePoints = new List<double>();

            EditableFilter filter = (EditableFilter)Magnitude.Filter;
            double[] coefficients = filter.GetCoefficients();

            int count = Filter.Frequencies.Count();
            for (int i = 0; i < count; i++)
            {
                double Re;
                double Im;

                filter.ComputeSamples(coefficients, Filter.Frequencies.ElementAt(i), out Re, out Im);
                magnitudePoints.Add(Re);
                phasePoints.Add(Im);
            }

            magnitude = magnitudePoints;
            phase = phasePoints;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Raises Points changing on both generators. Pair each call with
        /// EndUpdateFrequencyResponsePoints.
        /// </summary>
        public void BeginUpdateFrequencyResponsePoints()
        {
            ((SimpleFilterPointGenerator)Magnitude)._BeginPointsUpdate();
            ((SimpleFilterPointGenerator)Phase)._BeginPointsUpdate();
        }
        /// <summary>
        /// Marks the cache stale before raising Points changed, so handlers that read the points
        /// get samples recomputed from the current filter.
        /// </summary>
        public void EndUpdateFrequencyResponsePoints()
        {
            lock (m_SyncRoot)
            {
                m_ArePointsCachesInvalid = true;
            }

            ((SimpleFilterPointGenerator)Magnitude)._EndPointsUpdate();
            ((SimpleFilterPointGenerator)Phase)._EndPointsUpdate();
        }
        /// <summary>
        /// Raises changing and changed back to back and invalidates the cache, for a filter change
        /// that needs no notice before it happens.
        /// </summary>
        public void UpdateFrequencyResponsePoints()
        {
            BeginUpdateFrequencyResponsePoints();
            EndUpdateFrequencyResponsePoints();
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// Point generator whose samples come from a callback supplied by the outer class.
        /// GetSamples calls the callback directly, so _InitializeCallback must run before any
        /// samples are requested.
        /// </summary>
        sealed class SimpleFilterPointGenerator : EditableFilterPointGenerator
        {
            #region Private Fields

            GetSamplesCallback m_Callback;

            #endregion

            #region Public Constructors

            public SimpleFilterPointGenerator(EditableFilter filter)
                : base(filter)
            { }

            #endregion

            #region Internal Methods

            /// <summary>
            /// Rejects null, so GetSamples never calls a missing callback once initialization has
            /// run.
            /// </summary>
            internal void _InitializeCallback(GetSamplesCallback callback)
            {
                if (callback == null)
                    throw new ArgumentNullException("callback");

                m_Callback = callback;
            }

            /// <summary>
            /// Exposes the protected change notifications so that the outer class can announce a
            /// Points change for this generator.
            /// </summary>
            internal void _BeginPointsUpdate()
            {
                OnPropertyChanging("Points");
            }
            internal void _EndPointsUpdate()
            {
                OnPropertyChanged("Points");
            }

            #endregion

            protected override IEnumerable<double> GetSamples()
            {
                return m_Callback();
            }

            public delegate IEnumerable<double> GetSamplesCallback();
        }

        #endregion
    }
}
