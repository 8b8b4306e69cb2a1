namespace DalroVio.Audio.Entities.Interfaces
{
  /// <summary>
  /// A warning shown before a device is selected for an action (a firmware update): its text, and
  /// whether the device is skipped when the user does not confirm.
  /// </summary>
  public class SelectionAlert
  {
    public string Message { get; }

    public bool SkipIfUserNotConfirms { get; }

    public SelectionAlert(string message, bool skipIfUserNotConfirms)
    {
      Message = message;
      SkipIfUserNotConfirms = skipIfUserNotConfirms;
    }
  }
}
