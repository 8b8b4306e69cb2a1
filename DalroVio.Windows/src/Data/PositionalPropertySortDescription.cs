/*
 * Sorts items by a named public property and breaks ties by the items' positions in the source
 * list. CreateFunction picks the strategy: a source that is not an IList goes to the base
 * PropertySortDescription. Without comparandsType, each comparison looks up the property on the
 * items' runtime types through the reflective Compare. With comparandsType,
 * CreateFunctionFromExpression compiles an expression tree once for that type. The reflective path
 * applies Direction by negating the whole result, while the compiled tree negates inside its
 * individual branches.
 */
using DalroVio.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    public class PositionalPropertySortDescription : PropertySortDescription
    {
        #region Private Methods

        /// <summary>
        /// Puts null items first, then items whose type lacks the property ahead of those that have
        /// it, then orders by property value. Ties, including two items that both lack the
        /// property, fall back to list index order when a collection is given.
        /// </summary>
        private static int Compare(object x, object y, string propertyName, IComparer customComparer, IList collection)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }
            else if (y == null)
            {
                return 1;
            }
            // The property is looked up separately on each item's type, so x and y may be
            // different types that share the property name.
            var propX = x.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy, true);
            var propY = y.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy, true);
            if (propX == null)
            {
                if (propY == null)
                {
                    if (collection != null)
                        return Comparer<int>.Default.Compare(collection.IndexOf(x), collection.IndexOf(y));
                    else
                        return 0;
                }
                else
                    return -1;
            }
            else if (propY == null)
                return 1;

            // Values are read by reflection and compared as objects, through the custom comparer
            // if one is given and Comparer.Default otherwise.
            int result = (customComparer ?? System.Collections.Comparer.Default).Compare(propX.GetValue(x), propY.GetValue(y));
            if (result == 0 && collection != null)
                return Comparer<int>.Default.Compare(collection.IndexOf(x), collection.IndexOf(y));
            else
                return result;
        }

        private static Func<object, object, int> CreateFunctionFromExpression(string propertyName, ListSortDirection direction, Type comparandsType, IComparer customComparer,
            CollectionViewSource source)
        {
            var prop = comparandsType.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy, true);
            // If the type has no such property, every pair compares as equal and no index
            // tie-break happens.
            if (prop == null)
                return new Func<object, object, int>((a, b) => { return 0; });

            var returnTarget = Expression.Label(typeof(int));
            var nullValue = Expression.Constant(null);
            var lessResult = Expression.Constant(-1);
            var zero = Expression.Constant(0);
            var greaterResult = Expression.Constant(1);

            var x = Expression.Parameter(typeof(object), "x");
            var y = Expression.Parameter(typeof(object), "y");

            // Typed locals that receive TypeAs casts of the arguments; an item that is not a
            // comparandsType becomes null here and is ordered like a null item.
            var comparand1 = Expression.Parameter(comparandsType, "X");
            var comparand2 = Expression.Parameter(comparandsType, "Y");

            var x_cast_prop = Expression.Property(comparand1, prop);
            var y_cast_prop = Expression.Property(comparand2, prop);
            Expression comparePropertyValues;
            // Without a custom comparer, Comparer<T>.Default for the property's own type is called
            // with the typed values, so value-type properties are not boxed.
            if (customComparer == null)
            {
                var t = typeof(Comparer<>).MakeGenericType(prop.PropertyType);
                var defaultProp = Expression.Property(null, t.GetProperty("Default", BindingFlags.Public | BindingFlags.Static) ?? throw new MissingFieldException($"Cant find property Default in {t}"));
                var compareMethod = t.GetMethod("Compare", BindingFlags.Public | BindingFlags.Instance) ?? throw new MissingMethodException($"Cant find method Compare in {t}");
                comparePropertyValues = Expression.Call(defaultProp, compareMethod, x_cast_prop, y_cast_prop);
            }
            else
            {
                var t = typeof(IComparer);
                var cmp = Expression.Constant(customComparer);
                var compareMethod = t.GetMethod("Compare", BindingFlags.Public | BindingFlags.Instance) ?? throw new MissingMethodException($"Cant find method Compare in {t}");
                // A custom comparer gets boxed values through IComparer.Compare.
                comparePropertyValues = Expression.Call(cmp, compareMethod, Expression.Convert(x_cast_prop, typeof(object)), Expression.Convert(y_cast_prop, typeof(object)));
            }
            // The resulting branches: X and Y both null give the index comparison; only X null
            // gives -1; only Y null gives 1. When both are present, the property values are
            // compared, and a result of 0 falls back to indices. The ±1 results are negated when
            // Direction is Descending.
            var ifThenCompareCollection = Expression.IfThenElse(Expression.Equal(comparand2, nullValue), Expression.Return(returnTarget, NegateIfNeeded(greaterResult, direction), typeof(int)),
                CompareIndicesIfZero(x, y, zero, comparePropertyValues, source, direction, returnTarget));
            var ifThenCompareMemberAgainstNull = Expression.IfThenElse(Expression.Equal(comparand2, nullValue), Expression.Return(returnTarget, CompareIndices(x, y, source), typeof(int)),
                Expression.Return(returnTarget, NegateIfNeeded(lessResult, direction), typeof(int)));
            var ifThenCompareMemberAgainstObject = Expression.IfThenElse(Expression.Equal(comparand1, nullValue), ifThenCompareMemberAgainstNull, ifThenCompareCollection);
            // Every branch returns to returnTarget, so the label's zero default is not reached;
            // the label exists to give the block its int result type.
            return Expression.Lambda<Func<object, object, int>>(
                Expression.Block(
                    new[] { comparand1, comparand2 },
                    Expression.Assign(comparand1, Expression.TypeAs(x, comparandsType)),
                    Expression.Assign(comparand2, Expression.TypeAs(y, comparandsType)),
                    ifThenCompareMemberAgainstObject,
                    Expression.Label(returnTarget, zero)),
                    x, y).Compile();
        }

        /// <summary>
        /// The value comparison is stored in a local so it is evaluated once, then both tested and
        /// returned.
        /// </summary>
        private static Expression CompareIndicesIfZero(Expression x, Expression y, ConstantExpression zero, Expression comparePropertyValues, CollectionViewSource source, ListSortDirection direction, LabelTarget returnLabel)
        {
            var result = Expression.Parameter(typeof(int), "result");
            var assignResult = Expression.Assign(result, comparePropertyValues);
            var ifResultEqualsZero = Expression.IfThenElse(
                Expression.Equal(result, zero),
                Expression.Return(returnLabel, NegateIfNeeded(CompareIndices(x, y, source), direction)),
                Expression.Return(returnLabel, NegateIfNeeded(result, direction)));
            return Expression.Block(new[] { result }, assignResult, ifResultEqualsZero);
        }

        private static Expression CompareIndices(Expression x, Expression y, CollectionViewSource source)
        {
            // Source is baked in as a constant when the function is built, so replacing Source
            // later does not change which list the compiled function searches.
            var sourceCollectionConstant = Expression.Constant(source.Source, typeof(IList));
            var indexOfMethod = typeof(IList).GetMethod("IndexOf", BindingFlags.Public | BindingFlags.Instance) ?? throw new MissingMethodException($"Cant find method IndexOf in {typeof(IList)}");
            var indexX = Expression.Call(sourceCollectionConstant, indexOfMethod, x);
            var indexY = Expression.Call(sourceCollectionConstant, indexOfMethod, y);
            return Expression.Call(Expression.Constant(Comparer<int>.Default, typeof(Comparer<int>)),
                typeof(Comparer<int>).GetMethod("Compare", new Type[] { typeof(int), typeof(int) }) ?? throw new MissingMethodException($"Cant find method Compare in {typeof(Comparer<int>)}"), indexX, indexY);
        }

        /// <summary>
        /// Direction is applied while the tree is built, so the compiled function has no runtime
        /// direction check.
        /// </summary>
        private static Expression NegateIfNeeded(Expression expression, ListSortDirection direction)
        {
            if (direction == ListSortDirection.Ascending)
                return expression;
            else
                return Expression.Negate(expression);
        }

        #endregion Private Methods

        #region Public Constructors

        public PositionalPropertySortDescription()
        {
        }

        public PositionalPropertySortDescription(string propertyName = null, ListSortDirection direction = ListSortDirection.Ascending, Type comparandsType = null,
            IComparer customComparer = null)
            : base(propertyName, direction, comparandsType, customComparer)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override Func<object, object, int> CreateFunction(string propertyName, ListSortDirection direction, Type comparandsType,
            IComparer customComparer, CollectionViewSource source)
        {
            // Positional ordering relies on IndexOf, so only IList sources take the positional
            // paths.
            if (source.Source is IList)
            {
                if (comparandsType == null)
                {
                    // The direction is decided once. Negating outside Compare also reverses the
                    // null ordering and ties: descending turns null-before-value (-1) into 1,
                    // which places nulls last.
                    if (direction != ListSortDirection.Ascending)
                    {
                        return (x, y) =>
                        {
                            // Unlike the compiled path, these reflective lambdas re-read Source on
                            // each comparison.
                            return -Compare(x, y, propertyName, customComparer, source.Source as IList);
                        };
                    }
                    else
                    {
                        return (x, y) =>
                        {
                            return Compare(x, y, propertyName, customComparer, source.Source as IList);
                        };
                    }
                }
                else
                {
                    return CreateFunctionFromExpression(propertyName, direction, comparandsType, customComparer, source);
                }
            }
            else
            {
                return base.CreateFunction(propertyName, direction, comparandsType, customComparer, source);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new PositionalPropertySortDescription();
        }

        #endregion Protected Methods
    }
}
