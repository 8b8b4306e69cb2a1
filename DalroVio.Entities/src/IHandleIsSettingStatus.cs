/*
 * Exposes an is-setting-status flag, read-only as a property but changed through
 * SetIsSettingStatus.
 */
namespace DalroVio.Entities
{
    public interface IHandleIsSettingStatus
    {
        bool IsSettingStatus { get; }

        void SetIsSettingStatus( bool value );
    }
}
