/*
 * Redeclares EditableState as get-only with new; the setter stays reachable through
 * IEditableComponent.
 */
namespace DalroVio.Entities.Components;

public interface IReadOnlyComponent : IEditableComponent
{
    new object EditableState { get; }
}
