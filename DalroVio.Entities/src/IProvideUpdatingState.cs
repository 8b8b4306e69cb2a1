/*
 * Exposes two read-only flags: preset loading and updating from a remote client.
 */
namespace DalroVio.Entities
{
    public interface IProvideUpdatingState
    {
        bool IsPresetLoading { get; }
        bool IsUpdatingFromRemoteClient { get; }
    }
}
