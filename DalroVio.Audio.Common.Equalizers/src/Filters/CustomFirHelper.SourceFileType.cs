namespace DalroVio.Audio.Common.Equalizers.Filters
{
	// The kinds of tap files the helper imports; in their own piece so the contracts that name them
	// build while the helper waits for DalroVio.Audio's FilterShop reader.
	public static partial class CustomFirHelper
	{
		public enum SourceFileType
		{
			FilterShop = 1,
			CSV = 2
		}
	}
}
