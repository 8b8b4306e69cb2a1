/*
 * Reports whether the channel at a given integer index is available.
 */
namespace DalroVio.Entities
{
    public interface ISupportChannelAvailability
    {
        bool IsAvailableByIndex(int channelIdx);
    }
}
