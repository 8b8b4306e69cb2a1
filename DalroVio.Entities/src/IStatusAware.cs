/*
 * Gets and sets a BaseStatus, each call optionally qualified by a StatusOperation that defaults to
 * Undefined.
 */
namespace DalroVio.Entities
{
    public interface IStatusAware
    {
        BaseStatus GetStatus( StatusOperation operation = StatusOperation.Undefined );

        void SetStatus( BaseStatus status, StatusOperation operation = StatusOperation.Undefined );
    }
}
