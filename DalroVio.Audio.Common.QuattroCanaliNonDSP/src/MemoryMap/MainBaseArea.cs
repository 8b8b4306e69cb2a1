/*
 * Defines the device memory map as subclasses of MemoryAreaAdv, each fixing a start address and a
 * byte size through MainBaseArea's constructor. Most areas are fixed constants. Meters, status,
 * rails and the operating-parameter areas instead compute their start from a base offset plus an
 * index times a gap, so one class can cover every channel or module.
 * OperatingParametrsDerailsAddress groups the per-channel operating parameters, where each
 * channel's block is 0x40 bytes apart and a field offset selects attenuation, max output voltage
 * or mute within that block.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap
{
    public class MainBaseArea : MemoryAreaAdv
    {
        const int MAINBASE_START = 0x00000000;

        /// <summary>
        /// Both values go unchanged to MemoryAreaAdv; subclasses decide what they are.
        /// </summary>
        public MainBaseArea(uint startAddress, uint size)
            : base(startAddress, size)
        {
        }
    }

    public class DiscoveryStringAddresses : MainBaseArea
    {
        const uint DISCOVERY_STRING_OFFSET = 0x00000000;
        public DiscoveryStringAddresses() : base(DISCOVERY_STRING_OFFSET, 10) { }
    }

    public class SerialNumberAddresses : MainBaseArea
    {
        const uint SN_STRING_OFFSET = 1024;
        public SerialNumberAddresses() : base(SN_STRING_OFFSET, 32) { }
    }

	public class HardwareModelAddresses : MainBaseArea
	{
		const uint HWMODEL_OFFSET = 0x00000010;
		public HardwareModelAddresses() : base(HWMODEL_OFFSET, 1) { }
	}

	public class FirmwareInfoAddresses : MainBaseArea
    {
        const uint FWINFO_STRING_OFFSET = 0x00000300;
        public FirmwareInfoAddresses() : base(FWINFO_STRING_OFFSET, 20) { }
    }

	public class PSUFirmwareInfoAddresses : MainBaseArea
	{
		const uint OFFSET = 0x00006000;
		public PSUFirmwareInfoAddresses() : base(OFFSET, 4) { }
	}

	public class InitializeFirmwareUpdateAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00780010;
        public InitializeFirmwareUpdateAddresses() : base(OFFSET, 1) { }
    }

    public class FirmwareAreaAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00700000;
        /// <summary>
        /// This area and FirmwareUpdateAddresses below share the same size constant, but they start
        /// at different offsets.
        /// </summary>
        public FirmwareAreaAddresses() : base(OFFSET, 0x7efff) { }
    }

    public class FirmwareUpdateAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00780000;
        public FirmwareUpdateAddresses() : base(OFFSET, 0x7efff) { }
    }

    public class ModelStringAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00000410;
        public ModelStringAddresses() : base(OFFSET, 32) { }
    }

    public class NetworkSettingsAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00001000;
        public NetworkSettingsAddresses() : base(OFFSET, 13) { }
    }

    public class StoreNetworkSettingsAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00001020;
        public StoreNetworkSettingsAddresses() : base(OFFSET, 1) { }
    }

    /// <summary>
    /// Metering area main base address
    /// </summary>
    public class MetersAddresses : MainBaseArea
    {
        const uint METERS_OFFSET = 0x00010000;
        const uint METERS_OFFSET_GAP = 0x0004;

        /// <summary>
        /// The channel index is zero-based and 4 bytes apart: channel 0 starts at 0x10000 and
        /// channel 3 at 0x1000C, each with a size of 28.
        /// </summary>
        public MetersAddresses(int channel) :
            base(METERS_OFFSET + (uint)(channel * METERS_OFFSET_GAP), 28)
        {
        }
    }

    public class StatusAddresses : MainBaseArea
    {
        const uint STATUS_OFFSET = 0x00010040;
        const uint STATUS_OFFSET_GAP = 0x0004;

        /// <summary>
        /// Same scheme as meters from a later base: channel 0 starts at 0x10040 and channel 2 at
        /// 0x10048, each with a size of 16.
        /// </summary>
        public StatusAddresses(int channel) :
            base(STATUS_OFFSET + (uint)(channel * STATUS_OFFSET_GAP), 16)
        {
        }
    }

    public class RemoteControllerCallAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00010104;
        public RemoteControllerCallAddresses() : base(OFFSET, 1) { }
    }

    /// <summary>
    /// Memory map area of the operating parameters that need to be cleared
    /// after each execution of the device (derails)
    /// </summary>
    public abstract class OperatingParametrsDerailsAddress : MainBaseArea
    {
        /// <summary>
        /// Per-channel block base; channel n's block starts at 0x40040 + n * 0x40.
        /// </summary>
        protected const uint OP_PARS_OFFSET = 0x00040040;
        protected const uint OP_PARS_OFFSET_GAP = 0x0040;

        protected OperatingParametrsDerailsAddress(uint startAddress, uint size) : base(startAddress, size) { }
    }

    /// <summary>
    /// Attenuation level memory map area id
    /// </summary>
    public class AttenuationAddresses : OperatingParametrsDerailsAddress
    {
        const uint OP_PARS_ATTENUATION_OFFSET = 0x000004;

        /// <summary>
        /// Field offset 4 inside the channel block: channel 0 starts at 0x40044 and channel 2 at
        /// 0x40040 + 0x80 + 4 = 0x400C4, each with 4 bytes.
        /// </summary>
        public AttenuationAddresses(int channel) :
            base((OP_PARS_OFFSET + (uint)(channel * OP_PARS_OFFSET_GAP) + OP_PARS_ATTENUATION_OFFSET), 4)
        {
        }
    }

    /// <summary>
    /// Max output voltage level level memory map area id
    /// </summary>
    public class MaxOutputVoltageAddresses : OperatingParametrsDerailsAddress
    {
        const uint OP_PARS_MAX_OUTPUT_VOLTAGE_OFFSET = 0x000008;

        /// <summary>
        /// Field offset 8 inside the channel block: channel 1 starts at 0x40040 + 0x40 + 8 =
        /// 0x40088, with 4 bytes.
        /// </summary>
        public MaxOutputVoltageAddresses(int channel) :
            base((OP_PARS_OFFSET + (uint)(channel * OP_PARS_OFFSET_GAP) + OP_PARS_MAX_OUTPUT_VOLTAGE_OFFSET), 4)
        { }
    }

    public class MuteAddresses : OperatingParametrsDerailsAddress
    {
        const uint OP_PARS_MUTE_OFFSET = 0x000000;

        /// <summary>
        /// Mute sits at offset 0 of each channel block and is 1 byte, so channel 1's mute is at
        /// 0x40080.
        /// </summary>
        public MuteAddresses(int channel) :
            base((OP_PARS_OFFSET + (uint)(channel * OP_PARS_OFFSET_GAP) + OP_PARS_MUTE_OFFSET), 1)
        { }
    }

    public class MacAddrAddresses : OperatingParametrsDerailsAddress
    {
        const uint OFFSET = 0x00001100;

        /// <summary>
        /// Although it derives from the operating-parameter base, the start address comes only from
        /// this class's own constant and not from the per-channel scheme.
        /// </summary>
        public MacAddrAddresses() : base(OFFSET, 6) { }
    }

    public class GenericStatusAddresses : OperatingParametrsDerailsAddress
    {
        const uint GENERIC_STATUS_OFFSET = 0x000100C0;

        /// <summary>
        /// The extended flag selects a 56-byte read instead of 52, from the same start address.
        /// </summary>
        public GenericStatusAddresses(bool extendedStatus) : base(GENERIC_STATUS_OFFSET, (uint)(extendedStatus ? 56 : 52)) { }
    }

    public class NameAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00030010;

        public NameAddresses() : base(OFFSET, 32) { }
    }

    public class ActiveFaultAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00010100;

        public ActiveFaultAddresses() : base(OFFSET, 4) { }
    }

    public class RailsAddress : MainBaseArea
    {
        const uint RAILS_OFFSET = 0x00010080;
        const uint RAILS_GAP = 0x0004;

        /// <summary>
        /// Module numbers start at 1: module 1 starts at 0x10080 and module 2 at 0x10084, each
        /// spanning 6 * 4 = 24 bytes.
        /// </summary>
        public RailsAddress(int module) :
            base(RAILS_OFFSET + (uint)((module - 1) * RAILS_GAP), 6 * 4)
        {
        }
    }

    public class StoreRCParametersAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00030000;

        public StoreRCParametersAddresses() : base(OFFSET, 1) { }
    }

    public class StoreOperatingParametersAddresses : OperatingParametrsDerailsAddress
    {
        const uint OFFSET = 0x00040000;

        /// <summary>
        /// Fixed address taken from its own constant; the inherited per-channel constants are not
        /// used here.
        /// </summary>
        public StoreOperatingParametersAddresses() : base(OFFSET, 1) { }
    }

    public class RebootAddresses : OperatingParametrsDerailsAddress
    {
        const uint OFFSET = 0x10000000;

        /// <summary>
        /// Fixed address taken from its own constant, like the store area above, despite deriving
        /// from the operating-parameter base.
        /// </summary>
        public RebootAddresses() : base(OFFSET, 1) { }
    }

    public class BlinkAddresses : MainBaseArea
    {
        const uint OFFSET = 0x00004000;

        public BlinkAddresses() : base(OFFSET, 1) { }
    }

    public class OnOffAddress : MainBaseArea
    {
        const uint OFFSET = 0x00020000;

        public OnOffAddress() : base(OFFSET, 1) { }
    }

    public class LedsAddress : MainBaseArea
    {
        const uint OFFSET = 0x00004010;

        public LedsAddress() : base(OFFSET, 1) { }
    }
}
