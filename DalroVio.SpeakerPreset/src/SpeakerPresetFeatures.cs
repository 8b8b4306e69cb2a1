/*
 * Converts a feature set of flags and counts to and from a space-separated token string. Serialize
 * writes one token per true flag and a "name:count" token for each count above zero, in a fixed
 * order. Deserialize splits the string on spaces and matches each token exactly against the names.
 * If there is no exact match, it tries tryParseParametricToken for the four counted features.
 * Anything left over goes into UnknownTokens. A feature with no token comes back as false or 0, so
 * a round trip keeps every value except a count of zero or below, which returns as 0. No state is
 * shared; both methods work only on their inputs.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.SpeakerPreset
{
    public partial record struct SpeakerPresetFeatures(
        bool ManufacturerEq,
        bool Harmonics,
        SpeakerPresetFeatures.ParametricEqFeatures PreOutEq,
        SpeakerPresetFeatures.ParametricEqFeatures OutputEq,
        int DynamicEqCount,
        int MaxRaisedCosineCount,
        SpeakerPresetFeatures.AdvLimiterFeatures VoltageLimiter,
        SpeakerPresetFeatures.AdvLimiterFeatures PeakLimiter,
        SpeakerPresetFeatures.ClipLimiterFeatures ClipLimiter,
        bool DampingControl,
        bool CurrentLimiter,
        bool PowerLimiter,
        bool DiagnosticPilotToneGenerator,
        bool DiagnosticPilotToneVoltageMonitor,
        bool DiagnosticPilotToneLoadMonitor,
        bool DiagnosticNominalImpedanceDetection,
        bool ConstrainedPredictiveLimiter
        // add new parameters to the end of the list
        ) : IEquatable<SpeakerPresetFeatures>
    {
        /// <summary>
        /// These token texts are the stored format: renaming one means strings written earlier no
        /// longer match and land in UnknownTokens. Matching uses string ==, which is ordinal and
        /// case-sensitive, so "HarmonicS" is unknown.
        /// </summary>
        private const string TOKEN_CLIP_LIMITER = "cliplimiter";
        private const string TOKEN_CLIP_LIMITER_FLAGS = "cliplimiter.flags";
        private const string TOKEN_CONSTRAINED_PREDICTIVE_LIMITER = "conpredlimiter";
        private const string TOKEN_CURRENT_LIMITER = "currentlimiter";
        private const string TOKEN_DAMPING_CONTROL = "dampingcontrol";
        private const string TOKEN_DIAG_NOMINAL_IMPEDANCE_DETECTION = "diag.nominalimpedancedetection";
        private const string TOKEN_DIAG_PILOT_TONE_GENERATOR = "diag.pilottonegenerator";
        private const string TOKEN_DIAG_PILOT_TONE_LOAD_MONITOR = "diag.pilottoneloadmonitor";
        private const string TOKEN_DIAG_PILOT_TONE_VOLTAGE_MONITOR = "diag.pilottonevoltagemonitor";
        /// <summary>
        /// The names ending in _PREFIX are never matched alone. They are followed by
        /// TOKEN_PARAM_SEPARATOR and a positive number, as in "dynamiceq:3"; a bare "dynamiceq" is
        /// an unknown token.
        /// </summary>
        private const string TOKEN_DYNAMIC_EQ_PREFIX = "dynamiceq";
        private const string TOKEN_HARMONICS = "harmonics";
        private const string TOKEN_MANUFACTURER_EQ = "manufacturereq";
        private const string TOKEN_OUTPUT_EQ_FIR = "outputeq.fir";
        private const string TOKEN_OUTPUT_EQ_HPF = "outputeq.hpf";
        private const string TOKEN_OUTPUT_EQ_LPF = "outputeq.lpf";
        private const string TOKEN_OUTPUT_EQ_PARAMETRIC_PREFIX = "outputeq.maxparametricfilters";
        private const string TOKEN_PEAK_LIMITER = "peaklimiter";
        private const string TOKEN_PEAK_LIMITER_FREQ_SHAPE = "peaklimiter.freqshape";
        private const string TOKEN_PEAK_LIMITER_SOFT_KNEE = "peaklimiter.softknee";
        private const string TOKEN_POWER_LIMITER = "powerlimiter";
        private const string TOKEN_PRE_OUT_EQ_FIR = "preouteq.fir";
        private const string TOKEN_PRE_OUT_EQ_HPF = "preouteq.hpf";
        private const string TOKEN_PRE_OUT_EQ_LPF = "preouteq.lpf";
        private const string TOKEN_PRE_OUT_EQ_PARAMETRIC_PREFIX = "preouteq.maxparametricfilters";
        /// <summary>
        /// Serialize writes this count as "preoutraisedcosineeq.maxraisedcosinefilters:32" for a
        /// count of 32. None of the four prefixes starts another one once the ':' is added, so the
        /// order of the prefix checks cannot steal a token.
        /// </summary>
        private const string TOKEN_RAISED_COSINE_EQ_PREFIX = "preoutraisedcosineeq.maxraisedcosinefilters";
        private const string TOKEN_VOLTAGE_LIMITER = "voltagelimiter";
        private const string TOKEN_VOLTAGE_LIMITER_FREQ_SHAPE = "voltagelimiter.freqshape";
        private const string TOKEN_VOLTAGE_LIMITER_SOFT_KNEE = "voltagelimiter.softknee";

        /// <summary>
        /// tryParseParametricToken appends this to the prefix before matching, so the name and the
        /// colon must both be present.
        /// </summary>
        private const char TOKEN_PARAM_SEPARATOR = ':';
        /// <summary>
        /// The space separates tokens, so no token name may contain a space. Other whitespace such
        /// as tabs is not a separator and stays inside a token.
        /// </summary>
        private const char TOKEN_SEPARATOR = ' ';

        /// <summary>
        /// Never throws on null or blank input: both yield all-false, all-zero features and an
        /// empty unknown list.
        /// </summary>
        public static DeserializeResult Deserialize(string serialized)
        {
            // Keeps unrecognised tokens in input order, duplicates included, so callers can report
            // or preserve them.
            List<string> unknownTokens = new();
            var tokenManufacturerEq = false;
            var tokenHarmonics = false;
            var tokenPreOutEqFir = false;
            var tokenPreOutEqHpf = false;
            var tokenPreOutEqLpf = false;
            var tokenOutputEqFir = false;
            var tokenOutputEqHpf = false;
            var tokenOutputEqLpf = false;
            var tokenDampingControl = false;
            var tokenCurrentLimiter = false;
            var tokenPowerLimiter = false;
            var tokenClipLimiter = false;
            var tokenClipLimiterFlags = false;
            var tokenVoltageLimiter = false;
            var tokenVoltageLimiterFreqShape = false;
            var tokenVoltageLimiterSoftKnee = false;
            var tokenPeakLimiter = false;
            var tokenPeakLimiterFreqShape = false;
            var tokenPeakLimiterSoftKnee = false;
            var tokenDiagPilotToneGenerator = false;
            var tokenDiagPilotToneVoltageMonitor = false;
            var tokenDiagPilotToneLoadMonitor = false;
            var tokenDiagNominalImpedanceDetection = false;
            var tokenConstrainedPredictiveLimiter = false;
            // Counts start at 0, so with no "preouteq.*" tokens PreOutEq ends up equal to
            // ParametricEqFeatures.NotSupported (0, false, false, false).
            var tokenPreOutEqMaxParametricFilters = 0;
            var tokenOutputEqMaxParametricFilters = 0;
            var tokenMaxDynamicEqFilters = 0;
            var tokenMaxRaisedCosine = 0;
            // IsNullOrWhiteSpace is true for null, so Split is never called on a null string.
            if (!string.IsNullOrWhiteSpace(serialized))
            {
                // RemoveEmptyEntries drops the empty pieces produced by leading, trailing or
                // repeated spaces; "a  b" gives two tokens, not three.
                var tokens = serialized.Split(TOKEN_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
                foreach (var t in tokens)
                {
                    // The exact names are tested first. A repeated flag token simply sets the same
                    // variable to true again, and token order never matters.
                    if (t == TOKEN_MANUFACTURER_EQ)
                    {
                        tokenManufacturerEq = true;
                    }
                    else if (t == TOKEN_HARMONICS)
                    {
                        tokenHarmonics = true;
                    }
                    else if (t == TOKEN_PRE_OUT_EQ_FIR)
                    {
                        tokenPreOutEqFir = true;
                    }
                    else if (t == TOKEN_PRE_OUT_EQ_HPF)
                    {
                        tokenPreOutEqHpf = true;
                    }
                    else if (t == TOKEN_PRE_OUT_EQ_LPF)
                    {
                        tokenPreOutEqLpf = true;
                    }
                    else if (t == TOKEN_OUTPUT_EQ_FIR)
                    {
                        tokenOutputEqFir = true;
                    }
                    else if (t == TOKEN_OUTPUT_EQ_HPF)
                    {
                        tokenOutputEqHpf = true;
                    }
                    else if (t == TOKEN_OUTPUT_EQ_LPF)
                    {
                        tokenOutputEqLpf = true;
                    }
                    else if (t == TOKEN_DAMPING_CONTROL)
                    {
                        tokenDampingControl = true;
                    }
                    else if (t == TOKEN_CURRENT_LIMITER)
                    {
                        tokenCurrentLimiter = true;
                    }
                    else if (t == TOKEN_POWER_LIMITER)
                    {
                        tokenPowerLimiter = true;
                    }
                    else if (t == TOKEN_CLIP_LIMITER)
                    {
                        tokenClipLimiter = true;
                    }
                    else if (t == TOKEN_CLIP_LIMITER_FLAGS)
                    {
                        tokenClipLimiterFlags = true;
                    }
                    else if (t == TOKEN_VOLTAGE_LIMITER)
                    {
                        tokenVoltageLimiter = true;
                    }
                    else if (t == TOKEN_VOLTAGE_LIMITER_FREQ_SHAPE)
                    {
                        tokenVoltageLimiterFreqShape = true;
                    }
                    else if (t == TOKEN_VOLTAGE_LIMITER_SOFT_KNEE)
                    {
                        tokenVoltageLimiterSoftKnee = true;
                    }
                    else if (t == TOKEN_PEAK_LIMITER)
                    {
                        tokenPeakLimiter = true;
                    }
                    else if (t == TOKEN_PEAK_LIMITER_FREQ_SHAPE)
                    {
                        tokenPeakLimiterFreqShape = true;
                    }
                    else if (t == TOKEN_PEAK_LIMITER_SOFT_KNEE)
                    {
                        tokenPeakLimiterSoftKnee = true;
                    }
                    else if (t == TOKEN_DIAG_PILOT_TONE_GENERATOR)
                    {
                        tokenDiagPilotToneGenerator = true;
                    }
                    else if (t == TOKEN_DIAG_PILOT_TONE_VOLTAGE_MONITOR)
                    {
                        tokenDiagPilotToneVoltageMonitor = true;
                    }
                    else if (t == TOKEN_DIAG_PILOT_TONE_LOAD_MONITOR)
                    {
                        tokenDiagPilotToneLoadMonitor = true;
                    }
                    else if (t == TOKEN_DIAG_NOMINAL_IMPEDANCE_DETECTION)
                    {
                        tokenDiagNominalImpedanceDetection = true;
                    }
                    else if (t == TOKEN_CONSTRAINED_PREDICTIVE_LIMITER)
                    {
                        tokenConstrainedPredictiveLimiter = true;
                    }
                    else if (tryParseParametricToken(t, TOKEN_OUTPUT_EQ_PARAMETRIC_PREFIX, out var outputEqMaxParametricFilters))
                    {
                        tokenOutputEqMaxParametricFilters = outputEqMaxParametricFilters;
                    }
                    else if (tryParseParametricToken(t, TOKEN_PRE_OUT_EQ_PARAMETRIC_PREFIX, out var preOutEqMaxParametricFilters))
                    {
                        tokenPreOutEqMaxParametricFilters = preOutEqMaxParametricFilters;
                    }
                    else if (tryParseParametricToken(t, TOKEN_DYNAMIC_EQ_PREFIX, out var dynamicEqCount))
                    {
                        tokenMaxDynamicEqFilters = dynamicEqCount;
                    }
                    else if (tryParseParametricToken(t, TOKEN_RAISED_COSINE_EQ_PREFIX, out var maxRaisedCosineCount))
                    {
                        tokenMaxRaisedCosine = maxRaisedCosineCount;
                    }
                    else
                    {
                        // Reached only when no exact name and no prefix-with-positive-count
                        // matched.
                        unknownTokens.Add(t);
                    }
                }
            }
            // Every property is set from a local, so the result depends only on the tokens seen.
            // Sub-flags such as FreqShape are taken as read, even when the matching Support token
            // is absent.
            return new DeserializeResult(
                new SpeakerPresetFeatures()
                {
                    ManufacturerEq = tokenManufacturerEq,
                    Harmonics = tokenHarmonics,
                    PreOutEq = new ParametricEqFeatures(tokenPreOutEqMaxParametricFilters, tokenPreOutEqFir, tokenPreOutEqHpf, tokenPreOutEqLpf),
                    OutputEq = new ParametricEqFeatures(tokenOutputEqMaxParametricFilters, tokenOutputEqFir, tokenOutputEqHpf, tokenOutputEqLpf),
                    DynamicEqCount = tokenMaxDynamicEqFilters,
                    MaxRaisedCosineCount = tokenMaxRaisedCosine,
                    VoltageLimiter = new AdvLimiterFeatures(tokenVoltageLimiter, tokenVoltageLimiterFreqShape, tokenVoltageLimiterSoftKnee),
                    PeakLimiter = new AdvLimiterFeatures(tokenPeakLimiter, tokenPeakLimiterFreqShape, tokenPeakLimiterSoftKnee),
                    ClipLimiter = new ClipLimiterFeatures(tokenClipLimiter, tokenClipLimiterFlags),
                    DampingControl = tokenDampingControl,
                    CurrentLimiter = tokenCurrentLimiter,
                    PowerLimiter = tokenPowerLimiter,
                    DiagnosticPilotToneGenerator = tokenDiagPilotToneGenerator,
                    DiagnosticPilotToneVoltageMonitor = tokenDiagPilotToneVoltageMonitor,
                    DiagnosticPilotToneLoadMonitor = tokenDiagPilotToneLoadMonitor,
                    DiagnosticNominalImpedanceDetection = tokenDiagNominalImpedanceDetection,
                    ConstrainedPredictiveLimiter = tokenConstrainedPredictiveLimiter
                },
                unknownTokens);
        }

        /// <summary>
        /// Produces the inverse of Deserialize. For Mezzo this gives "outputeq.hpf outputeq.lpf
        /// outputeq.maxparametricfilters:5 voltagelimiter peaklimiter cliplimiter
        /// diag.pilottonegenerator diag.pilottonevoltagemonitor diag.pilottoneloadmonitor". With
        /// nothing supported, the result is an empty string.
        /// </summary>
        public string Serialize()
        {
            // Token order here is fixed but differs from the check order in Deserialize, which is
            // harmless because parsing ignores order.
            var tokens = new List<string>();
            if (ManufacturerEq)
            {
                tokens.Add(TOKEN_MANUFACTURER_EQ);
            }
            if (Harmonics)
            {
                tokens.Add(TOKEN_HARMONICS);
            }
            if (PreOutEq.SupportFir)
            {
                tokens.Add(TOKEN_PRE_OUT_EQ_FIR);
            }
            if (PreOutEq.SupportHpf)
            {
                tokens.Add(TOKEN_PRE_OUT_EQ_HPF);
            }
            if (PreOutEq.SupportLpf)
            {
                tokens.Add(TOKEN_PRE_OUT_EQ_LPF);
            }
            // A count of 0 or below writes nothing, and Deserialize then gives 0. A negative count
            // therefore reads back as 0.
            if (PreOutEq.MaxParametricFilters > 0)
            {
                // Composed as prefix, ':' and the number, the exact shape tryParseParametricToken
                // expects; for 8 filters this is "preouteq.maxparametricfilters:8".
                tokens.Add($"{TOKEN_PRE_OUT_EQ_PARAMETRIC_PREFIX}{TOKEN_PARAM_SEPARATOR}{PreOutEq.MaxParametricFilters}");
            }
            if (OutputEq.SupportFir)
            {
                tokens.Add(TOKEN_OUTPUT_EQ_FIR);
            }
            if (OutputEq.SupportHpf)
            {
                tokens.Add(TOKEN_OUTPUT_EQ_HPF);
            }
            if (OutputEq.SupportLpf)
            {
                tokens.Add(TOKEN_OUTPUT_EQ_LPF);
            }
            if (OutputEq.MaxParametricFilters > 0)
            {
                tokens.Add($"{TOKEN_OUTPUT_EQ_PARAMETRIC_PREFIX}{TOKEN_PARAM_SEPARATOR}{OutputEq.MaxParametricFilters}");
            }
            if (MaxRaisedCosineCount > 0)
            {
                tokens.Add($"{TOKEN_RAISED_COSINE_EQ_PREFIX}{TOKEN_PARAM_SEPARATOR}{MaxRaisedCosineCount}");
            }
            if (DampingControl)
            {
                tokens.Add(TOKEN_DAMPING_CONTROL);
            }
            if (CurrentLimiter)
            {
                tokens.Add(TOKEN_CURRENT_LIMITER);
            }
            if (PowerLimiter)
            {
                tokens.Add(TOKEN_POWER_LIMITER);
            }
            if (VoltageLimiter.Support)
            {
                tokens.Add(TOKEN_VOLTAGE_LIMITER);
            }
            // Each sub-flag is written on its own, without checking VoltageLimiter.Support, so
            // FreqShape alone survives a round trip unchanged.
            if (VoltageLimiter.FreqShape)
            {
                tokens.Add(TOKEN_VOLTAGE_LIMITER_FREQ_SHAPE);
            }
            if (VoltageLimiter.SoftKnee)
            {
                tokens.Add(TOKEN_VOLTAGE_LIMITER_SOFT_KNEE);
            }
            if (PeakLimiter.Support)
            {
                tokens.Add(TOKEN_PEAK_LIMITER);
            }
            if (PeakLimiter.FreqShape)
            {
                tokens.Add(TOKEN_PEAK_LIMITER_FREQ_SHAPE);
            }
            if (PeakLimiter.SoftKnee)
            {
                tokens.Add(TOKEN_PEAK_LIMITER_SOFT_KNEE);
            }
            if (ClipLimiter.Support)
            {
                tokens.Add(TOKEN_CLIP_LIMITER);
            }
            if (ClipLimiter.Flags)
            {
                tokens.Add(TOKEN_CLIP_LIMITER_FLAGS);
            }
            // Written only when positive, matching the value > 0 rule that Deserialize applies
            // when reading it back.
            if (DynamicEqCount > 0)
            {
                tokens.Add($"{TOKEN_DYNAMIC_EQ_PREFIX}{TOKEN_PARAM_SEPARATOR}{DynamicEqCount}");
            }
            if (DiagnosticPilotToneGenerator)
            {
                tokens.Add(TOKEN_DIAG_PILOT_TONE_GENERATOR);
            }
            if (DiagnosticPilotToneVoltageMonitor)
            {
                tokens.Add(TOKEN_DIAG_PILOT_TONE_VOLTAGE_MONITOR);
            }
            if (DiagnosticPilotToneLoadMonitor)
            {
                tokens.Add(TOKEN_DIAG_PILOT_TONE_LOAD_MONITOR);
            }
            if (DiagnosticNominalImpedanceDetection)
            {
                tokens.Add(TOKEN_DIAG_NOMINAL_IMPEDANCE_DETECTION);
            }
            if (ConstrainedPredictiveLimiter)
            {
                tokens.Add(TOKEN_CONSTRAINED_PREDICTIVE_LIMITER);
            }
            // Uses the char-separator overload of string.Join; an empty list yields "", which
            // Deserialize treats as no features.
            return string.Join(TOKEN_SEPARATOR, tokens);
        }

        /// <summary>
        /// Returns true only for tokens of the form prefix, ':' and an integer greater than zero.
        /// For "dynamiceq:12" and prefix "dynamiceq", tokenPrefix is "dynamiceq:" (10 chars), the
        /// slice is "12", and value is 12.
        /// </summary>
        private static bool tryParseParametricToken(string token, string prefix, out int value)
        {
            // An out parameter must be assigned before the early return. Callers read value only
            // when the method returns true.
            value = 0;
            var tokenPrefix = prefix + TOKEN_PARAM_SEPARATOR;
            // Ordinal comparison keeps prefix matching case-sensitive and culture-independent,
            // consistent with the == checks in Deserialize.
            if (!token.StartsWith(tokenPrefix, StringComparison.Ordinal))
            {
                return false;
            }
            // TryParse returns false for non-digits, an empty remainder, or a number that
            // overflows int. A parsed value of 0 or below is rejected by the second test even
            // though parsing succeeded, as with "dynamiceq:-1".
            return int.TryParse(token[tokenPrefix.Length..], out value) && value > 0;
        }
    }
}
