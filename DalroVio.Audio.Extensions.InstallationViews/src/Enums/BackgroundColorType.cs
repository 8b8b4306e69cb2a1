namespace DalroVio.Audio.Extensions.InstallationViews.Enums
{
    /// <summary>
    /// How a page or widget background is painted (names from the BACKGROUNDCOLORTYPE_* texts).
    /// </summary>
    public enum BackgroundColorType
    {
        SolidColor,
        GradientColorHorizontal,
        GradientColorVertical,
        GradientColorDiagonal
    }
}
