namespace DalroVio.Audio.Models.SourceEntity.Blocks
{
    /// <summary>
    /// Block-side view of a source entity. Its StateDetails ids key the state details that the
    /// source models (BaseSourceModel, PrioritySourceGpiModel) register for a source's format,
    /// type, channel layout and channel count.
    /// </summary>
    public class SourceEntityWrapper
    {
        public enum StateDetails
        {
            SourceFormat,
            SourceType,
            SourceChannelsType,
            SourceChannelsQuantity
        }
    }
}
