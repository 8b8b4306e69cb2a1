/*
 * Holds one amplifier channel's settings as public properties: plain numbers, protocol enums from
 * IPALParameters, and six nested parameter objects. The default constructor creates the nested
 * objects. The copy constructor copies the value-type properties directly and calls Clone on each
 * nested object, and both Clone methods go through that copy constructor. ToString writes every
 * property in a fixed order, one per CRLF-terminated line, and inserts each nested object's own
 * text between marker lines.
 */
using DalroVio.Interfaces;

namespace IPALCommon.ProtocolData
{
    /// <summary>
    /// Settings for one amplifier channel. The nested parameter objects are deep-copied, so a clone
    /// can be edited without touching the source.
    /// </summary>
    [System.Serializable]
    public class ChannelParameters : ICloneable<ChannelParameters>, System.ICloneable
    {
        public float ActiveInductance { get; set; }
        public int Delay { get; set; }
        public EfficiencyProtectionParams EfficiencyProtectionParams { get; set; }
        public EnergySaveParams EnergySaveParams { get; set; }
        public GateParams GateParams { get; set; }
        /// <summary>
        /// Signed, so negative gains survive the hex round trip on a little-endian host: -1 encodes
        /// as "0000FFFF", and decodeHexArray reads that back as FF FF 00 00, which ToInt16 turns
        /// into -1 again.
        /// </summary>
        public short InternalGain { get; set; }
        public bool IsExternalGainDisabled { get; set; }
        public bool IsPressureSensorGain20Enabled { get; set; }
        /// <summary>
        /// When decoded, only a first byte of 0x00 gives Pressure; any other byte gives Speaker.
        /// </summary>
        public IPALParameters.ChannelModeType Mode { get; set; }
        public ushort OverCurrentProtection { get; set; }
        public IPALParameters.ChannelReversedType PhaseReversed { get; set; }
        public PhysicalSpeakerModelParams PhysicalSpkModParams { get; set; }
        public PressureModelParams PressureModParams { get; set; }
        /// <summary>
        /// All four bytes of this uint fit the 8 hex characters, so no digits are lost when it is
        /// encoded.
        /// </summary>
        public uint Rp { get; set; }
        public IPALParameters.EnableDisableType SafeMode { get; set; }
        public ushort SafeModeThreshold { get; set; }
        /// <summary>
        /// Tag and Version print as four upper-case hex digits, so 0x1A appears as "001A".
        /// </summary>
        public ushort Tag { get; set; }
        public ushort Version { get; set; }
        public VirtualSpeakerModeParams VirtualSpkModParams { get; set; }

        /// <summary>
        /// Throws NullReferenceException if any nested parameter object of other is null.
        /// </summary>
        public ChannelParameters(ChannelParameters other)
        {
            // Every property copied by plain assignment is a value type, so the copy and other
            // never share these values.
            ActiveInductance = other.ActiveInductance;
            Delay = other.Delay;
            // Cloning the nested objects, rather than sharing the references, keeps the copy
            // independent of other.
            EfficiencyProtectionParams = other.EfficiencyProtectionParams.Clone();
            EnergySaveParams = other.EnergySaveParams.Clone();
            GateParams = other.GateParams.Clone();
            InternalGain = other.InternalGain;
            IsExternalGainDisabled = other.IsExternalGainDisabled;
            IsPressureSensorGain20Enabled = other.IsPressureSensorGain20Enabled;
            Mode = other.Mode;
            OverCurrentProtection = other.OverCurrentProtection;
            PhaseReversed = other.PhaseReversed;
            PhysicalSpkModParams = other.PhysicalSpkModParams.Clone();
            PressureModParams = other.PressureModParams.Clone();
            Rp = other.Rp;
            SafeMode = other.SafeMode;
            SafeModeThreshold = other.SafeModeThreshold;
            Tag = other.Tag;
            Version = other.Version;
            VirtualSpkModParams = other.VirtualSpkModParams.Clone();
        }

        /// <summary>
        /// Creates every nested object, so both the copy constructor and ToString can rely on them
        /// being non-null.
        /// </summary>
        public ChannelParameters()
        {
            PressureModParams = new PressureModelParams();
            VirtualSpkModParams = new VirtualSpeakerModeParams();
            PhysicalSpkModParams = new PhysicalSpeakerModelParams();
            EfficiencyProtectionParams = new EfficiencyProtectionParams();
            GateParams = new GateParams();
            EnergySaveParams = new EnergySaveParams();
        }

        /// <summary>
        /// Each nested block is wrapped by the same marker line, once before it and once after.
        /// PressureModParams, VirtualSpkModParams and PhysicalSpkModParams must be non-null here,
        /// because ToString is called on them directly.
        /// </summary>
        public override string ToString()
        {
            string returnString = "";
            // The nested ToString results are inserted with no separator added, so each closing
            // marker follows whatever text that object ends with. ActiveInductance uses the
            // default float ToString, so its decimal separator follows the current culture.
            returnString +=
                "" +
                "Tag: " + Tag.ToString("X4") + "\r\n" +
                "Version: " + Version.ToString("X4") + "\r\n" +
                "PhaseReversed: " + PhaseReversed.ToString() + "\r\n" +
                "Delay: " + Delay.ToString() + "\r\n" +
                "--- EnergySaveParams: " +  "\r\n" + this.EnergySaveParams.ToString() + "--- EnergySaveParams: " + "\r\n" +
                "InternalGain: " + InternalGain.ToString() + "\r\n" +
                "OverCurrentProtection: " + OverCurrentProtection.ToString() + "\r\n" +
                "Mode: " + Mode.ToString() + "\r\n" +
                "SafeMode: " + SafeMode.ToString() + "\r\n" +
                "SafeModeThreshold: " + SafeModeThreshold.ToString() + "\r\n" +
                "Rp: " + Rp.ToString() + "\r\n" +
                "--- PressureModParams: " + "\r\n" + PressureModParams.ToString() + "--- PressureModParams: " + "\r\n" +
                "--- VirtualSpkModParams: " + "\r\n" + VirtualSpkModParams.ToString() + "--- VirtualSpkModParams: " + "\r\n" +
                "--- PhysicalSpkModParams: " + "\r\n" + PhysicalSpkModParams.ToString() + "--- PhysicalSpkModParams: " + "\r\n" +
                "--- GateParams: " + "\r\n" + GateParams.ToString() + "--- GateParams: " + "\r\n" +
                "ActiveInductance: " + ActiveInductance.ToString() + "\r\n" +
                "IsExternalGainDisabled: " + IsExternalGainDisabled.ToString() + "\r\n" +
                "IsPressureSensorGain20Enabled: " + IsPressureSensorGain20Enabled.ToString() + "\r\n" +
                "--- EfficiencyProtectionParams: " + "\r\n" + EfficiencyProtectionParams.ToString() + "--- EfficiencyProtectionParams: " + "\r\n";
            return returnString;
        }

        /// <summary>
        /// Explicit implementation, so callers holding only System.ICloneable still receive a
        /// ChannelParameters built by the typed Clone.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Cloning a default-constructed instance always works. One whose nested property has been
        /// set to null throws inside the copy constructor.
        /// </summary>
        public ChannelParameters Clone()
        {
            return new ChannelParameters(this);
        }
    }
}
