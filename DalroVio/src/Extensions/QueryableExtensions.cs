/*
 * Builds an IQueryable filter that keeps a row when a supplied predicate holds for at least one
 * item of an in-memory list. The core WhereAny turns each item into constant expressions through a
 * delegate. It invokes the predicate with one shared row parameter plus those constants, then
 * joins the calls with OrElse into a single lambda passed to Where. The typed overloads only pick
 * the matching exprHelper method and forward to the core, so an item with n parts needs a
 * predicate taking the row and then n values in part order.
 */
using System.Linq.Expressions;

namespace DalroVio.Extensions;

public static class QueryableExtensions
{
    /// <summary>
    /// The predicate is untyped here. Expression.Invoke checks that the row parameter and the
    /// generated constants match its parameter count and types, and throws ArgumentException while
    /// the query is built if they do not.
    /// </summary>
    public static IQueryable<TSource> WhereAny<TSource, TElements>(
        this IQueryable<TSource> queryable,
        IEnumerable<TElements> elements,
        Expression predicate,
        Func<TElements, IEnumerable<Expression>> getPredicateParameters)
    {
        // One parameter instance is shared by every invocation and by the final lambda; a fresh
        // parameter per item would leave the body referring to a parameter the lambda does not
        // declare.
        ParameterExpression prototypeSubject = Expression.Parameter(typeof(TSource), "value");

        Expression? resultExpr = null;
        // elements is enumerated once, here, while the tree is built; its values are held as
        // constants and are not read again when the query runs.
        foreach (var element in elements)
        {
            var invokeExpr = Expression.Invoke(predicate, prototypeSubject.ToEnumerable().Merge(getPredicateParameters(element)));
            // Calls chain left to right: items a, b, c give ((p(value,a) || p(value,b)) ||
            // p(value,c)), so the short-circuit order follows the enumeration order.
            resultExpr = resultExpr == null ? invokeExpr : Expression.OrElse(resultExpr, invokeExpr);
        }
        if (resultExpr == null)
        {
            // With no items there is no call to OR together, so the result is an empty query
            // rather than an unfiltered one.
            return queryable.Take(0);
        }
        var predicateExpr = Expression.Lambda<Func<TSource, bool>>(resultExpr, prototypeSubject);

        return queryable.Where(predicateExpr);
    }

    public static IQueryable<TSource> WhereAny<TSource, TElements>(
        this IQueryable<TSource> queryable,
        IEnumerable<TElements> elements,
        Expression<Func<TSource, TElements, bool>> predicate)
    {
        // Each item becomes a single constant, so the predicate takes the row and then the item.
        return queryable.WhereAny(elements, predicate, exprHelper.ToConstantExpressionEnumerable);
    }

    public static IQueryable<TSource> WhereAny<TSource, TKey, TValue>(
        this IQueryable<TSource> queryable,
        IEnumerable<KeyValuePair<TKey, TValue>> elements,
        Expression<Func<TSource, TKey, TValue, bool>> predicate)
    {
        // Key maps to the predicate's second parameter and Value to its third.
        return queryable.WhereAny(elements, predicate, exprHelper.ToConstantExpressions);
    }

    public static IQueryable<TSource> WhereAny<TSource, TItem1, TItem2>(
        this IQueryable<TSource> queryable,
        IEnumerable<(TItem1, TItem2)> elements,
        Expression<Func<TSource, TItem1, TItem2, bool>> predicate)
    {
        return queryable.WhereAny(elements, predicate, exprHelper.ToConstantExpressions);
    }

    public static IQueryable<TSource> WhereAny<TSource, TItem1, TItem2>(
        this IQueryable<TSource> queryable,
        IEnumerable<Tuple<TItem1, TItem2>> elements,
        Expression<Func<TSource, TItem1, TItem2, bool>> predicate)
    {
        return queryable.WhereAny(elements, predicate, exprHelper.ToConstantExpressions);
    }

    public static IQueryable<TSource> WhereAny<TSource, TItem1, TItem2, TItem3>(
        this IQueryable<TSource> queryable,
        IEnumerable<(TItem1, TItem2, TItem3)> elements,
        Expression<Func<TSource, TItem1, TItem2, TItem3, bool>> predicate)
    {
        return queryable.WhereAny(elements, predicate, exprHelper.ToConstantExpressions);
    }

    public static IQueryable<TSource> WhereAny<TSource, TItem1, TItem2, TItem3>(
        this IQueryable<TSource> queryable,
        IEnumerable<Tuple<TItem1, TItem2, TItem3>> elements,
        Expression<Func<TSource, TItem1, TItem2, TItem3, bool>> predicate)
    {
        return queryable.WhereAny(elements, predicate, exprHelper.ToConstantExpressions);
    }

    public static IQueryable<TSource> WhereAny<TSource, TItem1, TItem2, TItem3, TItem4>(
        this IQueryable<TSource> queryable,
        IEnumerable<Tuple<TItem1, TItem2, TItem3, TItem4>> elements,
        Expression<Func<TSource, TItem1, TItem2, TItem3, TItem4, bool>> predicate)
    {
        return queryable.WhereAny(elements, predicate, exprHelper.ToConstantExpressions);
    }

    public static IQueryable<TSource> WhereAny<TSource, TItem1, TItem2, TItem3, TItem4>(
        this IQueryable<TSource> queryable,
        IEnumerable<(TItem1, TItem2, TItem3, TItem4)> elements,
        Expression<Func<TSource, TItem1, TItem2, TItem3, TItem4, bool>> predicate)
    {
        return queryable.WhereAny(elements, predicate, exprHelper.ToConstantExpressions);
    }

    /// <summary>
    /// Each method yields one constant per part in declaration order, which is the order the
    /// predicate's parameters after the row must follow.
    /// </summary>
    private static class exprHelper
    {
        public static IEnumerable<ConstantExpression> ToConstantExpressionEnumerable<TElement>(TElement obj)
        {
            yield return Expression.Constant(obj);
        }

        public static IEnumerable<ConstantExpression> ToConstantExpressions<T1, T2>(Tuple<T1, T2> tuple)
        {
            yield return Expression.Constant(tuple.Item1);
            yield return Expression.Constant(tuple.Item2);
        }

        public static IEnumerable<ConstantExpression> ToConstantExpressions<T1, T2>(KeyValuePair<T1, T2> pair)
        {
            yield return Expression.Constant(pair.Key);
            yield return Expression.Constant(pair.Value);
        }

        public static IEnumerable<ConstantExpression> ToConstantExpressions<T1, T2>((T1, T2) tuple)
        {
            yield return Expression.Constant(tuple.Item1);
            yield return Expression.Constant(tuple.Item2);
        }

        public static IEnumerable<ConstantExpression> ToConstantExpressions<T1, T2, T3>(Tuple<T1, T2, T3> tuple)
        {
            yield return Expression.Constant(tuple.Item1);
            yield return Expression.Constant(tuple.Item2);
            yield return Expression.Constant(tuple.Item3);
        }

        public static IEnumerable<ConstantExpression> ToConstantExpressions<T1, T2, T3>((T1, T2, T3) tuple)
        {
            yield return Expression.Constant(tuple.Item1);
            yield return Expression.Constant(tuple.Item2);
            yield return Expression.Constant(tuple.Item3);
        }

        public static IEnumerable<ConstantExpression> ToConstantExpressions<T1, T2, T3, T4>(Tuple<T1, T2, T3, T4> tuple)
        {
            yield return Expression.Constant(tuple.Item1);
            yield return Expression.Constant(tuple.Item2);
            yield return Expression.Constant(tuple.Item3);
            yield return Expression.Constant(tuple.Item4);
        }

        public static IEnumerable<ConstantExpression> ToConstantExpressions<T1, T2, T3, T4>((T1, T2, T3, T4) tuple)
        {
            yield return Expression.Constant(tuple.Item1);
            yield return Expression.Constant(tuple.Item2);
            yield return Expression.Constant(tuple.Item3);
            yield return Expression.Constant(tuple.Item4);
        }
    }
}
