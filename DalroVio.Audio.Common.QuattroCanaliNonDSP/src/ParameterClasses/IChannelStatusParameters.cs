namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Status of each channel; every array holds one element per channel.
    /// </summary>
    public interface IChannelStatusParameters
    {
        int Channels { get; }
        bool[] ClippingStatus { get; }
        CutOffFrequency[] CutOffFrequencys { get; }
        GenericAlarmChannelStatusMask[] GenericAlarm { get; }
        bool[] HPFEnableStatus { get; }
        ImpedanceLevel[] ImpedanceLevels { get; }
        bool[] IsFault { get; }
        bool[] IsOverTemperature { get; }
        bool[] IsSOAThermalActive { get; }
        bool[] IsVRailFault { get; }
        double[] PotGain { get; }
        bool[] SignalPresenceStatus { get; }
        VoltageClipLevel[] VoltageClipLevels { get; }
    }
}
