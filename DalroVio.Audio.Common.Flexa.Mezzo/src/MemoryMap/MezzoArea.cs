/*
 * Builds a byte-address map of the Mezzo device as a tree of typed memory areas. The MezzoArea
 * constructor places each top-level area at a fixed offset inside the range 0x00000000 to
 * 0x05000000 that it gives its base, and keeps each one in a property. Each gap between areas is
 * declared with AddSpace, so consecutive spans meet exactly. Nested area classes repeat the same
 * pattern inside their parent's span. The leaves, such as the InfoArea identity fields, are
 * declared only by byte size and value type, plus an optional string key.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
public partial class MezzoArea : MemoryAreaMain
{
	/// <summary>
	/// Each of these properties is set once in the constructor through its private setter, and
	/// callers reach the nested areas through it.
	/// </summary>
	public MezzoArea.InfoArea Info {get; private set;}
	public MezzoArea.NetworkArea Network {get; private set;}
	public MezzoArea.SourceSelectionArea SourceSelection {get; private set;}
	public MezzoArea.MatrixArea Matrix {get; private set;}
	public MezzoArea.UserArea User {get; private set;}
	public MezzoArea.SpeakerLayoutArea SpeakerLayout {get; private set;}
	public MezzoArea.WaysArea Ways {get; private set;}
	public MezzoArea.DanteRoutingArea DanteRouting {get; private set;}
	public MezzoArea.GPIConfigurationArea GPIConfiguration {get; private set;}
	public MezzoArea.GPOConfigurationArea GPOConfiguration {get; private set;}
	public MezzoArea.PowerConfigArea PowerConfig {get; private set;}
	public MezzoArea.ReadingsArea Readings {get; private set;}
	public MezzoArea.AutoSetupArea AutoSetup {get; private set;}
	public MezzoArea.ZoneBlockArea ZoneBlock {get; private set;}
	public MezzoArea.DanteSettingsArea DanteSettings {get; private set;}
	public MezzoArea.OEMSpareAreaArea OEMSpareArea {get; private set;}
	public MezzoArea.ProjectInfoAreaArea ProjectInfoArea {get; private set;}
	public MezzoArea.BlinkArea Blink {get; private set;}
	public MezzoArea.SystemRebootArea SystemReboot {get; private set;}
	public MezzoArea.LoadDefaultParametersArea LoadDefaultParameters {get; private set;}
	public MezzoArea.SystemBlockArea SystemBlock {get; private set;}
	public MezzoArea.WriteEfuseDSPArea WriteEfuseDSP {get; private set;}
	public MezzoArea.WriteEfuseSOAArea WriteEfuseSOA {get; private set;}
	public MezzoArea.UniqueIdDSPArea UniqueIdDSP {get; private set;}
	public MezzoArea.UniqueIdSOAArea UniqueIdSOA {get; private set;}
	public MezzoArea.FirmwareAreaArea FirmwareArea {get; private set;}
	public MezzoArea.FirmwareStartArea FirmwareStart {get; private set;}
	public MezzoArea.FirmwareFlashEraseArea FirmwareFlashErase {get; private set;}
	public MezzoArea.UnlockWriteInfoParamsArea UnlockWriteInfoParams {get; private set;}
	public MezzoArea.SpeakerMateArea SpeakerMate {get; private set;}

	/// <summary>
	/// The order of the calls below follows ascending addresses, and each AddSpace fills the gap
	/// after the area added just before it, so an area can't be moved or resized without changing
	/// the AddSpace calls next to it.
	/// </summary>
	public MezzoArea() : base(0x00000000, 0x05000000)
	{
		// The first three areas each span 0x1000 bytes, and each one ends where the next begins,
		// so no AddSpace is needed between them.
		Info = AddField(new MezzoArea.InfoArea(this, CalculateChildAddress(0x00000000), CalculateChildAddress(0x00001000)));
		Network = AddField(new MezzoArea.NetworkArea(this, CalculateChildAddress(0x00001000), CalculateChildAddress(0x00002000)));
		SourceSelection = AddField(new MezzoArea.SourceSelectionArea(this, CalculateChildAddress(0x00002000), CalculateChildAddress(0x00003000)));
		// The second argument tags the area with a key string; at this level only Matrix,
		// SpeakerLayout, DanteRouting and GPIConfiguration get one. Matrix ends at 0x3068, so the
		// next gap of 0xf98 brings the offset to 0x3068 + 0xf98 = 0x4000, where User begins.
		Matrix = AddField(new MezzoArea.MatrixArea(this, CalculateChildAddress(0x00003000), CalculateChildAddress(0x00003068)), "crc.flexa.matrix");
		// Each gap equals the next start minus the previous end, for example 0x4500 + 0xb00 =
		// 0x5000 before SpeakerLayout, and 0x62f4 + 0xd0c = 0x7000 before Ways.
		AddSpace(0xf98);
		User = AddField(new MezzoArea.UserArea(this, CalculateChildAddress(0x00004000), CalculateChildAddress(0x00004500)));
		AddSpace(0xb00);
		SpeakerLayout = AddField(new MezzoArea.SpeakerLayoutArea(this, CalculateChildAddress(0x00005000), CalculateChildAddress(0x000062f4)), "crc.flexa.speakerlayout");
		AddSpace(0xd0c);
		Ways = AddField(new MezzoArea.WaysArea(this, CalculateChildAddress(0x00007000), CalculateChildAddress(0x00008000)));
		AddSpace(0x500);
		DanteRouting = AddField(new MezzoArea.DanteRoutingArea(this, CalculateChildAddress(0x00008500), CalculateChildAddress(0x0000851c)), "crc.flexa.danterouting");
		AddSpace(0xae4);
		// GPIConfiguration covers only 4 bytes, and the gap after it, 0x9004 + 0xdfc = 0x9e00,
		// puts GPOConfiguration off a 0x1000 boundary, ending at 0xa000.
		GPIConfiguration = AddField(new MezzoArea.GPIConfigurationArea(this, CalculateChildAddress(0x00009000), CalculateChildAddress(0x00009004)), "crc.flexa.gpiconfig");
		AddSpace(0xdfc);
		GPOConfiguration = AddField(new MezzoArea.GPOConfigurationArea(this, CalculateChildAddress(0x00009e00), CalculateChildAddress(0x0000a000)));
		PowerConfig = AddField(new MezzoArea.PowerConfigArea(this, CalculateChildAddress(0x0000a000), CalculateChildAddress(0x0000b000)));
		Readings = AddField(new MezzoArea.ReadingsArea(this, CalculateChildAddress(0x0000b000), CalculateChildAddress(0x0000c000)));
		AutoSetup = AddField(new MezzoArea.AutoSetupArea(this, CalculateChildAddress(0x0000c000), CalculateChildAddress(0x0000f000)));
		// ZoneBlock ends at 0xf340, and 0xf340 + 0xcc0 = 0x10000 is where DanteSettings starts its
		// 0x3000-byte span.
		ZoneBlock = AddField(new MezzoArea.ZoneBlockArea(this, CalculateChildAddress(0x0000f000), CalculateChildAddress(0x0000f340)));
		AddSpace(0xcc0);
		DanteSettings = AddField(new MezzoArea.DanteSettingsArea(this, CalculateChildAddress(0x00010000), CalculateChildAddress(0x00013000)));
		OEMSpareArea = AddField(new MezzoArea.OEMSpareAreaArea(this, CalculateChildAddress(0x00013000), CalculateChildAddress(0x00013100)));
		AddSpace(0xf00);
		ProjectInfoArea = AddField(new MezzoArea.ProjectInfoAreaArea(this, CalculateChildAddress(0x00014000), CalculateChildAddress(0x00014080)));
		// The last area of the low block ends at 0x14080, and this gap moves the map to 0x14080 +
		// 0xebf80 = 0x100000.
		AddSpace(0xebf80);
		// Blink, SystemReboot, LoadDefaultParameters and SystemBlock are each one byte long,
		// packed from 0x100000 to 0x100003. The gap after them, 0x100004 + 0xffffc, reaches
		// 0x200000.
		Blink = AddField(new MezzoArea.BlinkArea(this, CalculateChildAddress(0x00100000), CalculateChildAddress(0x00100001)));
		SystemReboot = AddField(new MezzoArea.SystemRebootArea(this, CalculateChildAddress(0x00100001), CalculateChildAddress(0x00100002)));
		LoadDefaultParameters = AddField(new MezzoArea.LoadDefaultParametersArea(this, CalculateChildAddress(0x00100002), CalculateChildAddress(0x00100003)));
		SystemBlock = AddField(new MezzoArea.SystemBlockArea(this, CalculateChildAddress(0x00100003), CalculateChildAddress(0x00100004)));
		AddSpace(0xffffc);
		// The two efuse areas are 16 bytes each and start 0x100 apart. The 0xf0 gap is 0x100 -
		// 0x10.
		WriteEfuseDSP = AddField(new MezzoArea.WriteEfuseDSPArea(this, CalculateChildAddress(0x00200000), CalculateChildAddress(0x00200010)));
		AddSpace(0xf0);
		WriteEfuseSOA = AddField(new MezzoArea.WriteEfuseSOAArea(this, CalculateChildAddress(0x00200100), CalculateChildAddress(0x00200110)));
		AddSpace(0xffef0);
		// The two unique-ID areas are 8 bytes each, again 0x100 apart. The gap after the second,
		// 0x300108 + 0x3ffef8, reaches 0x700000.
		UniqueIdDSP = AddField(new MezzoArea.UniqueIdDSPArea(this, CalculateChildAddress(0x00300000), CalculateChildAddress(0x00300008)));
		AddSpace(0xf8);
		UniqueIdSOA = AddField(new MezzoArea.UniqueIdSOAArea(this, CalculateChildAddress(0x00300100), CalculateChildAddress(0x00300108)));
		AddSpace(0x3ffef8);
		// FirmwareArea spans 0x100000 bytes, up to 0x800000. The following gap of the same size
		// skips to 0x900000.
		FirmwareArea = AddField(new MezzoArea.FirmwareAreaArea(this, CalculateChildAddress(0x00700000), CalculateChildAddress(0x00800000)));
		AddSpace(0x100000);
		// FirmwareStart covers 6 bytes. The 0xa gap brings the offset to 0x900010 for the one-byte
		// FirmwareFlashErase, and the 0xef gap after that reaches 0x900100.
		FirmwareStart = AddField(new MezzoArea.FirmwareStartArea(this, CalculateChildAddress(0x00900000), CalculateChildAddress(0x00900006)));
		AddSpace(0xa);
		FirmwareFlashErase = AddField(new MezzoArea.FirmwareFlashEraseArea(this, CalculateChildAddress(0x00900010), CalculateChildAddress(0x00900011)));
		AddSpace(0xef);
		UnlockWriteInfoParams = AddField(new MezzoArea.UnlockWriteInfoParamsArea(this, CalculateChildAddress(0x00900100), CalculateChildAddress(0x00900104)));
		AddSpace(0xffefc);
		// SpeakerMate is the last area added and ends at 0xa40005, well short of the 0x05000000
		// end given to the base; no AddSpace follows it.
		SpeakerMate = AddField(new MezzoArea.SpeakerMateArea(this, CalculateChildAddress(0x00A00000), CalculateChildAddress(0x00a40005)));
	}
	public partial class InfoArea : MemoryAreaDetailed
	{
		public MezzoArea.InfoArea.ReadOnlyAreaDataStructArea ReadOnlyAreaDataStruct {get; private set;}
		public MezzoArea.InfoArea.ReadWriteClientAreaArea ReadWriteClientArea {get; private set;}

		/// <summary>
		/// The optional index, blockIndex and minFwVersion arguments are passed unchanged to the
		/// base constructor.
		/// </summary>
		public InfoArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
		{
			ReadOnlyAreaDataStruct = AddField(new MezzoArea.InfoArea.ReadOnlyAreaDataStructArea(this, CalculateChildAddress(0x00000000), CalculateChildAddress(0x0000007a)));
			// The read-only struct ends at 0x7a, and a gap of the same length puts the client area
			// at 0x7a + 0x7a = 0xf4.
			AddSpace(0x7a);
			// The client area runs from 0xf4 to 0x510, which leaves the rest of InfoArea's 0x1000
			// span undeclared.
			ReadWriteClientArea = AddField(new MezzoArea.InfoArea.ReadWriteClientAreaArea(this, CalculateChildAddress(0x000000f4), CalculateChildAddress(0x00000510)));
		}
		public class ReadOnlyAreaDataStructArea : MemoryAreaDetailed
		{
			public MemoryAreaDetailed Model {get; private set;}
			public MemoryAreaDetailed SerialNumber {get; private set;}
			public MemoryAreaDetailed ManufacturerID {get; private set;}
			public MemoryAreaDetailed ManufacturerModel {get; private set;}
			public MemoryAreaDetailed ManufacturerSerialNumber {get; private set;}
			public MemoryAreaDetailed FWInfo {get; private set;}
			public MemoryAreaDetailed MACAddress {get; private set;}

			public ReadOnlyAreaDataStructArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
			{
				// These seven sizes sum to 20 + 16 + 20 + 20 + 20 + 20 + 6 = 122 = 0x7a, exactly
				// the span InfoArea gives this struct, so any change of a size must keep that
				// total or the span.
				Model = AddField(20, MemoryAreaDetailed.Types.sCathegory);
				// Only SerialNumber, FWInfo and MACAddress carry a key string, and the serial
				// number is 16 bytes rather than 20.
				SerialNumber = AddField(16, MemoryAreaDetailed.Types.sCathegory, "flexa.serialnumber");
				ManufacturerID = AddField(20, MemoryAreaDetailed.Types.sCathegory);
				ManufacturerModel = AddField(20, MemoryAreaDetailed.Types.sCathegory);
				ManufacturerSerialNumber = AddField(20, MemoryAreaDetailed.Types.sCathegory);
				FWInfo = AddField(20, MemoryAreaDetailed.Types.sCathegory, "flexa.firmware");
				MACAddress = AddField(6, MemoryAreaDetailed.Types.Mac, "flexa.macaddress");
			}
		}
		public partial class ReadWriteClientAreaArea : MemoryAreaDetailed
		{
			public MezzoArea.InfoArea.ReadWriteClientAreaArea.NickNameArea NickName {get; private set;}
			public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea ClientSpare {get; private set;}
			public MezzoArea.InfoArea.ReadWriteClientAreaArea.HiddenClientSpareArea HiddenClientSpare {get; private set;}

			public ReadWriteClientAreaArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
			{
				// The child offsets here start at 0xf4, the same value used for this area's own
				// start in InfoArea, so they are written in InfoArea's offsets rather than counted
				// from zero. The three children tile 0xf4 to 0x510 with no gaps.
				NickName = AddField(new MezzoArea.InfoArea.ReadWriteClientAreaArea.NickNameArea(this, CalculateChildAddress(0x000000f4), CalculateChildAddress(0x00000144)));
				ClientSpare = AddField(new MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea(this, CalculateChildAddress(0x00000144), CalculateChildAddress(0x0000050c)));
				HiddenClientSpare = AddField(new MezzoArea.InfoArea.ReadWriteClientAreaArea.HiddenClientSpareArea(this, CalculateChildAddress(0x0000050c), CalculateChildAddress(0x00000510)));
			}
			public class NickNameArea : MemoryAreaDetailed
			{
				public MemoryAreaDetailed NickName {get; private set;}

				public NickNameArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// The 80-byte name fills the whole 0xf4 to 0x144 span, which is 0x50 bytes, of
					// its parent.
					NickName = AddField(80, MemoryAreaDetailed.Types.sCathegory, "flexa.name");
				}
			}
			public partial class ClientSpareArea : MemoryAreaDetailed
			{
				public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea Locking {get; private set;}
				public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LineOutputConfigArea LineOutputConfig {get; private set;}
				public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.EmptyClientSpareArea EmptyClientSpare {get; private set;}

				public ClientSpareArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// Locking takes 0x300 bytes and LineOutputConfig takes 4. EmptyClientSpare
					// holds the remaining 0x50c - 0x448 = 0xc4 bytes, so together they cover 0x144
					// to 0x50c with no AddSpace.
					Locking = AddField(new MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea(this, CalculateChildAddress(0x00000144), CalculateChildAddress(0x00000444)), "crc.flexa.locking");
					LineOutputConfig = AddField(new MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LineOutputConfigArea(this, CalculateChildAddress(0x00000444), CalculateChildAddress(0x00000448)), "crc.flexa.lineoutconfig");
					EmptyClientSpare = AddField(new MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.EmptyClientSpareArea(this, CalculateChildAddress(0x00000448), CalculateChildAddress(0x0000050c)));
				}
				public partial class LockingArea : MemoryAreaDetailed
				{
					/// <summary>
					/// There are four ways, and each way has an Eq, a Damping, an RMS limiter, a
					/// Peak limiter and a Clip limiter entry; each speaker has only an Eq entry.
					/// Entries of the same kind share one nested type, and all of them sit inside
					/// Locking's 0x300-byte span.
					/// </summary>
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_EqArea Way1Eq {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_EqArea Way2Eq {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_EqArea Way3Eq {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_EqArea Way4Eq {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Speaker_EqArea Speaker1Eq {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Speaker_EqArea Speaker2Eq {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Speaker_EqArea Speaker3Eq {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Speaker_EqArea Speaker4Eq {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_DampingArea Way1Damping {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_DampingArea Way2Damping {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_DampingArea Way3Damping {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_DampingArea Way4Damping {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_RMSLimiterArea Way1RMSLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_RMSLimiterArea Way2RMSLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_RMSLimiterArea Way3RMSLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_RMSLimiterArea Way4RMSLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_PeakLimiterArea Way1PeakLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_PeakLimiterArea Way2PeakLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_PeakLimiterArea Way3PeakLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_PeakLimiterArea Way4PeakLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_ClipLimiterArea Way1ClipLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_ClipLimiterArea Way2ClipLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_ClipLimiterArea Way3ClipLimiter {get; private set;}
					public MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.Way_ClipLimiterArea Way4ClipLimiter {get; private set;}
				}
			}
		}
	}
}
