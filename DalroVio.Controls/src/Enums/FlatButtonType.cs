namespace DalroVio.Controls.Enums
{
    /// <summary>
    /// How a <see cref="FlatButton"/> lays out its content.
    /// </summary>
    public enum FlatButtonType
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
