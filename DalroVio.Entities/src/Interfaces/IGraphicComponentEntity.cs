namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Entity drawn on the workspace (notes, shapes, images) rather than a device.
    /// </summary>
    public interface IGraphicComponentEntity : IEntity
    {
        /// <summary>
        /// True when the entity stands on the speaker side of the workspace.
        /// </summary>
        bool IsSpeakerSide { get; set; }

        /// <summary>
        /// True when the workspace must not place the entity by itself (images, connection paths).
        /// </summary>
        bool IgnoreAutopositioning { get; }
    }

}
