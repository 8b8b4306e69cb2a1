namespace Armonia.UI
{
    public interface IHaveImageSizeHint
    {
        /// <summary>
        /// Gets or sets the size hint for an image resource
        /// </summary>
        SizeHint ImageSizeHint { get; set; }
    }

    /// <summary>
    /// Only a hint for image size, in increasing order. The exact pixel size is left to the
    /// consumer.
    /// </summary>
    public enum SizeHint
    {
        Small,
        Medium,
        Large,
    }
}
