namespace DalroVio.Controls.Enums
{
    /// <summary>
    /// How a <see cref="FlatToggleButton"/> or <see cref="FlatDropDownButton"/> lays out its content.
    /// </summary>
    public enum FlatToggleButtonType
    {
        /// <summary>
        /// Only the image is shown.
        /// </summary>
        Image,

        /// <summary>
        /// The image is shown with its description beside it.
        /// </summary>
        ImageWithDescription
    }
}
