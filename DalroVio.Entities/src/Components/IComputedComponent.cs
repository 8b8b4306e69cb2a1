/*
 * Extends a component with a computed state and a flag for its validity, plus start and stop calls
 * that each return a bool.
 */
namespace DalroVio.Entities.Components
{
    public interface IComputedComponent : IComponent
    {
        bool IsComputing
        {
            get;
        }

        bool IsComputedStateValid
        {
            get;
        }

        object ComputedState
        {
            get;
        }

        bool StartComputation();

        bool StopComputation(bool aborted);
    }
}
