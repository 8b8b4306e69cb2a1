namespace DalroVio.Audio.Extensions.InstallationViews.Enums
{
    /// <summary>
    /// Device whose screen a web view is designed for (names from the VIEWPORTDEVICE_* texts);
    /// Custom means a size set by hand.
    /// </summary>
    public enum ViewportDevice
    {
        Custom,
        GalaxyS7S8S9Note8,
        GalaxyS8PlusS9Plus,
        GalaxyTab,
        GenericAndroid,
        GenericIpad,
        HuaweiP20,
        HuaweiP20Lite,
        HuaweiP8P9P10,
        IpadPro11Inch,
        IpadPro12Inch,
        Iphone11PromaxXr,
        Iphone11ProX,
        Iphone8,
        Iphone8Plus,
        MacBook,
        Pixel1And2,
        Pixel3,
        Pixel4,
        Redmi3And4Note3And4,
        RedmiNote5,
        Screen15Inch,
        Screen20Inch,
        Screen22Inch,
        SurfacePro
    }
}
