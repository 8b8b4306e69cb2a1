/*
 * Sorts a collection view by the value each DependencyObject item holds at the PropertyPath Path.
 * Values are compared with Comparer, or with Comparer.Default when Comparer is null, and the
 * result is negated for any direction other than Ascending. A change to Direction, Comparer or
 * Path calls NotifyCompareFunctionChanged so that a new compare delegate is requested. The nested
 * Trigger binds a private Watcher to each item's path and asks for that item to be refreshed when
 * its sort value changes, so the order can be updated without a full rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using DalroVio.Extensions;
using DalroVio.Windows.Extensions;

namespace DalroVio.Windows.Data
{
    public class PropertyPathSortDescription : SortDescriptionBase
    {
        /// <summary>
        ///     Associated DirectionProperty
        ///     Used to initialize the sort direction of the description
        /// </summary>
        public static readonly DependencyProperty DirectionProperty =
            DependencyProperty.Register(
                nameof(Direction),
                typeof(ListSortDirection),
                typeof(PropertyPathSortDescription),
                new FrameworkPropertyMetadata(ListSortDirection.Ascending, OnDirectionChanged));

        /// <summary>
        ///     Associated Comparer Property
        ///     Used to initialize the comparer instance associated with this sort description.
        /// </summary>
        public static readonly DependencyProperty ComparerProperty =
            DependencyProperty.Register(
                nameof(Comparer),
                typeof(IComparer),
                typeof(PropertyPathSortDescription),
                new FrameworkPropertyMetadata(default, OnComparerChanged));

        /// <summary>
        ///     Associated Path Dependency Property
        ///     Can be used to initialize the property path that must be used for sorting
        /// </summary>
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register(
                nameof(Path),
                typeof(PropertyPath),
                typeof(PropertyPathSortDescription),
                new FrameworkPropertyMetadata(default(PropertyPath), OnPropertyPathPropertyChanged));

        /// <summary>
        ///     CLR Wrapper for Direction
        ///     Can be used to initialize and retrieve the sort direction associated with this
        ///     description.
        /// </summary>
        public ListSortDirection Direction
        {
            get => (ListSortDirection) GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }

        /// <summary>
        ///     CLR Wrapper for Comparer
        ///     Can be used to initialize and retrieve the comparer instance associated with this
        ///     description
        /// </summary>
        public IComparer Comparer
        {
            get => (IComparer) GetValue(ComparerProperty);
            set => SetValue(ComparerProperty, value);
        }

        /// <summary>
        ///     CLR Wrapper for Path.
        ///     Can be used to initialize or retrieve the property path used for sorting
        /// </summary>
        public PropertyPath Path
        {
            get => (PropertyPath) GetValue(PathProperty);
            set => SetValue(PathProperty, value);
        }

        /// <summary>
        /// Path starts as null; comparisons then return 0 for every pair, and starting to watch
        /// items throws.
        /// </summary>
        public PropertyPathSortDescription() : this(null)
        {
        }

        public PropertyPathSortDescription(PropertyPath path)
        {
            Path = path;
        }

        /// <summary>
        /// WPF change callbacks are static, so this one forwards to the instance's virtual handler,
        /// which subclasses can override.
        /// </summary>
        private static void OnDirectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyPathSortDescription) obj).OnDirectionChanged(e);
        }

        /// <summary>
        /// The compare delegate captured the old direction, so a new one has to be built.
        /// </summary>
        protected virtual void OnDirectionChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }

        private static void OnComparerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyPathSortDescription) obj).OnComparerChanged(e);
        }

        /// <summary>
        /// The compare delegate captured the old comparer, so a new one has to be built.
        /// </summary>
        protected virtual void OnComparerChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }


        private static void OnPropertyPathPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyPathSortDescription) obj).OnPropertyPathChanged(e);
        }

        /// <summary>
        /// The compare delegate captured the old path, so a new one has to be built.
        /// </summary>
        protected virtual void OnPropertyPathChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }


        /// <summary>
        /// Comparer, Direction and Path are read once and captured; later changes apply only to a
        /// delegate built after the change notification.
        /// </summary>
        public override Func<object, object, int> GetCompareFunction(CollectionViewSource source)
        {
            var comparer = Comparer;
            var direction = Direction;
            var path = Path;
            return (x, y) =>
            {
                // If either item is not a DependencyObject, or no Path is set, the pair counts as
                // equal and keeps no particular order.
                if (!(x is DependencyObject xObject) ||
                    !(y is DependencyObject yObject) ||
                    path == null)
                    return 0;
                var xVal = xObject.GetValue(path);
                var yVal = yObject.GetValue(path);
                // Comparer.Default uses the values' IComparable implementation: values 3 and 7
                // give a negative result, and a null value sorts before a non-null one.
                var rv = (comparer ?? System.Collections.Comparer.Default).Compare(xVal, yVal);
                // Any direction other than Ascending flips the sign. For example, 7 against 3
                // gives a positive result, which becomes negative under Descending, so 7 sorts
                // first.
                return direction != ListSortDirection.Ascending ? -rv : rv;
            };
        }

        /// <summary>
        /// Freezable needs this to create the empty instance that is filled in when the description
        /// is cloned.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new PropertyPathSortDescription();
        }

        /// <summary>
        /// A single trigger per source watches all item values.
        /// </summary>
        public override IEnumerable<ISortTrigger> CreateTriggers(CollectionViewSource source)
        {
            yield return new Trigger(this, source);
        }

        /// <summary>
        /// Keeps one Watcher per DependencyObject item and turns a change of the item's value at
        /// Path into a refresh request for that item.
        /// </summary>
        protected class Trigger : SortTriggerBase
        {
            /// <summary>
            /// Keys are the item instances, compared by reference, giving one watcher per item instance. Adding the same item
            /// twice without removing it throws.
            /// </summary>
            private readonly Dictionary<DependencyObject, Watcher> m_Watchers;

            public Trigger(PropertyPathSortDescription description, CollectionViewSource source) : base(
                description, source)
            {
                m_Watchers = new Dictionary<DependencyObject, Watcher>();
            }
            protected override void StartListenToItemEvents(object item)
            {
                // The base bookkeeping runs first, whatever the item's type.
                base.StartListenToItemEvents(item);
                if (!(item is DependencyObject dependencyObject))
                    return;
                // The Path in effect now is bound for this item; a null Path throws here instead
                // of producing a watcher.
                var watcher = new Watcher(dependencyObject, ((PropertyPathSortDescription)Description).Path ?? throw new NullReferenceException("Null property path"));
                m_Watchers.Add(dependencyObject,
                    watcher);
                // The subscription comes after construction, so any value change raised while the
                // binding attaches in the constructor does not reach this trigger.
                watcher.ValueChanged += OnItemValueChanged;
            }

            protected override void StopListenToItemEvents(object item)
            {
                base.StopListenToItemEvents(item);
                if (!(item is DependencyObject dependencyObject))
                    return;
                var key = dependencyObject;
                // Items with no watcher, including items that are not DependencyObjects, are
                // ignored.
                if (!m_Watchers.TryGetValue(key, out var watcher))
                    return;
                // The handler is removed before disposing, because clearing the binding can change
                // the watched value and would otherwise trigger a refresh request.
                watcher.ValueChanged -= OnItemValueChanged;
                m_Watchers.Remove(key);
                watcher.Dispose();
            }

            private void OnItemValueChanged(object sender, EventArgs e)
            {
                // Target is null if the item has already been collected, and in that case null is
                // passed on.
                NotifyRefreshRequired(((Watcher) sender)?.Reference.Target);
            }

            /// <summary>
            /// Derives from DependencyObject so it can receive a binding; a change in the bound
            /// value becomes the plain ValueChanged event.
            /// </summary>
            private sealed class Watcher : DependencyObject, IDisposable
            {
                private static readonly DependencyProperty ValueProperty =
                    DependencyProperty.Register(
                        "Value",
                        typeof(object),
                        typeof(Watcher),
                        new FrameworkPropertyMetadata(default, OnValueChanged));

                public Watcher(object target, PropertyPath path)
                {
                    // The item is held only through a WeakReference, and its Target is what gets
                    // reported for refresh.
                    Reference = new WeakReference(target);
                    // A one-way binding from the item's path to the private Value property, so
                    // each change at the end of the path runs the change callback.
                    this.SetBinding(ValueProperty, target, path, null, null, BindingMode.OneWay);
                }

                public WeakReference Reference { get; private set; }

                public event EventHandler ValueChanged;

                public void Dispose()
                {
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }

                private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
                {
                    ((Watcher) obj).OnValueChanged(e);
                }

                private void OnValueChanged(DependencyPropertyChangedEventArgs e)
                {
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }

                /// <summary>
                /// Only an explicit Dispose clears the binding. The finalizer passes false and does
                /// nothing, so the DependencyObject is not touched from the finalizer thread.
                /// </summary>
                private void Dispose(bool disposing)
                {
                    if (disposing)
                        BindingOperations.ClearBinding(this, ValueProperty);
                }

                ~Watcher()
                {
                    Dispose(false);
                }
            }
        }
    }
}
