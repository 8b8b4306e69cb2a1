/*
 * Event signature for function calls, carrying a sender and FunctionCallEventArgs, as raised by
 * IAction.FunctionCall.
 */
using it.aldalia.Framework.Client.Functions;

namespace it.aldalia.Framework.Client
{
    public delegate void FunctionCallDelegate(object sender, FunctionCallEventArgs args);
}
