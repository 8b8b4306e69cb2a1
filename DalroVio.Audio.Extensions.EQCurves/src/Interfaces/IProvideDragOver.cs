namespace DalroVio.Audio.Extensions.EQCurves.Interfaces
{
    /// <summary>
    /// An item that shows whether something is being dragged over it.
    /// </summary>
    public interface IProvideDragOver
    {
        /// <summary>
        /// Whether or not an object is currently being dragged over the item.
        /// </summary>
        bool IsDraggingOver { get; set; }
    }
}
