/*
 * Works out which processing features a speaker preset turns on, strips a copy of a preset down to
 * what a device can do, and compares two feature sets. The preset is a flat dictionary of dotted
 * keys. Most private uses* checks look up one or more keys and treat a feature as used only when
 * its enable key is present and equals "1"; the exceptions are noted on those checks.
 * GetSpeakerPresetFeatures runs the preset-wide checks once and the per-way checks for ways 0 to
 * 15, then merges them into one SpeakerPresetFeatures. Supports and SupportedBy test such a set
 * against a device's set, and PurgeNotSupportedFeatures removes the keys for features a device
 * lacks. Nothing here keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.SpeakerPreset;

/// <summary>
/// Speaker presets are hosted by a range of devices that might not support all of its custom configuration.
/// </summary>
public static partial class SpeakerPresetCompatibilityHelper
{
	/// <summary>
	/// Slot layout of each way's output EQ layer 0: slot 0 is the custom FIR, slot 1 the HPF and
	/// slot 18 the LPF, with the 16 parametric filters in slots 2 to 17. PurgeNotSupportedFeatures
	/// builds its key prefixes from these.
	/// </summary>
	private const int OUT_EQ_FILTER_CUSTOM_FIR_INDEX = 0;

	private const int OUT_EQ_HPF_FILTER_INDEX = 1;

	private const int OUT_EQ_LPF_FILTER_INDEX = 18;

	/// <summary>
	/// The pre-output EQ uses the same layout in a shorter layer: slot 0 FIR, slot 1 HPF and slot
	/// 10 LPF, with the 8 parametric filters in slots 2 to 9.
	/// </summary>
	private const int PRE_OUT_EQ_FIR_FILTER_INDEX = 0;

	private const int PRE_OUT_EQ_HPF_FILTER_INDEX = 1;

	private const int PRE_OUT_EQ_LPF_FILTER_INDEX = 10;

	/// <summary>
	/// A missing key counts as not used, the same as any value other than "1". wayIndex is only
	/// formatted into the key, so a way the preset lacks simply finds nothing.
	/// </summary>
	private static bool usesClipLimiter(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.cliplimiter.enable", out value) && value == "1";
	}

	/// <summary>
	/// Unlike the enable checks, any present value other than "0" counts as using flags, so both
	/// "1" and "2" yield true.
	/// </summary>
	private static bool usesClipLimiterFlags(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.cliplimiter.flags", out value) && value != "0";
	}

	private static bool usesCurrentLimiter(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.currentlimiter.enable", out value) && value == "1";
	}

	private static bool usesDampingControl(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.dampingcontrol.enable", out value) && value == "1";
	}

	/// <summary>
	/// Counts the enabled filters among the three dynamic EQ slots of layer 0. For example, slots 0
	/// and 2 enabled give enabledDynEq = 2 and true. The count is set even when false is returned,
	/// so callers can read it without checking the result.
	/// </summary>
	private static bool usesDynamicEq(Dictionary<string, string> preset, int wayIndex, out int enabledDynEq)
	{
		enabledDynEq = 0;
		for (int i = 0; i < 3; i++)
		{
			string value;
			if (preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.dynamiceq.layers.0.filters.{i}.enable", out value) && value == "1")
			{
				enabledDynEq++;
			}
		}
		return enabledDynEq > 0;
	}

	/// <summary>
	/// Returns true on the first match. A speaker type of "9" is enough on its own, even when every
	/// harmonics enable key is absent or "0".
	/// </summary>
	private static bool usesHarmonics(Dictionary<string, string> preset)
	{
		string value;
		if (preset.TryGetValue("speaker.0.speakertype", out value) && value == "9")
		{
			return true;
		}
		if (preset.TryGetValue("speaker.0.harmonics.harmonicgen.enable", out value) && value == "1")
		{
			return true;
		}
		if (preset.TryGetValue("speaker.0.harmonics.dryoutenable", out value) && value == "1")
		{
			return true;
		}
		if (preset.TryGetValue("speaker.0.harmonics.subharmonicgen.enable", out value) && value == "1")
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Any non-empty inner sequence in categoriesData marks manufacturer EQ as used before the
	/// preset is read. Null or all-empty categories fall through to a scan of 3 layers of 12
	/// filters each, looking for an enable of "1".
	/// </summary>
	private static bool usesManufacturerEq(Dictionary<string, string> preset, IEnumerable<IEnumerable<Dictionary<string, string>>>? categoriesData)
	{
		if (categoriesData != null && categoriesData.Any((IEnumerable<Dictionary<string, string>> x) => x.Any()))
		{
			return true;
		}
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 12; j++)
			{
				string value;
				if (preset.TryGetValue($"speaker.0.meq.layers.{i}.filters.{j}.enable", out value) && value == "1")
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool usesNominalImpedanceDetection(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.loaddetect.enable", out value) && value == "1";
	}

	/// <summary>
	/// FIR is detected in three ways: the custom FIR slot 0 is enabled, or HPF slot 1 or LPF slot
	/// 18 has an alignment of "3". The HPF and LPF checks read only alignment, so a slot can count
	/// as FIR while its enable key is absent.
	/// </summary>
	private static bool usesOutputEqFir(Dictionary<string, string> preset, int wayIndex)
	{
		string filtersKeyPrefix = $"speaker.0.WaysStauses.ways.{wayIndex}.eq.layers.0.filters.";
		string value;
		if (preset.TryGetValue(filtersKeyPrefix + 0 + ".enable", out value) && value == "1")
		{
			return true;
		}
		if (usesXOverFirFilter(preset, filtersKeyPrefix, 1) || usesXOverFirFilter(preset, filtersKeyPrefix, 18))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Scans only slots 2 to 17, between the HPF and the LPF. For example, slots 2, 5 and 17
	/// enabled give enabledFilters = 3. The count is set even when false is returned.
	/// </summary>
	private static bool usesOutputEqParametricFilters(Dictionary<string, string> preset, int wayIndex, out int enabledFilters)
	{
		enabledFilters = 0;
		for (int i = 2; i <= 17; i++)
		{
			string key = $"speaker.0.WaysStauses.ways.{wayIndex}.eq.layers.0.filters.{i}.enable";
			string value;
			if (preset.TryGetValue(key, out value) && value == "1")
			{
				enabledFilters++;
			}
		}
		return enabledFilters > 0;
	}

	/// <summary>
	/// Reads only the slot 1 enable. usesOutputEqFir reads the same slot's alignment separately, so
	/// one filter there can count as both HPF and FIR.
	/// </summary>
	private static bool usesOutputEqHpf(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.eq.layers.0.filters.{1}.enable", out value) && value == "1";
	}

	/// <summary>
	/// Slot 18 is the last output EQ slot and sits after the parametric range 2 to 17.
	/// </summary>
	private static bool usesOutputEqLpf(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.eq.layers.0.filters.{18}.enable", out value) && value == "1";
	}

	private static bool usesPeakLimiter(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.peaklimiter.enable", out value) && value == "1";
	}

	private static bool usesPeakLimiterFreqShape(Dictionary<string, string> preset, int wayIndex)
	{
		return usesWayLimiterFreqShape(preset, wayIndex, "peaklimiter");
	}

	private static bool usesPeakLimiterSoftKnee(Dictionary<string, string> preset, int wayIndex)
	{
		return usesWayLimiterSoftKnee(preset, wayIndex, "peaklimiter");
	}

	private static bool usesPilotToneGenerator(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.pilottonegenerator.enable", out value) && value == "1";
	}

	private static bool usesPilotToneLoadMonitor(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.loadmonitor.enable", out value) && value == "1";
	}

	/// <summary>
	/// The voltage monitor's key segment is plain "pilottone", distinct from "pilottonegenerator"
	/// and "loadmonitor". PurgeNotSupportedFeatures uses the same segment as its prefix.
	/// </summary>
	private static bool usesPilotToneVoltageMonitor(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.pilottone.enable", out value) && value == "1";
	}

	private static bool usesPowerLimiter(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.powerlimiter.enable", out value) && value == "1";
	}

	private static bool usesConstrainedPredictiveLimiter(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.constrainedpredictivelimiter.enable", out value) && value == "1";
	}

	private static bool usesPreOutputEqFir(Dictionary<string, string> preset)
	{
		string value;
		if (preset.TryGetValue($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{0}.enable", out value) && value == "1")
		{
			return true;
		}
		if (usesXOverFirFilter(preset, "speaker.0.PreOut.lines.0.eq.layers.0.filters.", 1) || usesXOverFirFilter(preset, "speaker.0.PreOut.lines.0.eq.layers.0.filters.", 10))
		{
			return true;
		}
		return false;
	}

	private static bool usesPreOutputEqHpf(Dictionary<string, string> preset)
	{
		string value;
		return preset.TryGetValue($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{1}.enable", out value) && value == "1";
	}

	private static bool usesPreOutputEqLpf(Dictionary<string, string> preset)
	{
		string value;
		return preset.TryGetValue($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{10}.enable", out value) && value == "1";
	}

	/// <summary>
	/// Scans slots 2 to 9 only. For example, slots 3 and 4 enabled give enabledFilters = 2.
	/// </summary>
	private static bool usesPreOutputEqParametricFilters(Dictionary<string, string> preset, out int enabledFilters)
	{
		enabledFilters = 0;
		for (int i = 2; i <= 9; i++)
		{
			string key = $"speaker.0.PreOut.lines.0.eq.layers.0.filters.{i}.enable";
			string value;
			if (preset.TryGetValue(key, out value) && value == "1")
			{
				enabledFilters++;
			}
		}
		return enabledFilters > 0;
	}

	/// <summary>
	/// Counts all 32 raised-cosine slots of layer 0 for the whole preset, not per way.
	/// GetSpeakerPresetFeatures keeps the count, not the bool.
	/// </summary>
	private static bool usesPreOutputRaisedCosineFilters(Dictionary<string, string> preset, out int enabledFilters)
	{
		enabledFilters = 0;
		for (int i = 0; i < 32; i++)
		{
			string value;
			if (preset.TryGetValue($"speaker.0.raisedcosineeq.layers.0.filters.{i}.enable", out value) && value == "1")
			{
				enabledFilters++;
			}
		}
		return enabledFilters > 0;
	}

	private static bool usesVoltageLimiter(Dictionary<string, string> preset, int wayIndex)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.voltagelimiter.enable", out value) && value == "1";
	}

	private static bool usesVoltageLimiterFreqShape(Dictionary<string, string> preset, int wayIndex)
	{
		return usesWayLimiterFreqShape(preset, wayIndex, "voltagelimiter");
	}

	private static bool usesVoltageLimiterSoftKnee(Dictionary<string, string> preset, int wayIndex)
	{
		return usesWayLimiterSoftKnee(preset, wayIndex, "voltagelimiter");
	}

	/// <summary>
	/// Frequency shaping counts as used when either of the limiter's first two EQ filters is
	/// enabled. limiterId is pasted into the key as is, so it must match the key segment, such as
	/// "peaklimiter".
	/// </summary>
	private static bool usesWayLimiterFreqShape(Dictionary<string, string> preset, int wayIndex, string limiterId)
	{
		string value;
		if (preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.{limiterId}.eq.layers.0.filters.0.enable", out value) && value == "1")
		{
			return true;
		}
		if (preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.{limiterId}.eq.layers.0.filters.1.enable", out value) && value == "1")
		{
			return true;
		}
		return false;
	}

	private static bool usesWayLimiterSoftKnee(Dictionary<string, string> preset, int wayIndex, string limiterId)
	{
		string value;
		return preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.{limiterId}.softknee.enable", out value) && value == "1";
	}

	/// <summary>
	/// filtersKeyRoot must end with a dot because the key is built by plain concatenation. For
	/// example, root "speaker.0.PreOut.lines.0.eq.layers.0.filters." with index 10 gives
	/// "...filters.10.alignment". Only the value "3" counts.
	/// </summary>
	private static bool usesXOverFirFilter(Dictionary<string, string> preset, string filtersKeyRoot, int filterIndex)
	{
		string value;
		return preset.TryGetValue($"{filtersKeyRoot}{filterIndex}.alignment", out value) && value == "3";
	}

	/// <summary>
	/// Builds the feature set a preset requires. Preset-wide features are checked once. Per-way
	/// features are checked for ways 0 to 15 and combined: a flag is true if any way uses it, and a
	/// filter count keeps the largest count seen on any way. For example, 3 parametric filters on
	/// way 0 and 5 on way 1 give 5.
	/// </summary>
	public static SpeakerPresetFeatures GetSpeakerPresetFeatures(Dictionary<string, string> preset, IEnumerable<IEnumerable<Dictionary<string, string>>>? categoriesData)
	{
		bool manufacturerEq = usesManufacturerEq(preset, categoriesData);
		bool harmonics = usesHarmonics(preset);
		bool preOutEqFir = usesPreOutputEqFir(preset);
		bool preOutEqHpf = usesPreOutputEqHpf(preset);
		bool preOutEqLpf = usesPreOutputEqLpf(preset);
		// Only the out counts are kept here; the bool results add nothing beyond a count above
		// zero.
		usesPreOutputEqParametricFilters(preset, out var enabledParametricFilters);
		usesPreOutputRaisedCosineFilters(preset, out var enabledRaisedCosineFilters);
		bool usesVoltageLimiter = false;
		bool usesVoltageLimiterSoftKnee = false;
		bool usesVoltageLimiterFreqShape = false;
		bool usesPeakLimiter = false;
		bool usesPeakLimiterSoftKnee = false;
		bool usesPeakLimiterFreqShape = false;
		bool usesDampingCompression = false;
		bool usesCurrentLimiter = false;
		bool usesClipLimiter = false;
		bool usesClipLimiterFlags = false;
		bool usesPowerLimiter = false;
		bool outputEqFir = false;
		bool outputEqHpf = false;
		bool outputEqLpf = false;
		int enabledParametricOutEqFilters = 0;
		int enabledDynamicEq = 0;
		bool usesPilotToneGenerator = false;
		bool usesPilotToneVoltageMonitor = false;
		bool usesPilotToneLoadMonitor = false;
		bool usesNominalImpedanceDetection = false;
		bool usesConstrainedPredictiveLimiter = false;
		// All sixteen ways are scanned every time. A way absent from the preset has no keys and
		// contributes false and zero.
		for (int i = 0; i < 16; i++)
		{
			if (SpeakerPresetCompatibilityHelper.usesVoltageLimiter(preset, i))
			{
				usesVoltageLimiter = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesVoltageLimiterSoftKnee(preset, i))
			{
				usesVoltageLimiterSoftKnee = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesVoltageLimiterFreqShape(preset, i))
			{
				usesVoltageLimiterFreqShape = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesPeakLimiter(preset, i))
			{
				usesPeakLimiter = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesPeakLimiterSoftKnee(preset, i))
			{
				usesPeakLimiterSoftKnee = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesPeakLimiterFreqShape(preset, i))
			{
				usesPeakLimiterFreqShape = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesDampingControl(preset, i))
			{
				usesDampingCompression = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesCurrentLimiter(preset, i))
			{
				usesCurrentLimiter = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesClipLimiter(preset, i))
			{
				usesClipLimiter = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesClipLimiterFlags(preset, i))
			{
				usesClipLimiterFlags = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesPowerLimiter(preset, i))
			{
				usesPowerLimiter = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesOutputEqFir(preset, i))
			{
				outputEqFir = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesOutputEqHpf(preset, i))
			{
				outputEqHpf = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesOutputEqLpf(preset, i))
			{
				outputEqLpf = true;
			}
			usesOutputEqParametricFilters(preset, i, out var enabledOutEqParametricFilters);
			// Max, not sum, because each way has its own slots. A preset with 4 parametric filters
			// on each of two ways therefore reports 4, not 8.
			enabledParametricOutEqFilters = Math.Max(enabledParametricOutEqFilters, enabledOutEqParametricFilters);
			usesDynamicEq(preset, i, out var enabledDynEq);
			enabledDynamicEq = Math.Max(enabledDynEq, enabledDynamicEq);
			if (SpeakerPresetCompatibilityHelper.usesPilotToneGenerator(preset, i))
			{
				usesPilotToneGenerator = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesPilotToneVoltageMonitor(preset, i))
			{
				usesPilotToneVoltageMonitor = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesPilotToneLoadMonitor(preset, i))
			{
				usesPilotToneLoadMonitor = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesNominalImpedanceDetection(preset, i))
			{
				usesNominalImpedanceDetection = true;
			}
			if (SpeakerPresetCompatibilityHelper.usesConstrainedPredictiveLimiter(preset, i))
			{
				usesConstrainedPredictiveLimiter = true;
			}
		}
		// The constructor is positional, so order matters. Pre-output EQ comes before output EQ.
		// Each AdvLimiterFeatures takes freq shape before soft knee, which is not the order the
		// locals were declared in.
		return new SpeakerPresetFeatures(manufacturerEq, harmonics, new SpeakerPresetFeatures.ParametricEqFeatures(enabledParametricFilters, preOutEqFir, preOutEqHpf, preOutEqLpf), new SpeakerPresetFeatures.ParametricEqFeatures(enabledParametricOutEqFilters, outputEqFir, outputEqHpf, outputEqLpf), enabledDynamicEq, enabledRaisedCosineFilters, new SpeakerPresetFeatures.AdvLimiterFeatures(usesVoltageLimiter, usesVoltageLimiterFreqShape, usesVoltageLimiterSoftKnee), new SpeakerPresetFeatures.AdvLimiterFeatures(usesPeakLimiter, usesPeakLimiterFreqShape, usesPeakLimiterSoftKnee), new SpeakerPresetFeatures.ClipLimiterFeatures(usesClipLimiter, usesClipLimiterFlags), usesDampingCompression, usesCurrentLimiter, usesPowerLimiter, usesPilotToneGenerator, usesPilotToneVoltageMonitor, usesPilotToneLoadMonitor, usesNominalImpedanceDetection, usesConstrainedPredictiveLimiter);
	}

	/// <summary>
	/// Removes from the given preset any entry declaring a not supported feature.
	/// </summary>
	/// <typeparam name="T">The value type.</typeparam>
	/// <param name="preset">The speaker preset.</param>
	/// <param name="supports">The features that are marked as supported.</param>
	/// <returns>New preset instance without features not supported by the devices.</returns>
	public static Dictionary<string, T> PurgeNotSupportedFeatures<T>(Dictionary<string, T> preset, SpeakerPresetFeatures supports)
	{
		// Working on a copy leaves the caller's preset untouched. The helper enumerates
		// preset.Keys but removes from result, so no dictionary is changed while it is being
		// enumerated.
		Dictionary<string, T> result = new Dictionary<string, T>(preset);
		// Every prefix passed in ends with a dot, so a key segment never matches a longer one.
		// "filters.1." removes the HPF slot without touching "filters.10." to "filters.18.", and
		// "pilottone." leaves the "pilottonegenerator." keys alone.
		void removeKeysStartingWith(string prefix)
		{
			foreach (string key in preset.Keys.Where((string k) => k.StartsWith(prefix)))
			{
				result.Remove(key);
			}
		}
		if (!supports.ManufacturerEq)
		{
			removeKeysStartingWith("speaker.0.meq.");
		}
		if (!supports.Harmonics)
		{
			removeKeysStartingWith("speaker.0.harmonics.");
		}
		if (!supports.PreOutEq.SupportFir)
		{
			removeKeysStartingWith($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{PRE_OUT_EQ_FIR_FILTER_INDEX}.");
		}
		if (!supports.PreOutEq.SupportHpf)
		{
			removeKeysStartingWith($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{PRE_OUT_EQ_HPF_FILTER_INDEX}.");
		}
		if (!supports.PreOutEq.SupportLpf)
		{
			removeKeysStartingWith($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{PRE_OUT_EQ_LPF_FILTER_INDEX}.");
		}
		// Eight is the full pre-output parametric bank, so only a smaller limit needs trimming.
		// purgeAndReorderFilters receives the original and the copy, the first parametric slot 2,
		// the bank size 8 and the device limit.
		if (supports.PreOutEq.MaxParametricFilters < 8)
		{
			purgeAndReorderFilters(preset, result, "speaker.0.PreOut.lines.0.eq.layers.0.filters.", 2, 8, supports.PreOutEq.MaxParametricFilters);
		}
		// The same applies to the 32 raised-cosine slots, which start at slot 0. They are
		// preset-wide, so this runs once rather than per way.
		if (supports.MaxRaisedCosineCount < 32)
		{
			purgeAndReorderFilters(preset, result, "speaker.0.raisedcosineeq.layers.0.filters.", 0, 32, supports.MaxRaisedCosineCount);
		}
		// Per-way removals cover all 16 ways, the same range that GetSpeakerPresetFeatures scans.
		for (int i = 0; i < 16; i++)
		{
			string wayRoot = $"speaker.0.WaysStauses.ways.{i}.";
			// Sub-feature checks run independently of the main one. A supported limiter can still
			// lose its softknee or eq keys. When the limiter itself is unsupported, the later
			// removals find nothing left in result, and Remove on a missing key does nothing.
			if (!supports.VoltageLimiter.Support)
			{
				removeKeysStartingWith(wayRoot + "voltagelimiter.");
			}
			if (!supports.VoltageLimiter.SoftKnee)
			{
				removeKeysStartingWith(wayRoot + "voltagelimiter.softknee.");
			}
			if (!supports.VoltageLimiter.FreqShape)
			{
				removeKeysStartingWith(wayRoot + "voltagelimiter.eq.");
			}
			if (!supports.PeakLimiter.Support)
			{
				removeKeysStartingWith(wayRoot + "peaklimiter.");
			}
			if (!supports.PeakLimiter.SoftKnee)
			{
				removeKeysStartingWith(wayRoot + "peaklimiter.softknee.");
			}
			if (!supports.PeakLimiter.FreqShape)
			{
				removeKeysStartingWith(wayRoot + "peaklimiter.eq.");
			}
			if (!supports.DampingControl)
			{
				removeKeysStartingWith(wayRoot + "dampingcontrol.");
			}
			if (!supports.CurrentLimiter)
			{
				removeKeysStartingWith(wayRoot + "currentlimiter.");
			}
			// The else keeps the two cases apart. An unsupported clip limiter loses its whole
			// subtree, while a supported one without flags loses only the exact flags key.
			if (!supports.ClipLimiter.Support)
			{
				removeKeysStartingWith(wayRoot + "cliplimiter.");
			}
			else if (!supports.ClipLimiter.Flags)
			{
				result.Remove(wayRoot + "cliplimiter.flags");
			}
			if (!supports.PowerLimiter)
			{
				removeKeysStartingWith(wayRoot + "powerlimiter.");
			}
			if (!supports.OutputEq.SupportFir)
			{
				removeKeysStartingWith($"{wayRoot}eq.layers.0.filters.{OUT_EQ_FILTER_CUSTOM_FIR_INDEX}.");
			}
			if (!supports.OutputEq.SupportHpf)
			{
				removeKeysStartingWith($"{wayRoot}eq.layers.0.filters.{OUT_EQ_HPF_FILTER_INDEX}.");
			}
			if (!supports.OutputEq.SupportLpf)
			{
				removeKeysStartingWith($"{wayRoot}eq.layers.0.filters.{OUT_EQ_LPF_FILTER_INDEX}.");
			}
			// Sixteen is the full output bank of slots 2 to 17, so any smaller limit is trimmed
			// per way.
			if (supports.OutputEq.MaxParametricFilters < 16)
			{
				purgeAndReorderFilters(preset, result, wayRoot + "eq.layers.0.filters.", 2, 16, supports.OutputEq.MaxParametricFilters);
			}
			// Zero drops the whole dynamic EQ subtree, including keys outside the filters. One or
			// two keeps the subtree and passes the three-slot bank to purgeAndReorderFilters.
			// Three or more leaves it as is.
			if (supports.DynamicEqCount == 0)
			{
				removeKeysStartingWith(wayRoot + "dynamiceq.");
			}
			else if (supports.DynamicEqCount < 3)
			{
				purgeAndReorderFilters(preset, result, wayRoot + "dynamiceq.layers.0.filters.", 0, 3, supports.DynamicEqCount);
			}
			if (!supports.DiagnosticPilotToneGenerator)
			{
				removeKeysStartingWith(wayRoot + "pilottonegenerator.");
			}
			if (!supports.DiagnosticPilotToneVoltageMonitor)
			{
				removeKeysStartingWith(wayRoot + "pilottone.");
			}
			if (!supports.DiagnosticPilotToneLoadMonitor)
			{
				removeKeysStartingWith(wayRoot + "loadmonitor.");
			}
			if (!supports.DiagnosticNominalImpedanceDetection)
			{
				removeKeysStartingWith(wayRoot + "loaddetect.");
			}
			if (!supports.ConstrainedPredictiveLimiter)
			{
				removeKeysStartingWith(wayRoot + "constrainedpredictivelimiter.");
			}
		}
		return result;
	}

	/// <param name="spkRequiredFeatures">The required features by some speaker preset.</param>
	/// <param name="deviceFeatures">The supporter features by a device.</param>
	/// <returns><c>true</c> if <paramref name="deviceFeatures" /> includes all features in <paramref name="spkRequiredFeatures" />; otherwise, <c>false</c>.</returns>
	public static bool SupportedBy(this SpeakerPresetFeatures spkRequiredFeatures, SpeakerPresetFeatures deviceFeatures)
	{
		// Runs the same test as Supports with the arguments swapped, so it reads from the preset's
		// side: required.SupportedBy(device).
		return deviceFeatures.Supports(spkRequiredFeatures);
	}

	/// <param name="myFeatures">Features supported by some device.</param>
	/// <param name="spkRequiredFeatures">Some speaker required features.</param>
	/// <returns><c>true</c> if <paramref name="myFeatures" /> includes all features in <paramref name="spkRequiredFeatures" />; otherwise, <c>false</c>.</returns>
	public static bool Supports(this SpeakerPresetFeatures myFeatures, SpeakerPresetFeatures spkRequiredFeatures)
	{
		// A boolean feature fails only when the preset requires it and the device lacks it; a
		// device feature the preset does not use never causes false. A count fails when the
		// device's maximum is below the preset's. For example, a device with 8 pre-output
		// parametric filters fails a preset needing 10, while 10 against 8 passes. The first
		// failing check returns at once.
		if (!myFeatures.ManufacturerEq && spkRequiredFeatures.ManufacturerEq)
		{
			return false;
		}
		if (!myFeatures.Harmonics && spkRequiredFeatures.Harmonics)
		{
			return false;
		}
		if (!myFeatures.PreOutEq.SupportFir && spkRequiredFeatures.PreOutEq.SupportFir)
		{
			return false;
		}
		if (!myFeatures.PreOutEq.SupportHpf && spkRequiredFeatures.PreOutEq.SupportHpf)
		{
			return false;
		}
		if (!myFeatures.PreOutEq.SupportLpf && spkRequiredFeatures.PreOutEq.SupportLpf)
		{
			return false;
		}
		if (myFeatures.PreOutEq.MaxParametricFilters < spkRequiredFeatures.PreOutEq.MaxParametricFilters)
		{
			return false;
		}
		if (myFeatures.MaxRaisedCosineCount < spkRequiredFeatures.MaxRaisedCosineCount)
		{
			return false;
		}
		if (!myFeatures.VoltageLimiter.Support && spkRequiredFeatures.VoltageLimiter.Support)
		{
			return false;
		}
		if (!myFeatures.VoltageLimiter.SoftKnee && spkRequiredFeatures.VoltageLimiter.SoftKnee)
		{
			return false;
		}
		if (!myFeatures.VoltageLimiter.FreqShape && spkRequiredFeatures.VoltageLimiter.FreqShape)
		{
			return false;
		}
		if (!myFeatures.PeakLimiter.Support && spkRequiredFeatures.PeakLimiter.Support)
		{
			return false;
		}
		if (!myFeatures.PeakLimiter.SoftKnee && spkRequiredFeatures.PeakLimiter.SoftKnee)
		{
			return false;
		}
		if (!myFeatures.PeakLimiter.FreqShape && spkRequiredFeatures.PeakLimiter.FreqShape)
		{
			return false;
		}
		if (!myFeatures.DampingControl && spkRequiredFeatures.DampingControl)
		{
			return false;
		}
		if (!myFeatures.CurrentLimiter && spkRequiredFeatures.CurrentLimiter)
		{
			return false;
		}
		if (!myFeatures.ClipLimiter.Support && spkRequiredFeatures.ClipLimiter.Support)
		{
			return false;
		}
		// Flags are tested on their own, not only when the clip limiter is required.
		// GetSpeakerPresetFeatures sets flags from the flags key even when the limiter's enable is
		// off, and such a preset still needs flag support.
		if (!myFeatures.ClipLimiter.Flags && spkRequiredFeatures.ClipLimiter.Flags)
		{
			return false;
		}
		if (!myFeatures.PowerLimiter && spkRequiredFeatures.PowerLimiter)
		{
			return false;
		}
		if (!myFeatures.OutputEq.SupportFir && spkRequiredFeatures.OutputEq.SupportFir)
		{
			return false;
		}
		if (!myFeatures.OutputEq.SupportHpf && spkRequiredFeatures.OutputEq.SupportHpf)
		{
			return false;
		}
		if (!myFeatures.OutputEq.SupportLpf && spkRequiredFeatures.OutputEq.SupportLpf)
		{
			return false;
		}
		if (myFeatures.OutputEq.MaxParametricFilters < spkRequiredFeatures.OutputEq.MaxParametricFilters)
		{
			return false;
		}
		if (myFeatures.DynamicEqCount < spkRequiredFeatures.DynamicEqCount)
		{
			return false;
		}
		if (!myFeatures.DiagnosticPilotToneGenerator && spkRequiredFeatures.DiagnosticPilotToneGenerator)
		{
			return false;
		}
		if (!myFeatures.DiagnosticPilotToneVoltageMonitor && spkRequiredFeatures.DiagnosticPilotToneVoltageMonitor)
		{
			return false;
		}
		if (!myFeatures.DiagnosticPilotToneLoadMonitor && spkRequiredFeatures.DiagnosticPilotToneLoadMonitor)
		{
			return false;
		}
		if (!myFeatures.DiagnosticNominalImpedanceDetection && spkRequiredFeatures.DiagnosticNominalImpedanceDetection)
		{
			return false;
		}
		if (!myFeatures.ConstrainedPredictiveLimiter && spkRequiredFeatures.ConstrainedPredictiveLimiter)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Tries to get the features declared by the hosted speaker preset itself (as opposed to those derived from preset hosted values).
	/// </summary>
	/// <param name="preset">The speaker preset to analyze.</param>
	/// <param name="features">Provides access to the features information contained in the hosted speaker preset.</param>
	/// <param name="unknownTokens">The tokens from the features declaration that are unknown to this version of the SDK.</param>
	/// <returns>true if features information is found; otherwise, false.</returns>
	public static bool TryGetDeclaredFeatures(Dictionary<string, string> preset, out SpeakerPresetFeatures features, out IReadOnlyList<string> unknownTokens)
	{
		// When there is no "UsedFeatures" entry, features is default and unknownTokens is an empty
		// array, so callers can read both outs without null checks even on false.
		if (!SpeakerV2Common.TryGetNormalizedValue(preset, "UsedFeatures", out var value))
		{
			features = default(SpeakerPresetFeatures);
			unknownTokens = Array.Empty<string>();
			return false;
		}
		// True is returned whenever the entry exists, even if some tokens were not recognised.
		// Those tokens are passed back in unknownTokens for the caller to inspect.
		SpeakerPresetFeatures.DeserializeResult deserializeResult = SpeakerPresetFeatures.Deserialize(value);
		features = deserializeResult.Features;
		unknownTokens = deserializeResult.UnknownTokens;
		return true;
	}
}
