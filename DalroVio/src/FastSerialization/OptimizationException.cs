/*
 * Exception type that only passes its message to the base Exception.
 */
using System;

namespace DalroVio.FastSerialization
{
    public class OptimizationException : Exception
    {
        public OptimizationException(string message) : base(message)
        {
        }
    }
}
