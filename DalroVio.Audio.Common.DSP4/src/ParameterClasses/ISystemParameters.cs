namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// System parameters block: routing, input selection, digital mode and backup, gain trim.
    /// </summary>
    public interface ISystemParameters
    {
        RoutingModeEnum ARoutingMode { get; set; }
        RoutingModeEnum BRoutingMode { get; set; }
        InputChannelSelectionEnum InputSel { get; set; }
        ReproductionModeEnum DigitalMode { get; set; }
        DigitalBackupEnum DigitalBackup { get; set; }
        double DigitalGainTrim { get; set; }
    }
}
