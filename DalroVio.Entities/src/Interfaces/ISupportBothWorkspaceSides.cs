namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Marks an entity that can be placed on both sides of the workspace.
    /// </summary>
    public interface ISupportBothWorkspaceSides
    {
        /// <summary>
        /// True when the entity stands on the speaker side of the workspace.
        /// </summary>
        bool IsSpeakerSide { get; set; }
    }
}
