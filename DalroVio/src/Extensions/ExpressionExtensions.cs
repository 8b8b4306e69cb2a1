/*
 * Builds a predicate, as an expression tree, that tests whether a selected member equals any value
 * in a list. An empty list gives a predicate that is always false.
 */
using System.Linq.Expressions;

namespace DalroVio.Extensions
{
    public static class ExpressionExtensions
    {
        public static Expression<Func<TData, bool>> ToAnyEqualsExpression<TValue, TData>(this IEnumerable<TValue> values, Expression<Func<TData, TValue>> getValue)
        {
            Expression? expression = null;
            foreach (var value in values)
            {
                var equalSomeidExpression = Expression.Equal(getValue.Body, Expression.Constant(value, typeof(TValue)));

                // Values {1, 2} give x => sel(x) == 1 || sel(x) == 2, reusing the selector's body
                // and parameter instead of invoking it.
                expression = expression == null ? equalSomeidExpression : Expression.OrElse(expression, equalSomeidExpression);
            }
            if (expression == null)
            {
                // Never matches
                expression = Expression.Constant(false);
            }

            return Expression.Lambda<Func<TData, bool>>(expression, getValue.Parameters);
        }
    }
}
