/*
 * Builds a two-argument comparison that orders the items of a CollectionViewSource by one named
 * property. It also builds a trigger that asks for a re-sort when that property changes on an
 * item. GetCompareFunction reads the four dependency properties and hands them to CreateFunction.
 * CreateFunction uses per-call reflection when ComparandsType is null, or a compiled expression
 * tree when it is set. Each property change callback ends in NotifyCompareFunctionChanged. The
 * nested Trigger subscribes weakly to each item's PropertyChanged and raises RefreshRequired only
 * for the sorted property, on the description's dispatcher thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Data;
using DalroVio.Extensions;

namespace DalroVio.Windows.Data
{
    public class PropertySortDescription : SortDescriptionBase
    {
        /// <summary>
        /// When set, the comparer is compiled against this type. When null, the property is looked
        /// up by reflection on each item's runtime type at every comparison.
        /// </summary>
        public static readonly DependencyProperty ComparandsTypeProperty = DependencyProperty.Register(nameof(ComparandsType), typeof(Type), typeof(PropertySortDescription), new FrameworkPropertyMetadata(null, OnComparandsTypeChanged));

        /// <summary>
        /// Defaults to Ascending; Descending negates every result, including those for null items.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register(nameof(Direction), typeof(ListSortDirection), typeof(PropertySortDescription), new FrameworkPropertyMetadata(ListSortDirection.Ascending, OnDirectionChanged));

        /// <summary>
        /// Optional comparer applied to the two property values. When null, the reflection path
        /// uses Comparer.Default and the compiled path uses Comparer&lt;T&gt;.Default for the
        /// property's type.
        /// </summary>
        public static readonly DependencyProperty CustomComparerProperty = DependencyProperty.Register(nameof(CustomComparer), typeof(IComparer), typeof(PropertySortDescription), new FrameworkPropertyMetadata(null, OnCustomComparerChanged));

        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register(nameof(PropertyName), typeof(string), typeof(PropertySortDescription), new FrameworkPropertyMetadata(string.Empty, OnPropertyNameChanged));

        /// <summary>
        /// Puts null items first, and items lacking the property before items that have it;
        /// otherwise it compares the property values. Direction isn't applied here, because
        /// CreateFunction negates the result for descending. Example: x.Age 3 and y.Age 5 with no
        /// custom comparer give a negative value, so x sorts first.
        /// </summary>
        private static int Compare(object x, object y, string propertyName, IComparer customComparer)
        {
            if (x == null)
            {
                if (y != null)
                {
                    return -1;
                }

                return 0;
            }
            if (y == null)
            {
                return 1;
            }

            // The property is looked up on each object's runtime type separately, so x and y may
            // be unrelated types that only share a property name.
            var xPropertyInfo = x.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy, true);
            var yPropertyInfo = y.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy, true);

            if (xPropertyInfo != null)
            {
                if (yPropertyInfo != null)
                {
                    // Both values come back boxed as object and are compared through the
                    // non-generic IComparer.
                    return (customComparer ?? Comparer.Default).Compare(xPropertyInfo.GetValue(x, null), yPropertyInfo.GetValue(y, null));
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (yPropertyInfo != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Compiles a lambda that behaves like Compare, but the property is resolved once against
        /// comparandsType and the direction is folded into each return. An argument that isn't a
        /// comparandsType becomes null through the 'as' cast and is ordered like a null item.
        /// </summary>
        private static Func<object, object, int> CreateFunctionFromExpression(string propertyName, ListSortDirection direction, Type comparandsType, IComparer customComparer)
        {
            var propertyInfo = comparandsType.GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy, true);
            // With no such property, every pair compares equal, so the order among items is left
            // to the view.
            if (propertyInfo == null)
            {
                return (a, b) => { return 0; };
            }

            var returnTarget = Expression.Label(typeof(int));
            var nullConstant = Expression.Constant(null);
            var negativeOneConstant = Expression.Constant(-1);
            var zeroConstant = Expression.Constant(0);
            var oneConstant = Expression.Constant(1);

            var Xvariable = Expression.Parameter(typeof(object), "x");
            var Yvariable = Expression.Parameter(typeof(object), "y");

            // Block-local typed copies of the two arguments, assigned by TypeAs in the block
            // below.
            var XAsCastExpression = Expression.Parameter(comparandsType, "X");
            var YAsCastExpression = Expression.Parameter(comparandsType, "Y");

            var XAsCastPropertyExpression = Expression.Property(XAsCastExpression, propertyInfo);
            var YAsCastPropertyExpression = Expression.Property(YAsCastExpression, propertyInfo);

            Expression compareExpression;
            if (customComparer == null)
            {
                // Comparer<TProperty>.Default compares the values at their own type, so value-type
                // properties aren't boxed.
                var comparerType = typeof(Comparer<>).MakeGenericType(propertyInfo.PropertyType);
                compareExpression = Expression.Property(null, comparerType.GetProperty("Default", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public) ?? throw new System.MissingFieldException($"Cant find property Default in {comparerType}"));
                System.Reflection.MethodInfo? compareFunction = comparerType.GetMethod("Compare", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public) ?? throw new System.MissingMethodException($"Cant find method Compare in {comparerType}");
                compareExpression = Expression.Call(compareExpression, compareFunction, XAsCastPropertyExpression, YAsCastPropertyExpression);
            }
            else
            {
                var comparerType = customComparer.GetType();
                compareExpression = Expression.Constant(customComparer, typeof(IComparer));
                System.Reflection.MethodInfo? compareFunction = typeof(IComparer).GetMethod("Compare", new[] { typeof(object), typeof(object) }) ?? throw new System.MissingMethodException($"Cant find method Compare in {comparerType}");
                // IComparer.Compare takes objects, so both property values are converted, which
                // boxes value types.
                compareExpression = Expression.Call(compareExpression, compareFunction, Expression.Convert(XAsCastPropertyExpression, typeof(object)), Expression.Convert(YAsCastPropertyExpression, typeof(object)));
            }

            // Here X is non-null. A null Y returns 1 (negated when descending); otherwise the
            // comparer's result is returned, also negated when descending.
            var YIsNullNegativeNegationExpression = Expression.IfThenElse(Expression.Equal(YAsCastExpression, nullConstant), Expression.Return(returnTarget, NegateIfNeeded(oneConstant, direction), typeof(int)), Expression.Return(returnTarget, NegateIfNeeded(compareExpression, direction), typeof(int)));
            // Here X is null. Both null gives 0; only X null gives -1, which becomes 1 when
            // descending, so null items move to the end of a descending sort.
            var YIsNullIfElseExpression = Expression.IfThenElse(Expression.Equal(YAsCastExpression, nullConstant), Expression.Return(returnTarget, zeroConstant, typeof(int)), Expression.Return(returnTarget, NegateIfNeeded(negativeOneConstant, direction), typeof(int)));
            var XIsNullIfElseExpression = Expression.IfThenElse(Expression.Equal(XAsCastExpression, nullConstant), YIsNullIfElseExpression, YIsNullNegativeNegationExpression);

            var blockExpression = Expression.Block(
                new[] { XAsCastExpression, YAsCastExpression },
                Expression.Assign(XAsCastExpression, Expression.TypeAs(Xvariable, comparandsType)),
                Expression.Assign(YAsCastExpression, Expression.TypeAs(Yvariable, comparandsType)),

                XIsNullIfElseExpression,
                Expression.Label(returnTarget, zeroConstant));

            var lambdaExpression = Expression.Lambda<Func<object, object, int>>(blockExpression, Xvariable, Yvariable);
            return lambdaExpression.Compile();
        }

        /// <summary>
        /// For Descending, wraps the expression in an arithmetic negation, so -1 becomes 1 and a
        /// comparer result of 2 becomes -2.
        /// </summary>
        private static Expression NegateIfNeeded(Expression expression, ListSortDirection direction)
        {
            return direction == ListSortDirection.Descending ? Expression.Negate(expression) : expression;
        }

        /// <summary>
        /// The static dependency property callbacks forward to the instance's virtual handlers so
        /// subclasses can react to each change.
        /// </summary>
        private static void OnComparandsTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertySortDescription)(object)obj).OnComparandsTypeChanged(e);
        }

        private static void OnDirectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertySortDescription)(object)obj).OnDirectionChanged(e);
        }

        private static void OnCustomComparerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertySortDescription)(object)obj).OnCustomComparerChanged(e);
        }

        private static void OnPropertyNameChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PropertySortDescription)(object)obj).OnPropertyNameChanged(e);
        }

        public Type ComparandsType
        {
            get { return (Type)GetValue(ComparandsTypeProperty); }
            set { SetValue(ComparandsTypeProperty, value); }
        }

        public ListSortDirection Direction
        {
            get { return (ListSortDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public IComparer CustomComparer
        {
            get { return (IComparer)GetValue(CustomComparerProperty); }
            set { SetValue(CustomComparerProperty, value); }
        }

        public string PropertyName
        {
            get { return (string)GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
        }

        public PropertySortDescription()
        {
        }

        /// <summary>
        /// Values go through the dependency property setters, so each value that differs from the
        /// default fires its change callback.
        /// </summary>
        public PropertySortDescription(string propertyName, ListSortDirection direction = ListSortDirection.Ascending, Type comparandsType = null, IComparer customComparer = null)
        {
            PropertyName = propertyName;
            Direction = direction;
            ComparandsType = comparandsType;
            CustomComparer = customComparer;
        }

        /// <summary>
        /// A function obtained earlier keeps the old settings, because CreateFunction captures the
        /// values instead of reading the properties at compare time.
        /// </summary>
        protected virtual void OnComparandsTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }

        protected virtual void OnDirectionChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }

        protected virtual void OnCustomComparerChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }

        protected virtual void OnPropertyNameChanged(DependencyPropertyChangedEventArgs e)
        {
            NotifyCompareFunctionChanged();
        }

        /// <summary>
        /// A null PropertyName is passed on as an empty string. The source is forwarded so an
        /// override of CreateFunction can use it.
        /// </summary>
        public override Func<object, object, int> GetCompareFunction(CollectionViewSource source)
        {
            return CreateFunction(PropertyName ?? string.Empty, Direction, ComparandsType, CustomComparer, source);
        }

        protected virtual Func<object, object, int> CreateFunction(string propertyName, ListSortDirection direction, Type comparandsType, IComparer customComparer, CollectionViewSource source)
        {
            // Without ComparandsType, reflection at each comparison handles mixed item types, at
            // the cost of two property lookups per call.
            if (comparandsType == null)
            {
                if (direction == ListSortDirection.Descending)
                {
                    // The whole result is negated, so nulls and items lacking the property move to
                    // the end.
                    return (x, y) => { return -Compare(x, y, propertyName, customComparer); };
                }
                else
                {
                    return (x, y) => { return Compare(x, y, propertyName, customComparer); };
                }
            }
            else
            {
                return CreateFunctionFromExpression(propertyName, direction, comparandsType, customComparer);
            }
        }

        /// <summary>
        /// Yields exactly one trigger per view source.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<ISortTrigger> CreateTriggers(CollectionViewSource source)
        {
            yield return new Trigger(this, source);
        }

        /// <summary>
        /// Freezable needs derived classes to supply a fresh instance for cloning.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new PropertySortDescription();
        }

        /// <summary>
        /// Watches items' property changes and requests a refresh when the sorted property changes.
        /// </summary>
        protected class Trigger : SortTriggerBase
        {
            public Trigger(ISortDescription description, CollectionViewSource collectionViewSource) : base(description, collectionViewSource)
            {
            }

            protected override void StopListenToItemEvents(object item)
            {
                if (item is INotifyPropertyChanged npc)
                {
                    // An empty property name registers for every property; filtering by name
                    // happens in OnItemPropertyChanged.
                    PropertyChangedEventManager.RemoveListener(npc, this, string.Empty);
                }
            }

            protected override void StartListenToItemEvents(object item)
            {
                if (item is INotifyPropertyChanged npc)
                {
                    PropertyChangedEventManager.AddListener(npc, this, string.Empty);
                }
            }

            /// <summary>
            /// Handles item PropertyChanged events here and passes anything else, such as source
            /// collection changes, to the base class.
            /// </summary>
            protected override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                if (managerType == typeof(PropertyChangedEventManager))
                {
                    OnItemPropertyChanged(sender, (PropertyChangedEventArgs)(object)e);

                    return true;
                }
                else
                {
                    return base.ReceiveWeakEvent(managerType, sender, e);
                }
            }

            /// <summary>
            /// The name check runs inside the dispatched action because PropertyName is a
            /// dependency property and must be read on the description's dispatcher thread. From
            /// another thread the action is posted with BeginInvoke rather than waited on. Only an
            /// exact, case-sensitive name match raises RefreshRequired, carrying the changed item.
            /// </summary>
            protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                var dispatcher = ((PropertySortDescription)(object)Description).Dispatcher;
                Action dispatch = () =>
                {
                    if (string.Equals(e.PropertyName, ((PropertySortDescription)(object)Description).PropertyName))
                    {
                        NotifyRefreshRequired(sender);
                    }
                };

                if (dispatcher.CheckAccess())
                {
                    dispatch();
                }
                else
                {
                    dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, dispatch);
                }
            }
        }
    }
}
