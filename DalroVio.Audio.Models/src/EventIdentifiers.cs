namespace DalroVio.Audio.Models
{
    /// <summary>
    /// Static class containing all event identifiers
    /// </summary>
    public static class EventIdentifiers
    {
        /// <summary>
        /// Mains connection was lost
        /// </summary>
        public const string MainsLost = "{5A944A4B-26FF-4e59-BC7B-1385B3C13723}";

        /// <summary>
        /// AES/EBU connection was lost
        /// </summary>
        public const string AES3Lost = "{DEF59820-56E9-446E-A7DB-27C49C34DF79}";

        /// <summary>
        /// A high temperature condition was detected
        /// </summary>
        public const string HighTemperature = "{4E19620D-6072-4ac2-9F5C-7880B2305B5C}";

        /// <summary>
        /// A global high temperature condition was detected
        /// </summary>
        public const string GlobalHighTemperature = "{D3711B1D-B169-49C9-873B-638496A5BD4F}";

        /// <summary>
        /// A high temperature notification was received
        /// </summary>
        public const string HighTemperatureNotification = "{93B816CF-6C37-42E8-A9E1-7046BB4E97EC}";

        /// <summary>
        /// A protection condition was detected
        /// </summary>
        public const string ProtectionChX = "{13C014FF-D7B8-4030-9407-7A2670D58942}";

        /// <summary>
        /// A protection condition was detected on channel 1
        /// </summary>
        public const string ProtectionCh1 = "{13C014FF-D7B8-4030-9407-7A2670D58941}";

        /// <summary>
        /// A protection condition was detected on channel 2
        /// </summary>
        public const string ProtectionCh2 = "{C6B75116-6299-44ac-92E7-A08FB4CBD853}";

        /// <summary>
        /// A high DSP load condition was detected
        /// </summary>
        public const string DspLoad = "{586B12B2-51B9-43E8-883D-FC1DE643EE66}";

        /// <summary>
        /// An out of range impedance measurement was received
        /// </summary>
        public const string ImpedanceOutOfRangeChX = "{D984B223-87E5-402e-9565-F17A68C8602e}";

        /// <summary>
        /// An out of range impedance measurement was received on channel 1
        /// </summary>
        public const string ImpedanceOutOfRangeCh1 = "{D984B223-87E5-402e-9565-F17A68C8602F}";

        /// <summary>
        /// An out of range impedance measurement was received on channel 2
        /// </summary>
        public const string ImpedanceOutOfRangeCh2 = "{E5781742-4703-4c06-8940-224F0DF73AEB}";

        /// <summary>
        /// An out of range impedance measurement was received on the GPO
        /// </summary>
        public const string GpoImpedanceOutOfRangeChX = "{D3C74570-1A7A-48E3-9AE7-D9A77B10C0E2}";

        /// <summary>
        /// An out of range impedance measurement was received on the GPO on channel 1
        /// </summary>
        public const string GpoImpedanceOutOfRangeCh1 = "{D3C74570-1A7A-48E3-9AE7-D9A77B10C0E1}";

        /// <summary>
        /// An out of range impedance measurement was received on the GPO on channel 2
        /// </summary>
        public const string GpoImpedanceOutOfRangeCh2 = "{6F0E1081-5E86-4CFF-8FA6-24E9502D78BC}";

        /// <summary>
        /// An out of range tone input was received on the GPO
        /// </summary>
        public const string GpoToneInOutOfRangeChX = "{A20F918A-19D2-4A39-9D21-4BC05BCFD989}";

        /// <summary>
        /// An out of range tone input was received on the GPO on channel 1
        /// </summary>
        public const string GpoToneInOutOfRangeCh1 = "{A20F918A-19D2-4A39-9D21-4BC05BCFD988}";

        /// <summary>
        /// An out of range tone input was received on the GPO on channel 2
        /// </summary>
        public const string GpoToneInOutOfRangeCh2 = "{A0F01D9D-B383-4C50-8634-B3DC623A0234}";

        /// <summary>
        /// An out of range tone output was received on the GPO
        /// </summary>
        public const string GpoToneOutOutOfRangeChX = "{CC1DA122-F617-4333-B863-48E398767739}";

        /// <summary>
        /// An out of range tone output was received on the GPO on channel 1
        /// </summary>
        public const string GpoToneOutOutOfRangeCh1 = "{CC1DA122-F617-4333-B863-48E398767738}";

        /// <summary>
        /// An out of range tone output was received on the GPO on channel 2
        /// </summary>
        public const string GpoToneOutOutOfRangeCh2 = "{7783124E-3954-4049-B016-7D14E993A510}";

        /// <summary>
        /// A change of load monitoring graph was detected for one of the GPO channels
        /// </summary>
        public const string GpoLoadMonitorChX = "{071355E4-0D51-46CA-AEEC-AD9B76ABC96B}";

        /// <summary>
        /// A change of load detection for one of the GPO channels
        /// </summary>
        public const string GpoLoadDetectChX = "{65552872-3015-47E1-874D-B3ECD864524E}";

        /// <summary>
        /// A change of pilot tone detection for one of the GPO channels
        /// </summary>
        public const string GpoPilotToneDetectChX = "{4C333379-8874-42D4-9423-253AC9A8723E}";

        /// <summary>
        /// A hardware fault was detected on a specific channel
        /// </summary>
        public const string HwFaultOnChannel = "{5B5A1DFF-0011-4CD2-8999-F2DAFF48A341}";

        /// <summary>
        /// A hardware fault was detected
        /// </summary>
        public const string HwFault = "{92FD62AB-5C4A-47EF-A02C-64DDD7BDB927}";

        /// <summary>
        /// An input clip was detected
        /// </summary>
        public const string InputClip = "{911A70B0-82F0-42E9-A3CE-F1EC12D12A9C}";

        /// <summary>
        /// The amplifier fan is in a degraded state
        /// </summary>
        public const string FanStatus = "{5E693655-841C-4FC3-97D8-497B927038B4}";

        /// <summary>
        /// Amplifier low load protection has been triggered
        /// </summary>
        public const string LowLoadProtectionChX = "{5340DCFA-E658-4FFD-8819-8246AF457A45}";

        /// <summary>
        /// Power supply has reached its thermal limit
        /// </summary>
        public const string PowerSupplyThermalLimit = "{89690CD3-5D9F-42D5-8E0D-CC239ACE4574}";

        /// <summary>
        /// When a PowerSupply requested to use a different mains phase configuration has requested 
        /// a mains phase configuration change to all the amplfiers, a response has been received
        /// from one of the amplifiers.
        /// </summary>
        public const string MainsPhases = "{C3414AA8-33FE-458E-9B7D-A05D5F0A7F56}";

        /// <summary>
        /// The Source pilot tone feature has been triggered
        /// </summary>
        public const string SourcePilotTone = "{72C83063-FC19-4461-8DB9-2416A0808B60}";
    }
}
