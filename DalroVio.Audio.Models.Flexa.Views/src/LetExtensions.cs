using System;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Chains a step on a value inside one expression, as the views' event handlers write it.
    /// </summary>
    public static class LetExtensions
    {
        /// <summary>
        /// Hands the value to the selector and returns what it gives.
        /// </summary>
        public static TResult Let<T, TResult>(this T value, Func<T, TResult> selector)
        {
            return selector(value);
        }

        /// <summary>
        /// Takes a second value from the selector and, when there is one, runs the action on it
        /// together with the first.
        /// </summary>
        public static void Let<T, TOther>(this T value, Func<T, TOther> selector, Action<TOther, T> action)
            where TOther : class
        {
            var other = selector(value);
            if (other != null)
                action(other, value);
        }
    }
}
