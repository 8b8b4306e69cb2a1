
/*
 * Adds a settable editable state, a read-only raw form of it, and a call that re-evaluates it.
 */
namespace DalroVio.Entities.Components
{
    public interface IEditableComponent : IComponent
    {
        object EditableState
        {
            get;
            set;
        }

        object RawEditableState
        {
            get;
        }

        void ReEvaluateEditableState();
    }
}
