namespace DalroVio.Audio.Extensions.InstallationViews.Enums
{
    /// <summary>
    /// Size of a widget on a page; Undefined until a size is chosen.
    /// </summary>
    public enum UIControlSize
    {
        Undefined,
        Small,
        Large
    }
}
