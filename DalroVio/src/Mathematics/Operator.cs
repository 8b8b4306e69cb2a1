using System;
using System.Linq.Expressions;

namespace DalroVio.Mathematics
{
    /// <summary>
    /// Arithmetic on a generic numeric type, compiled once per type from the type's own operators.
    /// </summary>
    public static class Operator<T>
    {
        private static readonly Func<T, T, T> m_add = compile(Expression.Add);

        /// <summary>
        /// Returns <paramref name="left" /> + <paramref name="right" />.
        /// </summary>
        public static T Add(T left, T right) => m_add(left, right);

        private static Func<T, T, T> compile(Func<Expression, Expression, BinaryExpression> operation)
        {
            var left = Expression.Parameter(typeof(T), "left");
            var right = Expression.Parameter(typeof(T), "right");

            return Expression.Lambda<Func<T, T, T>>(operation(left, right), left, right).Compile();
        }
    }
}
