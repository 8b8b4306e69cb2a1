/*
 * Adapts a Func to wider parameter and result types by wrapping it in a lambda that downcasts the
 * argument; the result widens through the type constraints.
 */
namespace DalroVio.Extensions
{
    public static class FuncExtensions
    {
        public static Func<TSourceResult, TResult> Cast<TSource, TResult, TSourceResult>(this Func<TSource, TResult> func)
            where TSource : TSourceResult
        {
            return func.Cast<TSource, TResult, TSourceResult, TResult>();
        }

        public static Func<TSourceResult, TResultResult> Cast<TSource, TResult, TSourceResult, TResultResult>(this Func<TSource, TResult> func)
            where TSource : TSourceResult
            where TResult : TResultResult
        {
            if (func == null)
            {
                return null;
            }

            // An argument that is not a TSource throws InvalidCastException, but only when the
            // returned delegate is called.
            return new Func<TSourceResult, TResultResult>(x => func((TSource)x));
        }
    }
}
