/*
 * Imports custom FIR filter coefficients (taps) from FilterShop text files or CSV files, turns
 * them into wrappers and applies them to a custom FIR filter. TrySelectFirFiles first shows any
 * tap-count or sample-rate limits for the user to confirm, then lets the user pick files.
 * TryImportTaps runs tryParseTaps, builds a CustomFIRWrapper and checks its gain, and TryApplyTaps
 * writes a wrapper into the filter's editable state. TryUpdateWrapperTaps re-reads the file stored
 * on a wrapper. Parsing checks the tap count against the filter and takes the sample rate from the
 * file, from a forced rate or from a user prompt, reporting problems in modal dialogs instead of
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Windows.Dialogs;
using DalroVio.Windows.Dialogs.Compatibility;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Globalization;
using DalroVio.Windows.Markup.Localization;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public static class CustomFirHelper
    {
        #region Constants

        /// <summary>
        /// Seeded with 0 and shared by all calls, so wrapper colors follow the same sequence on
        /// each run when no Random is passed to TryImportTaps.
        /// </summary>
        private static readonly Random m_random = new Random(0);

        /// <summary>
        /// The entries are in the order of SourceFileType, because TrySelectFirFiles casts the
        /// dialog's 1-based FilterIndex straight to that enum.
        /// </summary>
        private const string CUSTOM_FIR_WRAPPER_FILTER = "FilterShop(TM) file|*.txt|CSV file|*.csv";

        /// <summary>
        /// Decibel limits used by TryImportTaps. This one is checked against the sum of the taps
        /// (the gain at 0 Hz), and the one below against the sum of their absolute values.
        /// </summary>
        private const double WARNING_THRESHOLD_LOW_FREQUENCY = 30.0;

        private const double WARNING_THRESHOLD_WORST_CASE = 50.0;

        #endregion

        #region Enumerations

        /// <summary>
        /// Values start at 1 to match the 1-based OpenFileDialog.FilterIndex. They are also stored
        /// on a wrapper as ReferenceFilterIndex and cast back when the wrapper's file is read
        /// again.
        /// </summary>
        public enum SourceFileType
        {
            FilterShop = 1, // FilterShop(TM) file|*.txt
            CSV = 2 // CSV file|*.csv
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Plain settable implementation of IProvideCustomFirLimitations, so limits can be passed
        /// to TrySelectFirFiles without a filter.
        /// </summary>
        public class CustomFirLimitations : IProvideCustomFirLimitations
        {
            #region Properties

            public bool LimitImportableTaps { get; set; }
            public int MaximumImportableTaps { get; set; }
            public bool ForceSampleRate { get; set; }
            public SamplingRate ForcedSampleRate { get; set; }

            #endregion
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each of these properties looks up its localized text again on every read.
        /// </summary>
        private static string UnsupportedFIRFileFormat => LocalizationManager.GetResource<string>(TextKeys.Instance.UnsupportedFIRFileFormat.LocalizationSource, TextKeys.Instance.UnsupportedFIRFileFormat.Key);

        private static string UnknownTapsSamplingWarning => LocalizationManager.GetResource<string>(TextKeys.Instance.UnknownTapsSamplingWarning.LocalizationSource, TextKeys.Instance.UnknownTapsSamplingWarning.Key);

        private static string SelectTapsSamplingRate => LocalizationManager.GetResource<string>(TextKeys.Instance.ChooseTapsSampleRate.LocalizationSource, TextKeys.Instance.ChooseTapsSampleRate.Key);

        private static string FilterCouldBeHarmfulFormat => LocalizationManager.GetResource<string>(TextKeys.Instance.WarningFilterCouldBeHarmfulFormat.LocalizationSource, TextKeys.Instance.WarningFilterCouldBeHarmfulFormat.Key);

        private static string ImportTapsQuestion => LocalizationManager.GetResource<string>(TextKeys.Instance.ImportTapsQuestion.LocalizationSource, TextKeys.Instance.ImportTapsQuestion.Key);

        /// <summary>
        /// This property and the next two take their source from Helper.LocalizationSource instead
        /// of the key's own source.
        /// </summary>
        private static string ImportTapsRequirements => LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.Instance.ImportTapsRequirements.Key);

        private static string ImportTapsMaxTaps => LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.Instance.ImportTapsLimitNTaps.Key);

        private static string ImportTapsSampleRate => LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.Instance.ImportTapsSampleRate.Key);

        private static string WrongTapsCountFormat => LocalizationManager.GetResource<string>(TextKeys.Instance.WrongTapsCountFormat.LocalizationSource, TextKeys.Instance.WrongTapsCountFormat.Key);

        private static string InvalidTapsWarning => LocalizationManager.GetResource<string>(TextKeys.Instance.InvalidTapsWarning.LocalizationSource, TextKeys.Instance.InvalidTapsWarning.Key);

        private static string WrongTapsSamplingFormat => LocalizationManager.GetResource<string>(TextKeys.Instance.WrongTapsSamplingFormat.LocalizationSource, TextKeys.Instance.WrongTapsSamplingFormat.Key);

        private static string SamplingFrequencyFormat => LocalizationManager.GetResource<string>(TextKeys.Instance.SamplingFrequencyFormat.LocalizationSource, TextKeys.Instance.SamplingFrequencyFormat.Key);

        /// <summary>
        /// Maps the filter's allowed sample rates to frequencies through
        /// CustomFIR.GetSamplingFrequency, for use in the error text. Returns an empty sequence
        /// when the filter is null.
        /// </summary>
        private static IEnumerable<double> getAllowedSamplingFrequencies(CustomFIRFilter filter)
        {
            return filter == null ? Enumerable.Empty<double>() : filter.SampleRate.StateDetails.AllowedValues.Select((sample, frequency) => CustomFIR.GetSamplingFrequency(sample));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The length of the filter's default taps sequence is the upper bound, and any count up to
        /// it passes. With 1024 default taps, 1000 passes and 1025 fails. With no filter the bound
        /// is reported as -1 and the check fails.
        /// </summary>
        private static bool isTapsCountValid(CustomFIRFilter filter, int count, out int requiredTapsCount)
        {
            if (filter != null)
            {
                requiredTapsCount = filter.Taps.StateDetails.Default.Count();
                return count <= requiredTapsCount;
            }

            requiredTapsCount = -1;
            return false;
        }

        private static IEnumerable<double> normalizeTapsCount(IEnumerable<double> taps, int requiredCount)
        {
            return taps;
        }

        /// <summary>
        /// The format string receives the maximum first, then the actual count.
        /// </summary>
        private static void reportWrongTapsCount(int count, int maxTapsCount)
        {
            MessageBox.Show(string.Format(WrongTapsCountFormat, maxTapsCount, count),
                InvalidTapsWarning, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
        }

        private static void reportWrongTapsSamplingFrequency(double samplingFrequency, IEnumerable<double> allowedSamplingFrequencies)
        {
            // Each allowed frequency is divided by 1000 to give kHz and placed on its own line, so
            // 48000 Hz is formatted as 48.
            var allowedFrequenciesText = allowedSamplingFrequencies.ToSequenceString(string.Empty, string.Empty, Environment.NewLine, value => string.Format(SamplingFrequencyFormat, value / 1000.0));
            MessageBox.Show(string.Format(WrongTapsSamplingFormat, allowedFrequenciesText, samplingFrequency / 1000.0),
                InvalidTapsWarning, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
        }

        private static bool requestAcceptUnknownTapsSamplingFrequency(CustomFIRFilter filter, out SamplingRate sampleRate)
        {
            if (filter != null)
            {
                // Turns on TaskDialog emulation through a static property, which this method never
                // resets.
                TaskDialog.ForceEmulationMode = true;

                // The command buttons are the localized labels of the allowed rates, joined with
                // '|' in the order of AllowedValues. The returned index is mapped back through
                // ElementAt on the same sequence, so both must see the same order.
                var buttonIndex = TaskDialog.ShowCommandBox(UnknownTapsSamplingWarning, string.Empty, SelectTapsSamplingRate, filter.SampleRate.StateDetails.AllowedValues.Aggregate(string.Empty, (previous, current) =>
                {
                    var curValue = LocalizationManager.GetResource<string>(Helper.LocalizationSource, (string)EnumToKeyWMLConverter.Default.Convert(current, typeof(string), "label", CultureInfo.CurrentCulture));
                    if (!string.IsNullOrEmpty(previous))
                        return $"{previous}|{curValue}";
                    return curValue;
                }), true);
                // A negative index counts as no choice. The method then falls through and returns
                // false with At96kHz.
                if (buttonIndex >= 0)
                {
                    sampleRate = filter.SampleRate.StateDetails.AllowedValues.ElementAt(buttonIndex);
                    return true;
                }
            }

            sampleRate = SamplingRate.At96kHz;
            return false;
        }

        /// <summary>
        /// Parses a file under the filter's tap limit, tap-count bound and sample-rate rules.
        /// Returns true only when taps are set and sampleRate is resolved. Count and rate
        /// violations show their own messages and return early. Failed extraction, exceptions and
        /// an unknown file type end in the unsupported-format message.
        /// </summary>
        private static bool tryParseTaps(CustomFIRFilter filter, string file, SourceFileType fileType, out SamplingRate sampleRate, out double[]? taps)
        {
            sampleRate = SamplingRate.At96kHz;
            taps = null;
            if (filter != null)
            {
                try
                {
                    if (fileType == SourceFileType.FilterShop)
                    {
                        using (TextReader reader = File.OpenText(file))
                        {
                            // The tap limit is passed to FilterShop.TryExtract only when
                            // LimitImportableTaps is set, and -1 is passed otherwise. If
                            // extraction fails, control drops to the unsupported-format message
                            // below.
                            if (FilterShop.TryExtract(reader, out var fs, out taps, filter.LimitImportableTaps ? filter.MaximumImportableTaps : -1))
                            {
                                int requiredCount;
                                if (!isTapsCountValid(filter, taps.Length, out requiredCount))
                                {
                                    reportWrongTapsCount(taps.Length, requiredCount);
                                    return false;
                                }

                                taps = normalizeTapsCount(taps, requiredCount).ToArray();

                                // A forced rate wins over anything in the file. Otherwise a rate
                                // found in the file must map to a SamplingRate among the filter's
                                // allowed values, or the import stops. With no rate in the file,
                                // the user either picks one or cancels.
                                if (!filter.ForceSampleRate)
                                {
                                    if (fs.HasValue)
                                    {
                                        if (!CustomFIR.TryGetSampleRate(fs.Value, out sampleRate) || !filter.SampleRate.StateDetails.AllowedValues.Contains(sampleRate))
                                        {
                                            reportWrongTapsSamplingFrequency(fs.Value, getAllowedSamplingFrequencies(filter));
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // Specific sample rate not identifiable
                                        // Discard operation, keeping previous settings, or select sample rate manually
                                        if (!requestAcceptUnknownTapsSamplingFrequency(filter, out sampleRate))
                                            return false;
                                    }
                                }
                                else
                                {
                                    // Ignore the sample rate found the requested file, use sample rate specified in the filter
                                    sampleRate = filter.ForcedSampleRate;
                                }

                                return true;
                            }
                        }
                    }
                    else if (fileType == SourceFileType.CSV)
                    {
                        using (TextReader reader = File.OpenText(file))
                        {
                            // Despite its name, this list collects the parsed coefficient values
                            // themselves.
                            var coefficientsCount = new List<double>();
                            string? line;
                            var step = 0;
                            // Stays true unless the header names an allowed rate or a rate is
                            // forced. If it is still true at the end, the user is asked for a
                            // rate.
                            var lookForSampleRateSetting = true;

                            while ((line = reader.ReadLine()) != null)
                            {
                                // Only the first line is examined for a header. A line containing
                                // "Taps" is a header, and the text after its last ':' is parsed as
                                // a SamplingRate name, so "Taps:At48kHz" gives At48kHz. Step 1
                                // skips that line's data and turns into step 2 at the end of the
                                // loop. A first line without "Taps" moves to step 2 at once and is
                                // read as data.
                                if (step == 0)
                                {
                                    if (line.Contains("Taps"))
                                    {
                                        if (Enum.TryParse(line.Split(':').Last(), out sampleRate) && filter.SampleRate.StateDetails.AllowedValues.Contains(sampleRate))
                                            lookForSampleRateSetting = false;

                                        step = 1;
                                    }
                                    else
                                    {
                                        step = 2;
                                    }
                                }

                                if (step == 2)
                                {
                                    // Each comma-separated field that parses as an
                                    // invariant-culture number is kept, and all other fields are
                                    // skipped silently. For example, "0.5, 1e-3,x" yields 0.5 and
                                    // 0.001.
                                    var items = line.Split(',');
                                    foreach (var item in items)
                                    {
                                        if (double.TryParse(item, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var value))
                                        {
                                            coefficientsCount.Add(value);
                                        }
                                    }
                                }

                                //line reading boundaries checks
                                if ((filter.LimitImportableTaps == true) && (filter.MaximumImportableTaps > 0) && (coefficientsCount.Count >= filter.MaximumImportableTaps))
                                {
                                    // The limit is checked once per line, so the list can exceed
                                    // it by the rest of that line. With a limit of 512, a line
                                    // that takes the count from 505 to 515 keeps all 515 values.
                                    break;
                                }

                                if (step == 1)
                                {
                                    step = 2;
                                }
                            }

                            int requiredCount;
                            // The same count bound as in the FilterShop branch applies to the CSV
                            // values.
                            if (!isTapsCountValid(filter, coefficientsCount.Count, out requiredCount))
                            {
                                reportWrongTapsCount(coefficientsCount.Count, requiredCount);
                                return false;
                            }

                            taps = normalizeTapsCount(coefficientsCount, requiredCount).ToArray();

                            // A forced rate replaces any rate from the header and suppresses the
                            // prompt.
                            if (filter.ForceSampleRate)
                            {
                                lookForSampleRateSetting = false;
                                sampleRate = filter.ForcedSampleRate;
                            }

                            // The user is asked for a rate only when there was no header naming
                            // an allowed rate and no forced rate.
                            if (!lookForSampleRateSetting || requestAcceptUnknownTapsSamplingFrequency(filter, out sampleRate))
                                return true;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Reached after a swallowed exception, a failed FilterShop extraction or an
                // unknown file type. It is also reached when the user declines the rate prompt for
                // a CSV file.
                MessageBox.Show(string.Format(UnsupportedFIRFileFormat, file), InvalidTapsWarning, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }
        #endregion

        #region Internal Api

        /// <summary>
        /// Reads taps without a filter, so there is no tap limit, no count bound, no allowed-rate
        /// check and no prompt. sampleRate defaults to At48kHz. For a FilterShop file it returns
        /// true when the file names no rate or names a rate that maps to a SamplingRate. The CSV
        /// path returns true for any readable file, even one with no values.
        /// </summary>
        public static bool TryParseTapsRaw(string file, SourceFileType fileType, out SamplingRate sampleRate, out double[]? taps)
        {
            sampleRate = SamplingRate.At48kHz;

            try
            {
                switch (fileType)
                {
                    case SourceFileType.FilterShop:
                        using (TextReader reader = File.OpenText(file))
                        {
                            if (FilterShop.TryExtract(reader, out var fs, out taps, -1))
                            {
                                return (fs == null) || (CustomFIR.TryGetSampleRate(fs.Value, out sampleRate));
                            }
                            // A failed extraction returns here without showing the error message
                            // below.
                            return false;
                        }
                    case SourceFileType.CSV:
                        using (TextReader reader = File.OpenText(file))
                        {
                            var coefficientsCount = new List<double>();
                            string line;
                            var step = 0;
                            while ((line = reader.ReadLine()) != null)
                            {
                                if (step == 0)
                                {
                                    if (line.Contains("Taps"))
                                    {
                                        // The parse result is ignored, so a header that names no
                                        // known rate does not stop the import.
                                        Enum.TryParse(line.Split(':').Last(), out sampleRate);
                                        step = 1;
                                    }
                                    else
                                    {
                                        step = 2;
                                    }
                                }

                                if (step == 2)
                                {
                                    var items = line.Split(',');
                                    foreach (var item in items)
                                    {
                                        if (double.TryParse(item, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var value))
                                        {
                                            coefficientsCount.Add(value);
                                        }
                                    }
                                }

                                if (step == 1)
                                {
                                    step = 2;
                                }
                            }

                            taps = coefficientsCount.ToArray();
                            return true;
                        }
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
            // Reached only for an unknown file type or after an exception.
            taps = null;
            MessageBox.Show(string.Format(UnsupportedFIRFileFormat, file), InvalidTapsWarning, MessageBoxButton.OK, MessageBoxImage.Error);

            return false;
        }

        /// <summary>
        /// Copies the wrapper into the filter's editable state: the rate first, then the tap count
        /// taken from the array length, then the taps themselves. Returns false only when either
        /// argument is null.
        /// </summary>
        public static bool TryApplyTaps(CustomFIRFilter filter, CustomFIRWrapper wrapper)
        {
            if (wrapper == null || filter == null)
                return false;

            filter.SampleRate.EditableState = wrapper.SampleRate;
            filter.TapsNumber.EditableState = wrapper.Taps.Length;
            filter.Taps.EditableState = wrapper.Taps;

            return true;
        }

        /// <summary>
        /// Passes no file, so the user picks one in a single-file dialog.
        /// </summary>
        public static bool TryImportTaps(CustomFIRFilter filter, out CustomFIRWrapper? wrapper, Random? random = null)
        {
            return TryImportTaps(filter, null, null, out wrapper, random);
        }

        /// <summary>
        /// When the limits restrict the import, the user must first confirm a message listing them,
        /// and declining returns false without opening the dialog. The file type comes from the
        /// filter entry selected in the dialog and applies to every selected file.
        /// </summary>
        public static bool TrySelectFirFiles(bool multiSelect, IProvideCustomFirLimitations customFirLimitations, out Pair<string, SourceFileType>[]? files)
        {
            if ((customFirLimitations.ForceSampleRate == true) || (customFirLimitations.LimitImportableTaps == true))
            {
                string message = ImportTapsRequirements;
                if (customFirLimitations.LimitImportableTaps == true)
                {
                    message += $"\r\n{string.Format(ImportTapsMaxTaps, customFirLimitations.MaximumImportableTaps)}";
                }
                if (customFirLimitations.ForceSampleRate == true)
                {
                    message += $"\r\n{string.Format(ImportTapsSampleRate, LocalizationManager.GetResource<string>(Helper.LocalizationSource, (string)EnumToKeyWMLConverter.Default.Convert(customFirLimitations.ForcedSampleRate, typeof(string), "label", CultureInfo.CurrentCulture)))}";
                }
                if (MessageBox.Show(message, ImportTapsQuestion, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None) != MessageBoxResult.Yes)
                {
                    files = null;
                    return false; //Don't import taps, coefficients parsing not possible
                }
            }

            var dialog = new OpenFileDialog
            {
                Filter = CUSTOM_FIR_WRAPPER_FILTER,
                Multiselect = multiSelect
            };

            var result = dialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                var parsingResult = new List<Pair<string, CustomFirHelper.SourceFileType>>();
                // FilterIndex is 1-based, so entry 1 maps to FilterShop and entry 2 to CSV.
                var fileType = (CustomFirHelper.SourceFileType)dialog.FilterIndex;

                if (multiSelect)
                {
                    parsingResult.AddRange(dialog.FileNames.Select(fileName => new Pair<string, SourceFileType>(fileName, fileType)));
                }
                else
                {
                    parsingResult.Add(new Pair<string, SourceFileType>(dialog.FileName, fileType));
                }

                files = parsingResult.ToArray();

                return true;
            }

            files = null;
            return false;
        }

        /// <summary>
        /// filter must not be null, since it is used before any check. When no file is given, a
        /// single-file dialog supplies both the file and its type. wrapper is already set when the
        /// gain warning is declined, so callers must rely on the return value.
        /// </summary>
        public static bool TryImportTaps(CustomFIRFilter filter, string? file, SourceFileType? sourceFileType, out CustomFIRWrapper? wrapper, Random? random = null)
        {
            wrapper = null;

            // The wrapper's name uses the library's current count, so with three wrappers present
            // the new one is named "Taps 3".
            var customFilterIndex = filter.Layer.Equalizer.GetCustomFIRWrappersLibrary().Count();

            if (file == null)
            {
                if (!TrySelectFirFiles(false, filter, out Pair<string, SourceFileType>[]? files) || files.Length == 0)
                    return false;

                file = files[0].First;
                sourceFileType = files[0].Second;
            }

            if (file == null || sourceFileType == null)
            {
                return false;
            }

            if (!tryParseTaps(filter, file, sourceFileType.Value, out var sampleRate, out var taps))
            {
                return false;
            }

            // ReferenceFile and ReferenceFilterIndex let TryUpdateWrapperTaps read the same file
            // again later.
            wrapper = new CustomFIRWrapper("Taps " + customFilterIndex.ToString(), sampleRate, taps)
            {
                PrimaryColor = (random ?? m_random).NextColor(),
                SecondaryColor = (random ?? m_random).NextColor(),
                ReferenceFile = file,
                ReferenceFilterIndex = (int)sourceFileType.Value
            };

            // The plain sum of the taps is the filter's gain at 0 Hz. The sum of their absolute
            // values bounds the output for an input that never exceeds 1 in magnitude.
            var gain0 = wrapper.Taps.Aggregate(0.0, (current, value) => current + value);
            var worstCaseForHoeD = wrapper.Taps.Aggregate(0.0, (current, value) => current + Math.Abs(value));

            // Both sums are converted to dB with 20·log10, and a sum of zero or less is taken as 0
            // dB so the logarithm never sees a non-positive value. A tap sum of 31.7 gives about
            // 30 dB and meets the low-frequency threshold. An absolute sum of 316.3 gives about 50
            // dB.
            gain0 = gain0 <= 0 ? 0 : 20 * Math.Log10((double)gain0);
            worstCaseForHoeD = worstCaseForHoeD <= 0 ? 0 : 20 * Math.Log10((double)worstCaseForHoeD);

            // If either level reaches its threshold, the user must confirm, and any answer other
            // than Yes rejects the import.
            if (gain0 >= WARNING_THRESHOLD_LOW_FREQUENCY || worstCaseForHoeD >= WARNING_THRESHOLD_WORST_CASE)
            {
                if (MessageBox.Show(string.Format(FilterCouldBeHarmfulFormat, gain0, worstCaseForHoeD), ImportTapsQuestion, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None) != MessageBoxResult.Yes)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Re-reads the wrapper's stored file under the filter's current limits and prompts, then
        /// updates the wrapper in place. The wrapper is left unchanged when parsing fails.
        /// </summary>
        public static bool TryUpdateWrapperTaps(CustomFIRFilter filter, CustomFIRWrapper wrapper)
        {
            if (wrapper == null || filter == null)
                return false;

            if (!tryParseTaps(filter, wrapper.ReferenceFile, (CustomFirHelper.SourceFileType)wrapper.ReferenceFilterIndex,
                out var samplingRate, out var taps))
                return false;

            wrapper.UpdateTaps(samplingRate, taps!);
            return true;
        }

        #endregion
    }
}
