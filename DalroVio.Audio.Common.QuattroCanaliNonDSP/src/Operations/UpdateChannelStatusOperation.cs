/*
 * Wraps a channel status parameters message. Channels and every per-channel array are read from
 * the message each time they are accessed, so the operation holds no copy, and a null message
 * fails on the first read. The arrays are returned as the message exposes them.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
    public class UpdateChannelStatusOperation : Operation, IChannelStatusParameters
    {
        private readonly IChannelStatusParameters m_message;

        public int Channels => m_message.Channels;
        public bool[] ClippingStatus => m_message.ClippingStatus;
        public CutOffFrequency[] CutOffFrequencys => m_message.CutOffFrequencys;
        public GenericAlarmChannelStatusMask[] GenericAlarm => m_message.GenericAlarm;
        public bool[] HPFEnableStatus => m_message.HPFEnableStatus;
        public ImpedanceLevel[] ImpedanceLevels => m_message.ImpedanceLevels;
        public bool[] IsFault => m_message.IsFault;
        public bool[] IsOverTemperature => m_message.IsOverTemperature;
        public bool[] IsSOAThermalActive => m_message.IsSOAThermalActive;
        public bool[] IsVRailFault => m_message.IsVRailFault;
        public double[] PotGain => m_message.PotGain;
        public bool[] SignalPresenceStatus => m_message.SignalPresenceStatus;
		public VoltageClipLevel[] VoltageClipLevels => m_message.VoltageClipLevels;

		public UpdateChannelStatusOperation(IChannelStatusParameters message)
        {
            m_message = message;
        }
    }
}
