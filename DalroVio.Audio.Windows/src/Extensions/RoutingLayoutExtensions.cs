/*
 * Copies configuration values from a source object into an existing target, property by property.
 * Nested parts such as pilot tone blink, image, the three categories and rated power are copied
 * through their own GetSettingsFrom overloads instead of replacing the target's nested objects.
 */
using System.Linq;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class RoutingLayoutExtensions
    {
        public static void GetSettingsFrom(this SpeakerConfiguration target, SpeakerConfiguration source)
        {
            target.FamilyName = source.FamilyName;
            target.BrandName = source.BrandName;
            target.ModelName = source.ModelName;
            target.ApplicationName = source.ApplicationName;
            target.SpeakerType = source.SpeakerType;
            target.Description = source.Description;
            target.PresetType = source.PresetType;
            target.SnapInfos = source.SnapInfos;
            target.SpeakerPreset = source.SpeakerPreset;
            target.Status = source.Status;
            target.HiZCapable = source.HiZCapable;
            target.HPFilter = source.HPFilter;
            target.SupportsDynamicCutOff = source.SupportsDynamicCutOff;
            target.CutOffFrequency = source.CutOffFrequency;
            target.AllowOnGarsalin = source.AllowOnGarsalin;
            // From here the target keeps its own nested objects and receives values through the
            // matching overloads.
            target.PilotToneBlink.GetSettingsFrom(source.PilotToneBlink);

            target.Image.GetSettingsFrom(source.Image);

            target.CategoryA.GetSettingsFrom(source.CategoryA);
            target.CategoryB.GetSettingsFrom(source.CategoryB);
            target.CategoryC.GetSettingsFrom(source.CategoryC);
        }

        public static void GetSettingsFrom(this RoutingConfiguration target, RoutingConfiguration source)
        {
            target.ApplicationNotes = source.ApplicationNotes;
            target.PresetName = source.PresetName;
            target.Application = source.Application;
            target.Revision = source.Revision;
        }

        public static void GetSettingsFrom(this WayConfiguration target, WayConfiguration source, bool ignoreBridgeStatus = false)
        {
            target.Status = source.Status;
            target.State = source.State;
            target.Name = source.Name;

            // With ignoreBridgeStatus true, the target keeps its IsBridged and IsBridgeSlave
            // values while everything else is copied.
            if (!ignoreBridgeStatus)
            {
                target.IsBridged = source.IsBridged;
                target.IsBridgeSlave = source.IsBridgeSlave;
            }

            target.CustomIndex = source.CustomIndex;

            target.RatedPower.GetSettingsFrom(source.RatedPower);
        }

	    public static void GetSettingsFrom(this RatedPowerConfiguration target, IHaveRatedPowerInfo source)
	    {
		    target.Impedance = source.Impedance;
		    target.Power = source.Power;

		    // Every existing taps entry is removed first, iterating a ToList snapshot because
		    // RemoveTaps changes Tapses.
		    foreach (var taps in target.Tapses.ToList())
		    {
			    target.RemoveTaps(taps);
		    }

		    foreach (var ratedPowerTapsInfo in source.Tapses)
		    {
			    // One new taps configuration is added per source entry, so the target ends with
			    // the same count and order as the source.
			    var ratedPowerTapsConfiguration = target.AddTaps();
			    ratedPowerTapsConfiguration.GetSettingsFrom(ratedPowerTapsInfo);
		    }
	    }

	    public static void GetSettingsFrom(this RatedPowerTapsConfiguration target, IHaveRatedPowerTapsInfo source)
	    {
		    target.Voltage = source.Voltage;
		    // ToList gives the target its own list rather than the source's sequence.
		    target.Taps = source.Taps.ToList();
	    }

        public static void GetSettingsFrom(this ManufacturerEqCategory target, IHaveManufacturerEqCategoryInfo source)
        {
            target.DefaultCurve = source.DefaultCurve;
            target.FlatCurveAvailable = source.FlatCurveAvailable;
            target.MaxFiltersCount = source.MaxFiltersCount;

            // Curve files are cleared and re-added from a snapshot, so the target holds only the
            // source's keys afterwards.
            target.CurvesFiles.Clear();

            foreach (var curvesFile in source.CurvesFiles.ToList())
            {
                target.CurvesFiles.Add(curvesFile.Key, curvesFile.Value);
            }
        }
    }
}
