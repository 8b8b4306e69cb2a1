namespace DalroVio.Interfaces;

/// <summary>
/// Defines an object whose change notifications can be paused; notices raised while paused are
/// dropped, and Refresh re-announces the whole state after resuming.
/// </summary>
public interface INotifyPausable
{
    /// <summary>
    /// Gets or sets whether change notifications are raised.
    /// </summary>
    bool IsNotifying { get; set; }

    /// <summary>
    /// Raises the notices that tell listeners to re-read the whole state.
    /// </summary>
    void Refresh();
}
