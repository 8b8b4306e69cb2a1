namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Firmware description text of the device.
    /// </summary>
    public interface IGetFirmwareInfoParameters
    {
        string FirmwareInfo { get; }
    }
}
