namespace DalroVio.Entities.Firmware
{
    /// <summary>
    /// A model whose firmware is published on a feed: the feed's address and the model's id in it.
    /// </summary>
    public interface IProvideFirmwareFeedInfo
    {
        /// <summary>
        /// The model's id in the feed (the <c>Model</c> of its entries).
        /// </summary>
        string FirmwareModelIdentifier { get; }

        string FirmwareUpdateFeedUrl { get; }
    }
}
