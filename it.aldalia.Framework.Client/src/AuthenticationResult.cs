/*
 * Outcome of an authentication: Fail, Success or Cancel, fixed at 0, 1 and 2.
 */
namespace it.aldalia.Framework.Client
{
  public enum AuthenticationResult
  {
    Fail = 0,
    Success = 1,
    Cancel = 2
  }
}
