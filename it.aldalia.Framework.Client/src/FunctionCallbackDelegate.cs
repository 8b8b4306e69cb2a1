/*
 * Callback signature receiving the calling IFunction and its FunctionResult.
 */
using it.aldalia.Framework.Client.Functions;

namespace it.aldalia.Framework.Client
{
  public delegate void FunctionCallbackDelegate(IFunction sender, FunctionResult res);
}
