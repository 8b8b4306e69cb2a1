/*
 * Declares a generic delegate that takes one input and returns nothing.
 */
using System;

namespace it.aldalia.Util.Delegate
{
    public delegate void SingleInputDelegate<TIn>(TIn input);
}
