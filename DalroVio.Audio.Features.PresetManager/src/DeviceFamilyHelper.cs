/*
 * Tells whether a device family is DSP4 based: either a DSP4ModelFamily, or a custom model family
 * whose DspType is DSP4v2.
 */
using DalroVio.Audio.CustomModels;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Entities;

public static class DeviceFamilyHelper
{
	public static bool IsDsp4BasedDeviceFamily(IDeviceFamily family)
	{
		return family is DSP4ModelFamily || (family is CustomModelDeviceFamily customModelFamily && customModelFamily.DspType== DspType.DSP4v2);
	}
}
