namespace DalroVio.Audio.Common.DSP4.MemoryMap;
/// <summary>
/// Main base area, which starts at 0x04000000 with a zero offset and a size of 6.
/// </summary>
public class MainBaseArea : MemoryArea
{
    private const int MAINBASE_START = 0x04000000;

    /// <summary>
    /// The base constructor is given zeros; the real values are set in the body.
    /// </summary>
    public MainBaseArea() : base(0, 0, 0)
    {
        StartAddress = MAINBASE_START;
        AddressOffset = 0x00000000;
        Size = 6;
    }
}
