/*
 * Decides whether a speaker configuration fits the Mezzo limits by probing its flat preset
 * dictionary of string keys and values. IsMezzoValidSpeakerPreset returns false at the first
 * disallowed feature it meets. These are an unknown speaker type, any user curve file, harmonic
 * generators or dry out, and any enabled pre-out EQ filter. For each way they also include
 * limiters, damping, clip flags, custom FIR, learned crossover FIR, dynamic EQ, or more than five
 * enabled peaking EQ filters. Keys absent from the preset count as disabled, so a preset lacking
 * them passes once the type and curve checks pass.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Entities.RoutingLayout;
using DalroVio.Entities.Speakers;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Entities.Helpers
{
    public static class ValidateSpeakerConfigurationHelper
    {
        /// <summary>
        /// Per-way output EQ slot layout: slot 0 is the custom FIR, slot 1 the crossover LP FIR,
        /// slots 2 to 17 the parametric EQ (17 is used as an inclusive last index, not a count),
        /// and slot 18 the crossover HP FIR.
        /// </summary>
        static readonly int MAX_OUT_PARAMETRIC_EQ_FILTERS = 17;
        static readonly int MAX_PRE_OUT_EQ_FILTERS = 10;
        static readonly int MEZZO_MAX_OUT_PARAMETRIC_EQ_FILTERS = 5;
        static readonly int OUT_EQ_FILTER_CUSTOM_FIR_INDEX = 0;
        static readonly int OUT_EQ_FILTER_XOVER_HP_FIR_INDEX = 18;
        static readonly int OUT_EQ_FILTER_XOVER_LP_FIR_INDEX = 1;
        static readonly int PARAMETRIC_EQ_FILTERS_FIRST_INDEX = 2;
        static readonly int DYNAMIC_EQ_FILTERS_FIRST_INDEX = 0;
        static readonly int DYNAMIC_EQ_FILTERS = 3;

        /// <summary>
        /// Returns false when the slot's alignment key exists but its value does not parse as a
        /// CrossoverFilterAlignment name or number, or parses as LearnedFD; a missing key returns
        /// true.
        /// </summary>
        static bool checkForFirFilter(Dictionary<string, string> preset, int wayIndex, int filterIndex)
        {
            string value;

            if (preset.TryGetValue("speaker.0.WaysStauses.ways." + wayIndex + ".eq.layers.0.filters." + filterIndex + ".alignment", out value))
            {
                CrossoverFilterAlignment alignment;
                var yes = Enum.TryParse<CrossoverFilterAlignment>(value, out alignment);
                if (!yes || alignment == CrossoverFilterAlignment.LearnedFD)
                    return false;
            }
            return true;
        }

        public static bool IsMezzoValidSpeakerPreset(SpeakerConfiguration configuration)
        {
            if (configuration.SpeakerType == SpeakerModelType.Unknow)
                return false;

            // Expects all three categories and their curve lists to be non-null; one file in any
            // category rejects the preset.
            if (configuration.CategoryA.CurvesFiles.Count > 0 || configuration.CategoryB.CurvesFiles.Count > 0 || configuration.CategoryC.CurvesFiles.Count > 0) // no user curves (includes total polar curve)
                return false;

            string value;

            // Only the exact string "1" counts as enabled here and in the checks below; a value
            // such as "true" or "0" passes.
            if (configuration.SpeakerPreset.TryGetValue("speaker.0.harmonics.harmonicgen.enable", out value) && value == "1") // no HGFD
                return false;

            if (configuration.SpeakerPreset.TryGetValue("speaker.0.harmonics.dryoutenable", out value) && value == "1") // no Dry Out
                return false;

            if (configuration.SpeakerPreset.TryGetValue("speaker.0.harmonics.subharmonicgen.enable", out value) && value == "1") // no SHGFD
                return false;


            for (int i = 0; i < MAX_PRE_OUT_EQ_FILTERS; i++)
            {
                string key = "speaker.0.PreOut.lines.0.eq.layers.0.filters." + i + ".enable";
                if (configuration.SpeakerPreset.TryGetValue(key, out value) && value == "1") // no preout eq filters
                    return false;
            }

            // Ways 0 to 15 are probed whatever the preset's real way count; keys of absent ways
            // are simply not found and pass.
            for (int i = 0; i < 16; i++)
            {
                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".voltagelimiter.softknee.enable", out value) && value == "1") // no knee filter VL
                    return false;

                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".voltagelimiter.eq.layers.0.filters.0.enable", out value) && value == "1") // no VL eq filters
                    return false;

                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".voltagelimiter.eq.layers.0.filters.1.enable", out value) && value == "1") // no VL eq filters
                    return false;


                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".peaklimiter.softknee.enable", out value) && value == "1") // no knee filter PK
                    return false;

                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".peaklimiter.eq.layers.0.filters.0.enable", out value) && value == "1") // no PK eq filters
                    return false;

                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".peaklimiter.eq.layers.0.filters.1.enable", out value) && value == "1") // no PK eq filters
                    return false;


                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".dampingcontrol.enable", out value) && value == "1") // no DC
                    return false;

                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".currentlimiter.enable", out value) && value == "1") // no CL
                    return false;

                // The clip limiter is judged by its flags rather than an enable key: any present
                // value other than "0", for example "2", rejects.
                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".cliplimiter.flags", out value) && value != "0") // no CLP
                    return false;

                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".powerlimiter.enable", out value) && value == "1") // no PL
                    return false;

                if (configuration.SpeakerPreset.TryGetValue("speaker.0.WaysStauses.ways." + i + ".eq.layers.0.filters." + OUT_EQ_FILTER_CUSTOM_FIR_INDEX + ".enable", out value) && value == "1") // no custom fir fp
                    return false;

                // Either crossover FIR slot (1 or 18) with a LearnedFD or unparsable alignment
                // rejects the preset.
                if (!checkForFirFilter(configuration.SpeakerPreset, i, OUT_EQ_FILTER_XOVER_LP_FIR_INDEX) || !checkForFirFilter(configuration.SpeakerPreset, i, OUT_EQ_FILTER_XOVER_HP_FIR_INDEX)) // no learned fd (i.e. xover fir fp)
                    return false;

                // The counter restarts for each way, so the five-filter limit applies per way, not
                // across the speaker.
                int counter = 0;
                // Inspects slots 2 through 17 inclusive, 16 filters; with slots 2, 3, 5, 8 and 9
                // enabled the counter reaches 5 and passes, and enabling slot 12 as well makes it
                // 6 and returns false.
                for (int j = PARAMETRIC_EQ_FILTERS_FIRST_INDEX; j <= MAX_OUT_PARAMETRIC_EQ_FILTERS; j++)
                {
                    // eq filters "peaking" i.e. for the new architecture with 16 eq filters 
                    string key = "speaker.0.WaysStauses.ways." + i + ".eq.layers.0.filters." + j + ".enable";

                    if (configuration.SpeakerPreset.TryGetValue(key, out value) && value == "1")
                    {
                        if (++counter > MEZZO_MAX_OUT_PARAMETRIC_EQ_FILTERS) // mezzo only allows peaking eq filters, and there can be only five enabled per way
                            return false;
                    }
                }

                // Dynamic EQ slots 0 to 2: a single enabled one rejects.
                for (int j = DYNAMIC_EQ_FILTERS_FIRST_INDEX; j < DYNAMIC_EQ_FILTERS; j++)
                {
                    string key = "speaker.0.WaysStauses.ways." + i + ".dynamiceq.layers.0.filters." + j + ".enable";
                    if (configuration.SpeakerPreset.TryGetValue(key, out value) && value == "1")
                        return false;
                }
            }

            // Reached only when no check above rejected the preset.
            return true;
        }
    }
}
