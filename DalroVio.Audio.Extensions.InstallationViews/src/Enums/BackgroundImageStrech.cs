namespace DalroVio.Audio.Extensions.InstallationViews.Enums
{
    /// <summary>
    /// How a page background image fills the page (names from the BACKGROUNDIMAGESTRECH_* texts).
    /// </summary>
    public enum BackgroundImageStrech
    {
        FitToPage,
        CropToFillPage,
        TileToFillPage
    }
}
