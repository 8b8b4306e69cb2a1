using System;

namespace it.aldalia.Util.Delegate
{
    /// <summary>
    /// Wrapper delegate to work with two input and void return value
    /// </summary>
    public delegate void DoubleInputDelegate<TIn1, TIn2>(TIn1 inOne, TIn2 inTwo);
}
