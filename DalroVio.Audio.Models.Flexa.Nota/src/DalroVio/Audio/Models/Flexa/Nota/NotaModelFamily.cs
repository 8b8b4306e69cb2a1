/*
 * Declares the Nota device family with a fixed GUID, a null second base argument, a product family
 * string, a description and two memory slots.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Nota.MemoryMap;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Nota
{
	public class NotaModelFamily : DeviceFamily
	{
		public override string OfficialProductFamily { get { return "AMATESTBOARD"; } }
		public NotaModelFamily() : base("{0E35C7BF-B19C-4DFC-912E-758E31C0078B}", null) { this.Description = "Opera Series"; }


		public override DeviceFamilyMemorySlot[] GetSlots()
		{
			// Builds a new array on each call: a read-only list-file slot and a read-write
			// non-volatile storage slot, both declaring zero presets.
			return new DeviceFamilyMemorySlot[]
			{
				new DeviceFamilyMemorySlot() {
					Description = "ListFile",
					MemoryAccess = MemoryAccessEnum.RO_Read_Only,
					MemoryType = MemoryTypeEnum.ListFile,
					NumberOfPresets = 0
				},
				new DeviceFamilyMemorySlot() {
					Description = "STORAGE",
					MemoryAccess = MemoryAccessEnum.RW_Read_Write,
					MemoryType = MemoryTypeEnum.NonVolatile,
					NumberOfPresets = 0
				}
			};
		}
	}
}
