namespace DalroVio.Entities
{
    /// <summary>
    /// Kind of memory a preset slot lives in.
    /// </summary>
    public enum MemoryTypeEnum
    {
        Flash,
        EEPROM,
        VOLATILE,
        User,
        SmartCard0,
        Both,
        PRESET,
        Usb,
        ControllerFlash,
        AmplifierFlash
    }
}
