/*
 * Keeps a running combination of the outputs of several child point generators, one value per
 * filter frequency. The cache starts from Filter.FlatSamples. Adding a child merges its output
 * into the cache, and removing a child unmerges it. When a child is about to change its Points,
 * its current output is unmerged. Once the change is done, the new output is merged back in. The
 * cache is updated step by step and never rebuilt from all children. It therefore stays correct
 * only if unmerge inverts merge, and if every child announces each change with both the Changing
 * and the Changed event. A single lock guards the cache for merges and for enumeration of Points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using DalroVio.Extensions;
using DalroVio.Generic;

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
    public class CompositePointGenerator : IAdvancedPointGenerator, IDisposable
    {
        #region INotifyPropertyChanged Events

        public event PropertyChangedEventHandler PropertyChanged;

        public event PropertyChangingEventHandler PropertyChanging;

        #endregion
        #region Static members

        /// <summary>
        /// With the default functions, the cache holds the flat samples plus the sum of all
        /// children. For example, outputs of 3 and -1 at one frequency give 2 above flat.
        /// </summary>
        private static readonly Func<double, double, double> m_DefaultMerge =
            (double v1, double v2) => v1 + v2;

        /// <summary>
        /// This must exactly undo m_DefaultMerge. Removing a child or replacing its values relies
        /// on subtracting precisely what was added earlier.
        /// </summary>
        private static readonly Func<double, double, double> m_DefaultUnmerge =
            (double v1, double v2) => v1 - v2;

        /// <summary>
        /// Receives the frequency and the value, and returns the value unchanged. Points uses it as
        /// a display-time transform that leaves the cache untouched.
        /// </summary>
        private static readonly Func<double, double, double> m_DefaultModifier =
            (double x, double y) => y;

        #endregion
        #region Private members

        private readonly Func<double, double, double> m_Merge;
        /// <summary>
        /// Applied after every merge and unmerge, and again to each value that Points yields.
        /// </summary>
        private readonly ValueCoercer<double> m_Coercer;
        private readonly List<IAdvancedPointGenerator> m_PointGenerators;

        private readonly Func<double, double, double> m_Unmerge;
        private readonly object m_SyncRoot = new object();

        private Func<double, double, double> m_ModifierFunction;
        /// <summary>
        /// Its length is fixed by Filter.FlatSamples at construction, and every child's output must
        /// have at least that many values. It is set to null on Dispose.
        /// </summary>
        private List<double> m_SamplesCache;

        #endregion

        #region Constructors

        public CompositePointGenerator(params IAdvancedPointGenerator[] pointGenerators)
            : this(m_DefaultMerge, m_DefaultUnmerge, ValueCoercer<double>.Default, pointGenerators)
        {

        }

        public CompositePointGenerator(
            Func<double, double, double> merge,
            Func<double, double, double> unmerge,
            ValueCoercer<double> coercer,
            params IAdvancedPointGenerator[] pointGenerators)
        {
            if (merge == null)
                throw new ArgumentNullException("merge");

            if (unmerge == null)
                throw new ArgumentNullException("unmerge");

            if (coercer == null)
                throw new ArgumentNullException("coercer");

            m_ModifierFunction = m_DefaultModifier;
            m_Merge = merge;
            m_Unmerge = unmerge;
            m_Coercer = coercer;
            m_PointGenerators = new List<IAdvancedPointGenerator>();

            // The flat samples are copied into a new list. Later in-place merges therefore change
            // only this instance's cache and not the shared source.
            m_SamplesCache = new List<double>(Filter.FlatSamples);
            if ((pointGenerators != null) &&
                (pointGenerators.Length > 0))
            {
                m_PointGenerators.AddRange(pointGenerators);
            }

            // Attach events
            foreach (var generator in m_PointGenerators)
            {
                // Initial children are subscribed and folded in one at a time, in array order. No
                // change events are raised during construction.
                AttachEvents(generator);
                Merge(generator.GetOutputValues().AsList());
            }
        }

        #endregion
        #region Properties

        public Func<double, double, double> ModifierFunction
        {
            get { return m_ModifierFunction; }
            set
            {
                // Listeners are notified as if the points changed, because Points reflects the
                // modifier at once. A null value restores the default pass-through modifier.
                OnPropertyChanging("Points");
                if (value == null)
                    m_ModifierFunction = m_DefaultModifier;
                else
                    m_ModifierFunction = value;
                OnPropertyChanged("Points");
            }
        }

        public IEnumerable<Point> Points
        {
            get
            {
                // Because this is an iterator, the lock is held from the first MoveNext until
                // enumeration ends or the enumerator is disposed. Merges from other threads wait
                // for the whole enumeration. After Dispose the cache is null, and enumeration
                // yields nothing.
                lock (m_SyncRoot)
                {
                    if (m_SamplesCache != null)
                    {
                        for (int i = 0; i < m_SamplesCache.Count; i++)
                        {
                            double freq = Filter.Frequencies.ElementAt(i);
                            // The modifier gets the frequency as x and the cached value as y. Its
                            // result is coerced again before it is yielded. The cache itself is
                            // never modified here.
                            yield return new Point(freq, m_Coercer.Coerce(m_ModifierFunction(freq, m_SamplesCache[i]), null));
                        }
                    }
                }
            }
        }

        #endregion

        #region Static properties

        public static Func<double, double, double> DefaultMerge
        {
            get { return m_DefaultMerge; }
        }

        public static Func<double, double, double> DefaultUnmerge
        {
            get { return m_DefaultUnmerge; }
        }

        #endregion

        #region IPointGenerator

        public IEnumerable<double> GetOutputValues()
        {
            lock (m_SyncRoot)
            {
                // AsReadOnly returns a live view of the cache, not a copy. Later merges show
                // through it, and the lock covers only the creation of the wrapper.
                return m_SamplesCache.AsReadOnly();
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        #region Methods

        /// <summary>
        /// This is the internal entry point for adding a child. Rejecting this instance keeps a
        /// composite from merging its own output into itself.
        /// </summary>
        internal bool _Add(IAdvancedPointGenerator generator)
        {
            if (generator.Equals(this))
                throw new InvalidOperationException("Cannot auto-add a generator");

            return Add(generator);
        }

        protected bool Add(IAdvancedPointGenerator generator)
        {
            if (generator.Equals(this))
                throw new InvalidOperationException("Cannot auto-add a generator");

            // The Contains check is done again inside the lock, so the same child is not merged
            // twice. Notifications bracket the whole change, with Changing before it and Changed
            // after it.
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

        internal bool _Remove(IAdvancedPointGenerator generator)
        {
            return Remove(generator);
        }

        /// <summary>
        /// The child's current output is unmerged. It matches what was merged only if the child
        /// raised both change events for every change since it was added.
        /// </summary>
        protected bool Remove(IAdvancedPointGenerator generator)
        {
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

        /// <summary>
        /// This runs before the child's values change, while GetOutputValues still returns the old
        /// values. That is why the unmerge happens here and not in the Changed handler. Events for
        /// property names other than Points are ignored.
        /// </summary>
        protected virtual void OnGeneratorPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            var generator = (IAdvancedPointGenerator)sender;

            // This is important to avoid recursion
            if (e.PropertyName.Equals("Points"))
            {
                OnPropertyChanging("Points");

                Unmerge(generator.GetOutputValues().AsList());
            }
        }

        protected virtual void OnGeneratorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var generator = (IAdvancedPointGenerator)sender;

            // This is important to avoid recursion
            if (e.PropertyName.Equals("Points"))
            {
                // At this point the child exposes its new values. Merging them completes the
                // replacement that the Changing handler started. Example: cache 5, the child
                // changes from 3 to 4, unmerge gives 2 and merge gives 6.
                Merge(generator.GetOutputValues().AsList());

                OnPropertyChanged("Points");
            }
        }

        void Merge(IList<double> samples)
        {
            lock (m_SyncRoot)
            {
                // The loop runs over the length of the cache, so a child with extra values has
                // them ignored. A shorter child causes an indexing failure.
                for (int i = 0; i < m_SamplesCache.Count; i++)
                    m_SamplesCache[i] = m_Coercer.Coerce(m_Merge(m_SamplesCache[i], samples[i]), null);
            }
        }

        /// <summary>
        /// Each value is coerced after subtraction as well. With a wrapping coercer, unmerging
        /// still lands in the wrapped range.
        /// </summary>
        void Unmerge(IList<double> samples)
        {
            lock (m_SyncRoot)
            {
                for (int i = 0; i < m_SamplesCache.Count; i++)
                    m_SamplesCache[i] = m_Coercer.Coerce(m_Unmerge(m_SamplesCache[i], samples[i]), null);
            }
        }

        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Children are unsubscribed and forgotten but are not disposed, so their owners must
        /// dispose them. Nulling the cache makes Points yield nothing afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var generator in m_PointGenerators)
                {
                    DetachEvents(generator);
                }

                m_PointGenerators.Clear();
                m_SamplesCache = null;
            }
        }

        ~CompositePointGenerator()
        {
            Dispose(false);
        }

        #endregion
    }
}
