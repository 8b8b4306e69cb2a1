using System.Collections.Generic;
using System.Linq;

namespace DalroVio.SpeakerPreset;

public static partial class SpeakerPresetCompatibilityHelper
{
	/// <summary>
	/// Keeps at most <paramref name="maxCount"/> of the filter slots <paramref name="firstIndex"/> to
	/// <paramref name="firstIndex"/> + <paramref name="count"/> - 1 under <paramref name="filtersKeyRoot"/>:
	/// the enabled filters (enable "1", or a typed preset value true), in slot order, are moved down to the first slots and every other filter
	/// of the range is dropped. For example, with slots 2 to 9, enabled filters 4 and 7 and a limit
	/// of 1, filter 4 becomes filter 2 and the rest go.
	/// </summary>
	/// <param name="preset">The original preset, read for the filter values.</param>
	/// <param name="result">The purged preset, written.</param>
	private static void purgeAndReorderFilters<T>(Dictionary<string, T> preset, Dictionary<string, T> result, string filtersKeyRoot, int firstIndex, int count, int maxCount)
	{
		var keptSlots = new List<int>();
		for (int i = firstIndex; i < firstIndex + count; i++)
		{
			if (keptSlots.Count < maxCount && preset.TryGetValue($"{filtersKeyRoot}{i}.enable", out var value)
				&& (value is SpeakerV2Common.PresetValue typed ? typed.Value is true : value?.ToString() == "1"))
			{
				keptSlots.Add(i);
			}

			// The trailing dot keeps filter 1 from matching filters 10 to 19.
			string slotPrefix = $"{filtersKeyRoot}{i}.";
			foreach (string key in preset.Keys.Where(k => k.StartsWith(slotPrefix)))
			{
				result.Remove(key);
			}
		}

		for (int n = 0; n < keptSlots.Count; n++)
		{
			string sourcePrefix = $"{filtersKeyRoot}{keptSlots[n]}.";
			string targetPrefix = $"{filtersKeyRoot}{firstIndex + n}.";
			foreach (var (key, value) in preset.Where(p => p.Key.StartsWith(sourcePrefix)))
			{
				result[targetPrefix + key.Substring(sourcePrefix.Length)] = value;
			}
		}
	}
}
