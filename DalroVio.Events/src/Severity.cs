namespace DalroVio.Events;

/// <summary>
/// How grave an event is, from none to the worst; conditions that combine several results keep
/// the highest value, so the order of the members is the order of gravity.
/// </summary>
public enum Severity
{
    None = 0,
    Inactive,
    Normal,
    Information,
    Message,
    ActiveWarning,
    Warning,
    Alert,
    Error,
    Danger,
    Low,
    Medium,
    Alarm,
}
