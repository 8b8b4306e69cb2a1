/*
 * Extension shortcuts that pass one Complex value, or a sequence of them, to
 * BitConverterEx.GetBytes to get a byte array.
 */
using System.Numerics;

namespace DalroVio.Extensions
{
    public static class ComplexExtensions
    {
        public static byte[] GetBytes(this Complex complex) => BitConverterEx.GetBytes(complex);
        public static byte[] GetBytes(this IEnumerable<Complex> complexEnumerable) => BitConverterEx.GetBytes(complexEnumerable);
    }
}
