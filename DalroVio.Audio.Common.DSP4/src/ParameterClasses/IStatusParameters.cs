namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// Status block: readiness, protections, temperatures, rails, GPS, DSP load and the input playing.
    /// </summary>
    public interface IStatusParameters
    {
        bool Ready { get; set; }
        byte PresetNumber { get; set; }
        bool PresetModified { get; set; }
        bool ProtectionCh1 { get; set; }
        bool ProtectionCh2 { get; set; }
        bool ProtectionCh3 { get; set; }
        bool ProtectionCh4 { get; set; }
        ushort TemperatureCh1Ch2 { get; set; }
        ushort TemperatureCh3Ch4 { get; set; }
        short V12Positive { get; set; }
        short V12Negative { get; set; }
        short V5Positive { get; set; }
        short VExt { get; set; }
        KeyPressedEnum KeyPressed { get; set; }
        double ExternalInputGain { get; set; }
        double XAxisAccelerometers { get; set; }
        double YAxisAccelerometers { get; set; }
        double ZAxisAccelerometers { get; set; }
        double GpsLatitude { get; set; }
        double GpsLongitude { get; set; }
        double GpsAltitude { get; set; }
        GpsFixStatusEnum GpsFixStatus { get; set; }
        double GpsPdop { get; set; }
        double DspLoad { get; set; }
        double DspLoadPeak { get; set; }
        bool SignalPresence { get; set; }
        CurrentInputPlayingEnum CurrentInputPlaying { get; set; }
        string LocalTime { get; set; }
        bool AnalogSignalPresence { get; set; }
        bool DigitalLeftSignalPresence { get; set; }
        bool DigitalRightSignalPresence { get; set; }
    }
}
