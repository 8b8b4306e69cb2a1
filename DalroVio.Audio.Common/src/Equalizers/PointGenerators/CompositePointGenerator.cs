/*
 * Keeps one running sample curve that combines the outputs of several point generators index by
 * index. The curve starts as FilterCommons.FlatSamples. Adding a generator merges its output in
 * (addition by default), removing it unmerges it (subtraction by default), and every merged value
 * passes through the coercer. On each member's Points changing event the member's current output
 * is unmerged, and on changed its new output is merged, so the total updates without recombining
 * all members. Points pairs each sample with the frequency at the same index, then applies the
 * modifier and the coercer; m_SyncRoot guards the curve.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Graphics;

namespace DalroVio.Audio.Common.Equalizers.PointGenerators
{
    public class CompositePointGenerator : IAdvancedPointGenerator, IDisposable
    {
        #region Readonly types
        
        /// <summary>
        /// With these defaults, a sample of 2 merged with a member value of 3 becomes 5, and
        /// unmerging the same 3 brings it back to 2, before coercion.
        /// </summary>
        private static readonly Func<double, double, double> m_DefaultMerge = (v1, v2) => v1 + v2;
        private static readonly Func<double, double, double> m_DefaultUnmerge = (v1, v2) => v1 - v2;
        /// <summary>
        /// Ignores the frequency and returns the sample unchanged.
        /// </summary>
        private static readonly Func<double, double, double> m_DefaultModifier = (x, y) => y;
        
        private readonly Func<double, double, double> m_merge;
        private readonly ValueCoercer<double> m_Coercer;
        private readonly List<IAdvancedPointGenerator> m_PointGenerators;
        private readonly Func<double, double, double> m_unMerge;
        #endregion //Readonly types

        #region Fields

        private Func<double, double, double> m_ModifierFunction;
        /// <summary>
        /// The running merged curve, one value per frequency index; null after Dispose.
        /// </summary>
        private List<double> m_SamplesCache;
        #endregion //Fields

        #region Class Properties
        public static Func<double, double, double> DefaultMerge => m_DefaultMerge;

        public static Func<double, double, double> DefaultUnmerge => m_DefaultUnmerge;

        public static Func<double, double, double> DefaultModifier => m_DefaultModifier;
        #endregion //Class Properties

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        public event PropertyChangingEventHandler PropertyChanging;
        #endregion //Events

        #region Instance Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pointGenerators"></param>
        public CompositePointGenerator(params IAdvancedPointGenerator[] pointGenerators) : this(m_DefaultMerge, m_DefaultUnmerge, ValueCoercer<double>.Default, pointGenerators) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="merge"></param>
        /// <param name="unMerge"></param>
        /// <param name="coercer"></param>
        /// <param name="pointGenerators"></param>
        public CompositePointGenerator(Func<double, double, double> merge, Func<double, double, double> unMerge, ValueCoercer<double> coercer, params IAdvancedPointGenerator[] pointGenerators)
        {
            if (merge == null)
                throw new ArgumentNullException((nameof(merge)));
            if (unMerge == null)
                throw new ArgumentNullException(nameof(unMerge));
            if (coercer == null)
                throw new ArgumentNullException(nameof(coercer));

            m_ModifierFunction = m_DefaultModifier;
            m_merge = merge;
            m_unMerge = unMerge;
            m_Coercer = coercer;
            m_PointGenerators = new List<IAdvancedPointGenerator>();
            m_SamplesCache = new List<double>(FilterCommons.FlatSamples);
            // A null or empty array leaves the curve flat; members given here are merged without
            // raising any notification.
            if (pointGenerators?.Length > 0)
                m_PointGenerators.AddRange(pointGenerators);

            foreach (IAdvancedPointGenerator pointGenerator in m_PointGenerators)
            {
                AttachEvents(pointGenerator);
                Merge(pointGenerator.GetOutputValues().AsList());
            }
        }
        #endregion //Instance Constructors

        #region Instance Fields

        private readonly object m_SyncRoot = new object(); 
        #endregion //Instance Fields

        #region Instance Properties
        /// <summary>
        /// Gets or sets the modifier that will add a function in order to change values of samples
        /// </summary>
        public Func<double, double, double> ModifierFunction
        {
            get => m_ModifierFunction;
            set
            {
                // The modifier only acts when Points is read, so the stored curve is untouched;
                // the notifications just tell listeners to read Points again.
                OnPropertyChanging("Points");
                if (value == null && m_ModifierFunction != DefaultModifier)
                    m_ModifierFunction = DefaultModifier;
                else
                    m_ModifierFunction = value;
                OnPropertyChanged("Points");
            }
        }

        public IEnumerable<Point> Points
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // Because this is an iterator, the lock is taken on the first MoveNext and
                    // held until enumeration ends or the enumerator is disposed; merges from other
                    // threads wait that long.
                    List<double> samples = m_SamplesCache;
                    if (samples != null)
                    {
                        for (int i = 0; i < samples.Count; i++)
                        {
                            // Sample i is paired with frequency i, and the modifier receives both,
                            // as modifier(frequency, sample).
                            double frequency = FilterCommons.Frequencies[i];
                            double value = samples[i];

                            // Apply modifier if present
                            var modView = m_ModifierFunction;
                            if (modView != null)
                                value = modView.Invoke(frequency, value);

                            // Apply value coercer if present
                            ValueCoercer<double> coercer = m_Coercer;
                            if (coercer != null)
                                value = coercer.Coerce(value, null);

                            yield return new Point(frequency, value);
                        }
                    }
                }
            }
        } 
        #endregion //Instance Properties

        #region Instance Methods
        public IEnumerable<double> GetOutputValues()
        {
            // Returns a read-only view of the live curve, not a copy, so later merges show through
            // it; the values are coerced but not modified, and null after Dispose.
            lock (m_SyncRoot)
                return m_SamplesCache?.AsReadOnly();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal bool _Add(IAdvancedPointGenerator generator) { return Add(generator); }
        public bool Add(IAdvancedPointGenerator generator)
        {
            // A null generator fails here with NullReferenceException; adding the composite to
            // itself is refused.
            if (generator.Equals(this))
                throw new InvalidOperationException("Cannot auto-add a generator");

            // Membership is tested before the lock, so an existing member raises no notifications,
            // and again under the lock against a concurrent add.
            if (!m_PointGenerators.Contains(generator))
            {
                OnPropertyChanging("Points");

                lock (m_SyncRoot)
                {
                    if (!m_PointGenerators.Contains(generator))
                    {
                        m_PointGenerators.Add(generator);
                        AttachEvents(generator);
                        Merge(generator.GetOutputValues().AsList());
                    }
                }

                OnPropertyChanged("Points");
                return true;
            }

            return false;
        }

        internal bool _Remove(IAdvancedPointGenerator generator) { return Remove(generator); }
        public bool Remove(IAdvancedPointGenerator generator)
        {
            // Removal unmerges the member's current output, which equals what the curve holds for
            // it as long as each of its changes came with changing and changed events.
            if (m_PointGenerators.Contains(generator))
            {
                OnPropertyChanging("Points");

                lock (m_SyncRoot)
                {
                    if (m_PointGenerators.Remove(generator))
                    {
                        DetachEvents(generator);
                        Unmerge(generator.GetOutputValues().AsList());
                    }
                }

                OnPropertyChanged("Points");
                return true;
            }

            return false;
        }

        private void AttachEvents(IAdvancedPointGenerator generator)
        {
            generator.PropertyChanging += OnGeneratorPropertyChanging;
            generator.PropertyChanged += OnGeneratorPropertyChanged;
        }

        private void DetachEvents(IAdvancedPointGenerator generator)
        {
            generator.PropertyChanged -= OnGeneratorPropertyChanged;
            generator.PropertyChanging -= OnGeneratorPropertyChanging;
        }

        #region Generator Events

        /// <summary>
        /// Runs before the member's samples change, so unmerging here removes the values it last
        /// contributed; a member that changes its samples without raising this first leaves its old
        /// values in the curve.
        /// </summary>
        protected virtual void OnGeneratorPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            var generator = (IAdvancedPointGenerator) sender;
            if (e.PropertyName.Equals("Points"))
            {
                OnPropertyChanging("Points");
                Unmerge(generator.GetOutputValues().AsList());
            }
        }

        /// <summary>
        /// Merges the member's new output after the change, then tells this composite's listeners
        /// to read Points again.
        /// </summary>
        protected virtual void OnGeneratorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var generator = (IAdvancedPointGenerator) sender;
            if (e.PropertyName.Equals("Points"))
            {
                Merge(generator.GetOutputValues().AsList());
                OnPropertyChanged("Points");
            }
        }
        #endregion //Generator Events

        /// <summary>
        /// Combines in place as cache[i] = coerce(merge(cache[i], samples[i])); an input shorter
        /// than the curve is ignored entirely, and extra trailing input values are skipped.
        /// </summary>
        private void Merge(IList<double> samples)
        {
            if (samples == null)
                return;

            lock (m_SyncRoot)
            {
                var mergeView = m_merge;
                var samplesView = m_SamplesCache;
                var coercerView = m_Coercer;
                if (mergeView == null || samplesView == null || samples.Count < samplesView.Count || coercerView == null)
                    return;

                for (int i = 0; i < samplesView.Count; i++)
                    samplesView[i] = coercerView.Coerce(mergeView(samplesView[i], samples[i]), null);
            }
        }

        /// <summary>
        /// Mirror of Merge using the unmerge function, with the same length rule.
        /// </summary>
        private void Unmerge(IList<double> samples)
        {
            if (samples == null)
                return;

            lock (m_SyncRoot)
            {
                var unMergeView = m_unMerge;
                var samplesView = m_SamplesCache;
                var coercerView = m_Coercer;
                if (unMergeView == null || samplesView == null || samples.Count < samplesView.Count || coercerView == null)
                    return;

                for (int i = 0; i < samplesView.Count; i++)
                    samplesView[i] = coercerView.Coerce(unMergeView(samplesView[i], samples[i]), null);
            }
        }
        
        #region INotifyChanged

        protected virtual void OnPropertyChanging(string propertyName)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion //INotifyChanged

        #region Disposer

        /// <summary>
        /// Disposing unsubscribes from every member and drops the curve, so Points yields nothing
        /// and GetOutputValues returns null; the members themselves are not disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (IAdvancedPointGenerator generator in m_PointGenerators)
                    DetachEvents(generator);

                m_PointGenerators.Clear();
                m_SamplesCache = null;
            }
        }

        /// <summary>
        /// The finalizer path does nothing, leaving member subscriptions as they are.
        /// </summary>
        ~CompositePointGenerator()
        {
            Dispose(false);
        } 
        #endregion //Disposer

        #endregion //Instance Methods
    }
}
