namespace DalroVio.Audio.Common.Commands;

/// <summary>
/// Interface exposing the value of the setter
/// </summary>
public interface IBaseSetCommand {
    /// <summary>
    /// Boxed value to be applied; its concrete type depends on the command.
    /// </summary>
    object Value { get; }
}
