/*
 * Filters a collection view to DependencyObject items whose value at the PropertyPath Path equals
 * Value. Changing Value or Path calls NotifyFilterFunctionChanged so that a new delegate is
 * requested. The nested Trigger gives each DependencyObject item a Watcher: a private
 * DependencyObject whose property is bound one-way to the item's path. When that bound value
 * changes, the Watcher raises an event and the Trigger asks for the item it weakly references to
 * be refreshed. Watchers are kept in a dictionary keyed by item identity, so they can be unhooked
 * and disposed when listening stops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using DalroVio.Windows.Extensions;

namespace DalroVio.Windows.Data
{
    public class PropertyPathFilterDescription : FilterDescriptionBase
    {
        /// <summary>
        ///     Associated Value Dependency Property
        ///     Used to specify the value that must be match to accept an item
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value),
                typeof(object),
                typeof(PropertyPathFilterDescription),
                new FrameworkPropertyMetadata(default, OnValueChanged));

        /// <summary>
        ///     Associated PropertyPath Dependency Property
        ///     This property can be used to specify the property path used for filtering
        /// </summary>
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register(
                nameof(Path),
                typeof(PropertyPath),
                typeof(PropertyPathFilterDescription),
                new FrameworkPropertyMetadata(default(PropertyPath), OnPropertyPathPropertyChanged));

        /// <summary>
        ///     CLR Wrapper for Value
        ///     Can be used to specify the value that must be match to accept an item
        /// </summary>
        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        ///     CLR Wrapper for Path
        ///     Can be used to specify the property path used for filtering
        /// </summary>
        public PropertyPath Path
        {
            get => (PropertyPath) GetValue(PathProperty);
            set => SetValue(PathProperty, value);
        }

        /// <summary>
        /// Path starts as null here, and it must be set before GetFilterFunction or before items
        /// are watched, or both throw.
        /// </summary>
        public PropertyPathFilterDescription() : this(null) { }

        public PropertyPathFilterDescription(PropertyPath path)
        {
            Path = path;
        }

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyPathFilterDescription) obj).OnValueChanged(e);
        }

        protected virtual void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyFilterFunctionChanged();
        }

        private static void OnPropertyPathPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyPathFilterDescription) obj).OnPropertyPathChanged(e);
        }

        protected virtual void OnPropertyPathChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyFilterFunctionChanged();
        }

        protected override Freezable CreateInstanceCore()
        {
            return new PropertyPathFilterDescription();
        }

        public override IEnumerable<IFilterTrigger> CreateTriggers(CollectionViewSource source)
        {
            yield return new Trigger(this, source);
        }

        public override Func<object, bool> GetFilterFunction(CollectionViewSource source)
        {
            // A missing Path throws instead of producing a filter.
            var path = Path ?? throw new NullReferenceException("Property Path not configured");
            var value = Value;
            // Path and Value are captured at this point. Items that are not DependencyObjects are
            // always rejected, and the value at the path is compared with static object.Equals, so
            // the types must match as well as the contents.
            return x => x is DependencyObject obj && Equals(obj.GetValue(path), value);
        }

        protected class Trigger : FilterTriggerBase
        {
            /// <summary>
            /// Keys are compared by reference identity, so items that override GetHashCode or Equals
            /// are still tracked per instance.
            /// </summary>
            private readonly Dictionary<object, Watcher> m_Watchers;

            /// <summary>
            /// The dictionary needs reference identity so that two different items that are equal
            /// by value still get separate watchers.
            /// </summary>
            private sealed class IdentityComparer : IEqualityComparer<object>
            {
                bool IEqualityComparer<object>.Equals(object x, object y) => ReferenceEquals(x, y);

                int IEqualityComparer<object>.GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
            }

            public Trigger(PropertyPathFilterDescription description, CollectionViewSource source) : base(
                description, source)
            {
                m_Watchers = new Dictionary<object, Watcher>(new IdentityComparer());
            }
            protected override void StartListenToItemEvents(object item)
            {
                // The base bookkeeping runs first, whatever the item's type.
                base.StartListenToItemEvents(item);
                if (!(item is DependencyObject dependencyObject))
                    return;
                // Only DependencyObject items get a watcher, bound to the Path in effect when
                // listening starts; a null Path throws.
                var watcher = new Watcher(dependencyObject, ((PropertyPathFilterDescription)Description).Path ?? throw new NullReferenceException("Null path"));
                // Dictionary.Add throws if the same instance is already being watched.
                m_Watchers.Add(item,
                    watcher);
                // The subscription comes after construction, so any value change raised while the
                // binding attaches in the constructor does not reach this trigger.
                watcher.WatchedValueChanged += OnItemValueChanged;
            }

            protected override void StopListenToItemEvents(object item)
            {
                base.StopListenToItemEvents(item);
                if (!(item is DependencyObject))
                    return;
                var key = item;
                // Items that were never watched are ignored.
                if (!m_Watchers.TryGetValue(key, out var watcher))
                    return;
                // The handler is removed before disposing, because clearing the binding can change
                // the watched value and would otherwise raise a needless refresh request.
                watcher.WatchedValueChanged -= OnItemValueChanged;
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
            /// Derives from DependencyObject so it can be a binding target; its only job is to turn
            /// changes of the bound value into WatchedValueChanged.
            /// </summary>
            private sealed class Watcher : DependencyObject, IDisposable
            {
                private static readonly DependencyProperty WatchedValueProperty =
                    DependencyProperty.Register(
                        "WatchedValue",
                        typeof(object),
                        typeof(Watcher),
                        new FrameworkPropertyMetadata(default, OnWatchedValueChanged));

                public Watcher(object target, PropertyPath path)
                {
                    // The item is held only through a WeakReference, and its Target is what gets
                    // reported for refresh.
                    Reference = new WeakReference(target);
                    // A one-way binding from the item's path to WatchedValue, so every change at
                    // the end of the path runs OnWatchedValueChanged.
                    this.SetBinding(WatchedValueProperty, target, path, null, null, BindingMode.OneWay);
                }

                public WeakReference Reference { get; private set; }

                public event EventHandler WatchedValueChanged;

                public void Dispose()
                {
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }

                private static void OnWatchedValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
                {
                    ((Watcher) obj).OnValueChanged(e);
                }

                private void OnValueChanged(DependencyPropertyChangedEventArgs e)
                {
                    WatchedValueChanged?.Invoke(this, EventArgs.Empty);
                }

                /// <summary>
                /// Only an explicit Dispose clears the binding. The finalizer passes false and does
                /// nothing, so the DependencyObject is not touched from the finalizer thread.
                /// </summary>
                private void Dispose(bool disposing)
                {
                    if (disposing)
                        BindingOperations.ClearBinding(this, WatchedValueProperty);
                }

                ~Watcher()
                {
                    Dispose(false);
                }
            }
        }
    }
}
