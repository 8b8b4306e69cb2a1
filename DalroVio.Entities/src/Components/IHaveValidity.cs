namespace DalroVio.Entities.Components;

/// <summary>
/// Components which implement this interface should be considered in order to check
/// its "user defined validity" status.
/// </summary>
public interface IHaveValidity
{
    /// <summary>
    /// Invalidity status of the implementor component.
    /// </summary>
    bool IsInvalid { get; internal set; }
}
