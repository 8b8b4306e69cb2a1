/*
 * Joins the encodable and editable contracts and adds a settable decoded form of the editable
 * state.
 */
namespace DalroVio.Entities.Components
{
    public interface IEncodableEditableComponent : IEncodableComponent, IEditableComponent
    {
        object DecodedEditableState
        {
            get;
            set;
        }
    }
}
