/*
 * Reports whether channels are linkable and can be signalled to re-evaluate that state.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideAreChannelsLinkable
    {
        bool AreChannelsLinkable { get; }

        void SignalEvaluateChannelsLinkableState();
    }
}
