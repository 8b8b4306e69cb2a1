/*
 * Declares a generic delegate that maps one input value to one output value.
 */
using System;

namespace it.aldalia.Util.Delegate
{
    public delegate OutputType InputOutputDelegate<InputType, OutputType>(InputType input);
}
