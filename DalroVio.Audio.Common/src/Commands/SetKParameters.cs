using DalroVio.Entities;
using DalroVio.Extensions;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set the Device K-Parameters
    /// </summary>
    public class SetKParameters : Command
    {
        /// <summary>
        /// Each per-channel array holds exactly two entries, index 0 for channel 1 and index 1 for
        /// channel 2, because the constructor always builds them from paired arguments.
        /// </summary>
        private readonly ushort m_IdleTime;
        private readonly byte[] m_InputGains;
        private readonly bool[] m_IsClipLimiterEnabled;
        private readonly bool[] m_IsGateEnabled;
        private readonly byte m_MaxMainsCurrent;
        private readonly byte[] m_MaxOutputVoltages;

        /// <summary>
        /// Constructor of SetKParameters
        /// </summary>
        /// <param name="inputGain1"></param>
        /// <param name="inputGain2"></param>
        /// <param name="isClipEnabled1"></param>
        /// <param name="isClipEnabled2"></param>
        /// <param name="isGateEnabled1"></param>
        /// <param name="isGateEnabled2"></param>
        /// <param name="maxOutVoltage1"></param>
        /// <param name="maxOutVoltage2"></param>
        /// <param name="maxMainsCurrent"></param>
        /// <param name="idleTime"></param>
        public SetKParameters(byte inputGain1,
                              byte inputGain2,
                              bool isClipEnabled1,
                              bool isClipEnabled2,
                              bool isGateEnabled1,
                              bool isGateEnabled2,
                              byte maxOutVoltage1,
                              byte maxOutVoltage2,
                              byte maxMainsCurrent,
                              ushort idleTime)
        {
            // The arrays are built here and are never exposed directly. The getters wrap them with
            // AsReadOnly, so callers cannot change the values after construction.
            m_InputGains = new []{inputGain1, inputGain2};
            m_IdleTime = idleTime;
            m_IsClipLimiterEnabled = new []{isClipEnabled1, isClipEnabled2};
            m_IsGateEnabled = new []{isGateEnabled1, isGateEnabled2};
            m_MaxMainsCurrent = maxMainsCurrent;
            m_MaxOutputVoltages = new []{maxOutVoltage1, maxOutVoltage2};
        }

        /// <summary>
        /// Get the Collection of InputGains
        /// </summary>
        public ReadOnlyCollection<byte> InputGains { get { return m_InputGains.AsReadOnly(); } }

        /// <summary>
        /// Get the Collection of IsClipLimiterEnabled
        /// </summary>
        public ReadOnlyCollection<bool> IsClipLimiterEnabled { get { return m_IsClipLimiterEnabled.AsReadOnly(); } }

        /// <summary>
        /// Get the Collection of IsGateEnabled
        /// </summary>
        public ReadOnlyCollection<bool> IsGateEnabled { get { return m_IsGateEnabled.AsReadOnly(); } }

        /// <summary>
        /// Get the Collection of MaxOutputVoltages
        /// </summary>
        public ReadOnlyCollection<byte> MaxOutputVoltages { get { return m_MaxOutputVoltages.AsReadOnly(); } }

        /// <summary>
        /// Get the Max allowed Mains Current
        /// </summary>
        public byte MaxMainsCurrent { get { return m_MaxMainsCurrent; } }

        /// <summary>
        /// Get the IdleTime of the Device
        /// </summary>
        public ushort IdleTime { get { return m_IdleTime; } }
    }
}
