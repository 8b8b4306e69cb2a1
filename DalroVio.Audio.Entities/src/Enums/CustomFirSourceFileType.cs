/*
 * Names the two source formats for custom FIR files, numbered from 1.
 */
namespace DalroVio.Audio.Entities.Enums
{
	public enum CustomFirSourceFileType
    {
        FilterShop = 1,
        CSV = 2
    }
}
