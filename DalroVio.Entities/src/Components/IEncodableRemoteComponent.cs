/*
 * Adds a read-only decoded remote state to an encodable component.
 */
namespace DalroVio.Entities.Components;

public interface IEncodableRemoteComponent : IEncodableComponent
{
    object DecodedRemoteState { get; }
}
