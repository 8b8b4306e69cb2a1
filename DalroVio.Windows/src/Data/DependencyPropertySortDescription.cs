/*
 * Sorts items by the value each one holds for a chosen dependency property, and asks for a re-sort
 * when that value changes on an item. Setting Direction, Comparer or DependencyProperty runs
 * NotifyCompareFunctionChanged through the change callbacks. This matters because
 * GetCompareFunction copies all three when it is called, and the delegate it returns does not see
 * later changes. CreateTriggers supplies a Trigger that hooks a value-changed handler on each
 * DependencyObject item and passes the changed item to NotifyRefreshRequired, recording per item
 * which property it hooked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    public class DependencyPropertySortDescription : SortDescriptionBase
    {
        #region Public Fields

        /// <summary>
        /// Starts as Ascending; any other value makes the compare function negate its result.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty =
            DependencyProperty.Register("Direction", typeof(ListSortDirection), typeof(DependencyPropertySortDescription), new FrameworkPropertyMetadata(ListSortDirection.Ascending, OnDirectionChanged));

        /// <summary>
        /// Null by default, in which case the compare function falls back to
        /// System.Collections.Comparer.Default.
        /// </summary>
        public static readonly DependencyProperty ComparerProperty =
            DependencyProperty.Register("Comparer", typeof(IComparer), typeof(DependencyPropertySortDescription), new FrameworkPropertyMetadata(null, OnComparerChanged));

        /// <summary>
        /// The property read from both items; while it is null, the compare function returns 0 for
        /// every pair and the trigger hooks nothing.
        /// </summary>
        public static readonly DependencyProperty DependencyPropertyProperty =
            DependencyProperty.Register("DependencyProperty", typeof(DependencyProperty), typeof(DependencyPropertySortDescription), new FrameworkPropertyMetadata(null, OnDependencyPropertyChanged));

        #endregion Public Fields

        #region Private Methods

        /// <summary>
        /// WPF passes the instance whose value changed; these static callbacks forward to the
        /// protected virtual overloads so subclasses can change the reaction.
        /// </summary>
        private static void OnDirectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((DependencyPropertySortDescription)obj).OnDirectionChanged(e);
        }

        private static void OnComparerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((DependencyPropertySortDescription)obj).OnComparerChanged(e);
        }

        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((DependencyPropertySortDescription)obj).OnDependencyPropertyChanged(e);
        }

        #endregion Private Methods

        #region Public Properties

        public ListSortDirection Direction
        {
            get { return (ListSortDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public IComparer Comparer
        {
            get { return (IComparer)GetValue(ComparerProperty); }
            set { SetValue(ComparerProperty, value); }
        }

        public DependencyProperty DependencyProperty
        {
            get { return (DependencyProperty)GetValue(DependencyPropertyProperty); }
            set { SetValue(DependencyPropertyProperty, value); }
        }

        #endregion Public Properties

        #region Constructors

        public DependencyPropertySortDescription()
        {
        }

        /// <summary>
        /// Setting a non-null property here goes through the dependency property system, so
        /// OnDependencyPropertyChanged fires during construction.
        /// </summary>
        public DependencyPropertySortDescription(DependencyProperty dependencyProperty) : this()
        {
            DependencyProperty = dependencyProperty;
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// All three change handlers do the same thing, because a change to any input makes
        /// previously returned compare functions stale.
        /// </summary>
        protected virtual void OnDirectionChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }

        protected virtual void OnComparerChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }

        protected virtual void OnDependencyPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Reads the three properties once into locals, so the returned delegate keeps these values
        /// even if the properties change later; the source parameter is not used here.
        /// </summary>
        public override Func<object, object, int> GetCompareFunction(CollectionViewSource source)
        {
            IComparer comparer = Comparer;
            ListSortDirection direction = Direction;
            DependencyProperty property = DependencyProperty;

            return (x, y) =>
            {
                DependencyObject o1 = x as DependencyObject;
                DependencyObject o2 = y as DependencyObject;
                // A pair in which either item is not a DependencyObject, or for which no property
                // is set, compares as equal.
                if (o1 == null || o2 == null || property == null)
                {
                    return 0;
                }

                object value1 = o1.GetValue(property);
                object value2 = o2.GetValue(property);
                // Values are compared as boxed objects. With no Comparer set, Comparer.Default
                // relies on the values' IComparable, so 3 against 5 gives a negative result.
                int result = (comparer ?? System.Collections.Comparer.Default).Compare(value1, value2);

                // Descending flips the sign: 3 against 5 is negative ascending and positive
                // descending, which puts 5 first.
                return direction == ListSortDirection.Ascending ? result : -result;
            };
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Freezable cloning calls this to get a fresh instance of the same type before copying the
        /// property values.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new DependencyPropertySortDescription();
        }

        public override IEnumerable<ISortTrigger> CreateTriggers(CollectionViewSource source)
        {
            yield return new Trigger(this, source);
        }

        #endregion Protected Methods

        #region Protected Classes

        protected class Trigger : SortTriggerBase
        {
            /// <summary>
            /// Maps each hooked item to the property it was hooked on, since the description's
            /// property may be replaced while items are still hooked.
            /// </summary>
            private readonly Dictionary<DependencyObject, DependencyProperty> listenedProperties = new Dictionary<DependencyObject, DependencyProperty>();

            #region Constructors

            public Trigger(DependencyPropertySortDescription description, CollectionViewSource source)
                : base(description, source)
            {
            }

            #endregion Constructors

            #region Protected Methods

            protected override void StartListenToItemEvents(object item)
            {
                base.StartListenToItemEvents(item);

                DependencyObject dependencyObject = item as DependencyObject;
                if (dependencyObject != null)
                {
                    // The property is remembered per item so the remove call targets the same
                    // property as the add call, even if it changes in between.
                    DependencyProperty dependencyProperty = ((DependencyPropertySortDescription)Description).DependencyProperty;
                    if (dependencyProperty != null)
                    {
                        // The descriptor is looked up for the item's runtime type, and
                        // AddValueChanged attaches the handler for this one item.
                        DependencyPropertyDescriptor.FromProperty(dependencyProperty, item.GetType()).AddValueChanged(item, OnDependencyPropertyChanged);
                        // The indexer overwrites any earlier entry, so an item added twice keeps
                        // only its latest record.
                        listenedProperties[dependencyObject] = dependencyProperty;
                    }
                }
            }

            protected override void StopListenToItemEvents(object item)
            {
                base.StopListenToItemEvents(item);

                DependencyObject dependencyObject = item as DependencyObject;
                if (dependencyObject != null)
                {
                    DependencyProperty dependencyProperty;
                    // A recorded item is unhooked from the property it was hooked on; an
                    // unrecorded one falls back to the description's current property.
                    if (listenedProperties.TryGetValue(dependencyObject, out dependencyProperty))
                    {
                        listenedProperties.Remove(dependencyObject);
                    }
                    else
                    {
                        dependencyProperty = ((DependencyPropertySortDescription)Description).DependencyProperty;
                    }
                    if (dependencyProperty != null)
                    {
                        DependencyPropertyDescriptor.FromProperty(dependencyProperty, item.GetType()).RemoveValueChanged(item, OnDependencyPropertyChanged);
                    }
                }
            }

            #endregion Protected Methods

            #region Private Methods

            /// <summary>
            /// The sender is the item whose value changed, and only that item is reported.
            /// </summary>
            private void OnDependencyPropertyChanged(object sender, EventArgs args)
            {
                NotifyRefreshRequired(sender);
            }

            #endregion Private Methods
        }

        #endregion Protected Classes
    }
}
