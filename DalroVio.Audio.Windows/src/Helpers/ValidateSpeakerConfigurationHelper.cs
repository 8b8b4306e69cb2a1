/*
 * Decides whether a speaker configuration is a valid Mezzo preset by scanning its flat key-value
 * preset for features that are switched on. It returns false as soon as it finds the 4-inch
 * speaker type, any curve files in categories A to C, or an enabled harmonics or pre-out EQ stage.
 * Within each of ways 0 to 15 it also rejects an enabled limiter, damping, custom FIR or dynamic
 * EQ filter, or a crossover alignment that fails to parse or equals MAX. More than five enabled
 * parametric EQ filters in a way are rejected as well. A flag counts as enabled only when its
 * value is exactly "1", and missing keys count as off.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Entities.Windows.Speakers;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows.Helpers
{
    public static class ValidateSpeakerConfigurationHelper
    {
        /// <summary>
        /// Used as an inclusive last index, so parametric EQ filters run from index 2 to 17,
        /// sixteen slots per way.
        /// </summary>
        private static readonly int MAX_OUT_PARAMETRIC_EQ_FILTERS = 17;
        private static readonly int MAX_PRE_OUT_EQ_FILTERS = 10;
        /// <summary>
        /// At most this many of those sixteen slots may be enabled within one way.
        /// </summary>
        private static readonly int MEZZO_MAX_OUT_PARAMETRIC_EQ_FILTERS = 5;
        /// <summary>
        /// Slot 0 is checked by its enable flag, and slots 1 and 18 by their alignment; all three
        /// lie outside the parametric range 2 to 17.
        /// </summary>
        private static readonly int OUT_EQ_FILTER_CUSTOM_FIR_INDEX = 0;
        private static readonly int OUT_EQ_FILTER_XOVER_HP_FIR_INDEX = 18;
        private static readonly int OUT_EQ_FILTER_XOVER_LP_FIR_INDEX = 1;
        private static readonly int PARAMETRIC_EQ_FILTERS_FIRST_INDEX = 2;
        private static readonly int DYNAMIC_EQ_FILTERS_FIRST_INDEX = 0;
        /// <summary>
        /// Dynamic EQ filters 0, 1 and 2 are checked, since the loop runs while j is below 3.
        /// </summary>
        private static readonly int DYNAMIC_EQ_FILTERS = 3;

        /// <summary>
        /// Returns false only when the alignment key exists and its value either fails to parse as
        /// a CrossoverFilterAlignment or parses to MAX; a missing key counts as valid.
        /// Enum.TryParse also accepts numeric strings, so a digit string passes unless it maps to
        /// MAX.
        /// </summary>
        private static bool checkForFirFilter(Dictionary<string,string> preset, int wayIndex, int filterIndex)
        {
            string value;
            if (preset.TryGetValue($"speaker.0.WaysStauses.ways.{wayIndex}.eq.layers.0.filters.{filterIndex}.alignment", out value))
            {
                CrossoverFilterAlignment allignment;
                if(!Enum.TryParse(value, out allignment) || allignment == CrossoverFilterAlignment.MAX)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsMezzoValidSpeakerPreset(SpeakerConfiguration configuration)
        {
            //4inch speakers do not require eq curves
            if (configuration.SpeakerType == SpeakerModelType.SDS4inch)
                return false;

            // validate no curves are loaded in the categories
            if (configuration.CategoryA.CurvesFiles.Count > 0 ||
                configuration.CategoryB.CurvesFiles.Count > 0 ||
                configuration.CategoryC.CurvesFiles.Count > 0)
                return false;

            // check harmonics
            string value;

            // Each harmonics flag is rejected only when its value is exactly "1"; any other text,
            // such as "true", is treated as off.
            if (configuration.SpeakerPreset.TryGetValue("speaker.0.harmonics.harmonicgen.enable", out value) && value == "1")
                return false;

            if (configuration.SpeakerPreset.TryGetValue("speaker.0.harmonics.dryoutenable", out value) && value == "1")
                return false;

            if (configuration.SpeakerPreset.TryGetValue("speaker.0.harmonics.subharmonicgen.enable", out value) && value == "1")
                return false;

            for (int i = 0; i < MAX_PRE_OUT_EQ_FILTERS; i++)
            {
                var key = $"speaker.0.PreOut.lines.0.eq.layers.0.filters.{i}.enable";
                // check if enabled
                if (configuration.SpeakerPreset.TryGetValue(key, out value) && value == "1")
                    return false;
            }

            // validate for ways
            for (int i = 0; i < 16; i++)
            {
                // check low level values
                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.voltagelimiter.softknee.enable", out value) && value == "1")
                    return false;

                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.voltagelimiter.eq.layers.0.filters.0.enable", out value) && value == "1")
                    return false;

                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.voltagelimiter.eq.layers.0.filters.1.enable", out value) && value == "1")
                    return false;

                // peak limiter
                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.peaklimiter.softknee.enable", out value) && value == "1")
                    return false;

                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.peaklimiter.eq.layers.0.filters.0.enable", out value) && value == "1")
                    return false;

                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.peaklimiter.eq.layers.0.filters.1.enable", out value) && value == "1")
                    return false;

                // damping control
                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.dampingcontrol.enable", out value) && value == "1")
                    return false;

                // current limiter
                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.currentlimiter.enable", out value) && value == "1")
                    return false;

                // power limiter
                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.powerlimiter.enable", out value) && value == "1")
                    return false;

                if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.eq.layers.0.filters.{OUT_EQ_FILTER_CUSTOM_FIR_INDEX}.enable", out value) && value == "1")
                    return false;

                // A missing alignment key passes, so a way with no crossover filters defined is
                // accepted.
                if (!checkForFirFilter(configuration.SpeakerPreset, i, OUT_EQ_FILTER_XOVER_LP_FIR_INDEX) ||
                    !checkForFirFilter(configuration.SpeakerPreset, i, OUT_EQ_FILTER_XOVER_HP_FIR_INDEX))
                    return false;

                // The count restarts for each way, so the limit of five applies per way, not
                // across the speaker. Example: filters 2, 4, 5, 9 and 11 enabled gives 5 and
                // passes; enabling filter 12 as well makes the count 6 and returns false.
                int enabledFiltersCount = 0;
                for (int j = PARAMETRIC_EQ_FILTERS_FIRST_INDEX; j <= MAX_OUT_PARAMETRIC_EQ_FILTERS; j++)
                {
                    // build key string
                    var key = $"speaker.0.WaysStauses.ways.{i}.eq.layers.0.filters.{j}.enable";
                    // check if enabled
                    if (configuration.SpeakerPreset.TryGetValue(key, out value) && value == "1")
                    {
                        enabledFiltersCount += 1;
                        // check filters count
                        if (enabledFiltersCount > MEZZO_MAX_OUT_PARAMETRIC_EQ_FILTERS)
                            return false;
                    }
                }

                // check dynamic eq filters
                for (int j = DYNAMIC_EQ_FILTERS_FIRST_INDEX; j < DYNAMIC_EQ_FILTERS; j++)
                {
                    if (configuration.SpeakerPreset.TryGetValue($"speaker.0.WaysStauses.ways.{i}.dynamiceq.layers.0.filters.{j}.enable", out value) && value == "1")
                        return false;
                }
            }


            // Reached only when no rejected feature was found in any of the sixteen ways.
            return true;
        }
    }
}
