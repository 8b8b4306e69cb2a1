
/*
 * Describes a component's remote state: a settable value with a raw form, a validity flag and a
 * settable coercion flag. It also declares calls to re-evaluate, invalidate or reset the state to
 * its default, and an update call that returns a bool, unlike the setter.
 */
namespace DalroVio.Entities.Components
{
    public interface IRemoteComponent : IComponent
    {
        bool IsRemoteStateValid
        {
            get;
        }

        object RemoteState
        {
            get;
            set;
        }

        object RawRemoteState
        {
            get;
        }

        bool IsValueCoerced
        {
            get;
            set;
        }

        void ReEvaluateRemoteState();

        bool UpdateRemoteState(object value);

        void InvalidateRemoteState();

        bool ResetRemoteStateToDefault();
    }
}
