/*
 * Manages sets of FIR taps for the CustomFIRFilter held in DataContext. Sets are imported from
 * FilterShop text or CSV files into a library, the filter's live taps can be exported as CSV, and
 * a chosen set can be applied, opened, re-read or removed. Imported files go through TryParseTaps,
 * which checks the tap count and sampling rate against the filter and pads short sets with zeros.
 * A gain warning follows, and accepted sets are stored in both m_Wrappers and the equalizer's
 * library. CurrentWrapper mirrors the filter's live taps through change events and is disposed
 * when DataContext stops being a filter.
 */
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.KDSPSeries.OutputEqualizer;
using DalroVio.Audio.Models.Localization;
using DalroVio.Collections.ObjectModel;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Graphics;
using DalroVio.Graphics.Extensions;
using DalroVio.Graphics.Windows;
using DalroVio.Windows;
using DalroVio.Windows.Dialogs;
using DalroVio.Windows.Markup.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Helper = Armonia.Common.Localization.Helper;
using CustomFIRFilter = DalroVio.Audio.Models.KDSPSeries.OutputEqualizer.CustomFIRFilter;
using Rect = System.Windows.Rect;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Interaction logic for CustomFIRSettingsControl.xaml
    /// </summary>
    public partial class CustomFIRSettingsControl : UserControl
    {
        #region SourceFileType Enumeration

        /// <summary>
        /// Describes which type of source file format
        /// </summary>
        private enum SourceFileType
        {
            /// <summary>
            /// FilterShop source
            /// </summary>
            FilterShop = 1,

            /// <summary>
            /// CSV source file
            /// </summary>
            CSV = 2,
        }
        #endregion

        #region RoutedCommands
        #region ImportTaps command

        /// <summary>
        /// Wrapper around the command, which permits to import custom FIR tabs from external source, to the local library
        /// </summary>
        public static readonly RoutedUICommand ImportTaps = new RoutedUICommand("Import taps", "ImportTaps", typeof(CustomFIRSettingsControl));
        /// <summary>
        /// Handles executed <see cref="ImportTaps"/> command:
        /// </summary>
        /// <param name="sender">
        /// Command source:
        /// </param>
        /// <param name="e">
        /// Command arguments:
        /// </param>
        private void OnImportTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Every handler here reads the filter from DataContext and does nothing when it is not
            // a CustomFIRFilter, so the commands do nothing until a filter is bound.
            CustomFIRFilter filter;

            filter = DataContext as CustomFIRFilter;
            if (filter != null)
            {
                Int32 count;

                // The library size before the import names the new set: with three entries already
                // stored, the new one is called "Taps 3".
                count = filter.Layer.Equalizer.GetCustomFIRWrappersLibrary().Count();
                // The user must first confirm the file requirements and the tap limit; answering
                // No ends the command before any file dialog opens.
                if (MessageBox.Show(ImportTapsRequirements + "\r\n" + ImportTapsMaxTaps, ImportTapsQuestion, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, Helper.GetMessageBoxOptions()) == MessageBoxResult.Yes)
                {
                    OpenFileDialog dialog;
                    Boolean? result;

                    dialog = new OpenFileDialog();
                    dialog.Filter = CUSTOM_FIR_WRAPPER_FILTER;
                    result = dialog.ShowDialog();
                    if (result.HasValue == true && result.Value == true)
                    {
                        SamplingRate sampleRate;
                        Double[] taps;

                        // FilterIndex is 1-based and follows the order of
                        // CUSTOM_FIR_WRAPPER_FILTER, so the first pattern maps to FilterShop = 1
                        // and the second to CSV = 2. A new pattern needs a matching enum value.
                        // TryParseTaps shows its own error messages, so a false result just ends
                        // the import.
                        if (TryParseTaps(dialog.FileName, (SourceFileType)dialog.FilterIndex, out sampleRate, out taps) == true)
                        {
                            CustomFIRWrapper wrapper;

                            wrapper = new CustomFIRWrapper("Taps " + count.ToString(), sampleRate, taps);
                            // Two draws per import, primary then secondary, keep m_Random in step
                            // with the skipping in OnCustomFIRFilterChanged, which advances
                            // exactly two NextColor calls per library entry.
                            wrapper.PrimaryColor = m_Random.NextColor();
                            wrapper.SecondaryColor = m_Random.NextColor();
                            // The path and filter index are stored so OpenSelectedTaps and
                            // RefreshSelectedTaps can later reopen and re-parse the same file with
                            // the same format.
                            wrapper.ReferenceFile = dialog.FileName;
                            wrapper.ReferenceFilterIndex = dialog.FilterIndex;

                            Double magnitudeSum, magnitudeWorstCase;

                            // The plain sum of FIR taps equals the filter's gain at 0 Hz, and the
                            // sum of absolute values bounds the gain at any frequency. For
                            // example, taps 0.5, 0.5 and -0.25 give 0.75 and 1.25.
                            magnitudeSum = wrapper.Taps.Aggregate(0.0, (current, value) => current + value);
                            magnitudeWorstCase = wrapper.Taps.Aggregate(0.0, (current, value) => current + Math.Abs(value));
                            
                            // Both figures are converted to decibels as 20·log10. A sum of 40
                            // gives about 32 dB, which is over the 30 dB threshold. A zero or
                            // negative sum has no logarithm and is mapped to 0 dB, so it never
                            // trips the warning.
                            magnitudeSum = magnitudeSum <= 0.0 ? 0.0 : 20.0 * Math.Log10(magnitudeSum);
                            magnitudeWorstCase = magnitudeWorstCase <= 0.0 ? 0.0 : 20.0 * Math.Log10(magnitudeWorstCase);

                            if (magnitudeSum >= WARNING_THRESHOLD_LOW_FREQUENCY || magnitudeWorstCase >= WARNING_THRESHOLD_WORST_CASE)
                            {
                                // Declining the gain warning abandons the import before anything
                                // is stored.
                                if (MessageBox.Show(String.Format(FilterCouldBeHarmfulFormat, magnitudeSum, magnitudeWorstCase), ImportTapsQuestion, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, Helper.GetMessageBoxOptions()) != MessageBoxResult.Yes)
                                {
                                    return;
                                }
                            }

                            // m_Wrappers is a copy built from the library in
                            // OnCustomFIRFilterChanged, so the new set is added to both: the list
                            // view reads the copy and the equalizer keeps the library.
                            m_Wrappers.Add(wrapper);
                            filter.Layer.Equalizer.AddCustomFIRWrapperToLibrary(wrapper);
                        }
                    }
                }
            }
        }
        #endregion

        #region ExportTaps command

        /// <summary>
        /// Wrapper around the command, which permits to export the current custom FIR taps to an external file
        /// </summary>
        public static readonly RoutedUICommand ExportTaps = new RoutedUICommand("Export taps", "ExportTaps", typeof(CustomFIRSettingsControl));
        /// <summary>
        /// Handles executed <see cref="ExportTaps"/> command:
        /// </summary>
        /// <param name="sender">
        /// Command source:
        /// </param>
        /// <param name="e">
        /// Command arguments:
        /// </param>
        private void OnExportTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CustomFIRFilter filter;

            filter = DataContext as CustomFIRFilter;
            if (filter != null)
            {
                SaveFileDialog dialog;
                Boolean? result;

                dialog = new SaveFileDialog();
                // Only CSV is offered, in the layout that the CSV branch of TryParseTaps reads
                // back.
                dialog.Filter = CUSTOM_FIR_WRAPPER_FILTER_EXP;
                result = dialog.ShowDialog();
                if (result.HasValue == true && result.Value == true)
                {
                    // File.CreateText creates the file or overwrites an existing one, and the
                    // using block closes it even if a write throws.
                    using (var textWriter = File.CreateText(dialog.FileName))
                    {
                        // The header carries the SamplingRate enum name after the last ':'.
                        // Enum.TryParse on import turns it back into the same value, so exported
                        // files keep their rate.
                        textWriter.WriteLine("Taps - Sample Rate:{0}", filter.SampleRate.EditableState.ToString());
                        for (Int32 i = 0; i < filter.Taps.EditableState.Count(); i++)
                        {
                            // Each tap goes on its own line in invariant culture, so the decimal
                            // separator is always '.'. This matches the invariant parse on import
                            // and never clashes with the ',' value separator.
                            textWriter.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0}", filter.Taps.EditableState.ElementAt(i)));
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads a tap file in the given format and returns true with an allowed sampling rate and
        /// taps padded to the filter's full count. Errors and questions are shown here, so callers
        /// act only on true. On false the out values hold a 44.1k placeholder and null or unchecked
        /// taps that must not be used. Without a bound filter it returns false without any message.
        /// </summary>
        private Boolean TryParseTaps(String file, SourceFileType fileType, out SamplingRate sampleRate, out Double[] taps)
        {
            CustomFIRFilter filter;

            // Out parameters need values on every path; these are what callers receive on any
            // failure.
            sampleRate = SamplingRate._44_1k;
            taps = null;

            filter = DataContext as CustomFIRFilter;
            if (filter != null)
            {
                try
                {
                    switch (fileType)
                    {
                        case SourceFileType.FilterShop:
                            // The reader is disposed on leaving the block, including through the
                            // early returns inside it.
                            using (var textReader = File.OpenText(file))
                            {
                                Double? frequency;

                                // TryExtract supplies the taps and an optional sampling frequency.
                                // A file without a frequency leaves it null, and the user is then
                                // asked to choose a rate.
                                if (FilterShop.TryExtract(textReader, out frequency, out taps) == true)
                                {
                                    Int32 tapsCount;

                                    // Too many taps is rejected with a message. Fewer taps are
                                    // accepted and zero-padded to the filter's size in the next
                                    // step.
                                    if (IsTapsCountValid(taps.Length, out tapsCount) == false)
                                    {
                                        ReportWrongTapsCount(taps.Length, tapsCount);
                                        return (false);
                                    }
                                    taps = NormalizeTapsCount(taps, tapsCount).ToArray();

                                    if (frequency != null)
                                    {
                                        // The file's frequency must map to a SamplingRate, and
                                        // that rate must be among the filter's allowed values.
                                        // Either failure lists the allowed frequencies and rejects
                                        // the file.
                                        if (frequency.Value.TryGetSampleRate(out sampleRate) == false || ((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.Contains(sampleRate) == false)
                                        {
                                            ReportWrongTapsSamplingFrequency(frequency.Value, GetAllowedSamplingFrequencies());
                                            return (false);
                                        }
                                    }
                                    else if (RequestAcceptUnknownTapsSamplingFrequency(out sampleRate) == false)
                                    {
                                        // The user closed the rate selection without choosing, so
                                        // the import stops here without a further message.
                                        return (false);
                                    }
                                    return (true);
                                }
                            }
                            // Reached only when TryExtract fails; the break leads to the
                            // unsupported-format message below.
                            break;
                        case SourceFileType.CSV:
                            using (var textReader = File.OpenText(file))
                            {
                                // headerLines acts as a small state: 0 before the first line is
                                // examined, 1 while a header line is being skipped, and 2 once
                                // every further line is read as data.
                                var tapValues = new List<Double>();
                                String line;
                                Int32 headerLines = 0;
                                Boolean missingTapsSamplingRate = true;

                                while ((line = textReader.ReadLine()) != null)
                                {
                                    if (headerLines == 0)
                                    {
                                        if (line.Contains("Taps"))
                                        {
                                            // The text after the last ':' is parsed as a
                                            // SamplingRate enum name, the same form the export
                                            // writes. If parsing fails or the rate is not allowed
                                            // by the filter, the rate counts as missing and the
                                            // user is asked to choose one.
                                            if (Enum.TryParse(line.Split(':').Last(), out sampleRate) == true && ((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.Contains(sampleRate) == true)
                                            {
                                                missingTapsSamplingRate = false;
                                            }
                                            headerLines = 1;
                                        }
                                        else
                                        {
                                            // A first line without "Taps" counts as data and is
                                            // parsed in this same pass, so header-less files lose
                                            // no values.
                                            headerLines = 2;
                                        }
                                    }
                                    if (headerLines == 2)
                                    {
                                        //convert to TAPs
                                        foreach (var value in line.Split(','))
                                        {
                                            Double convertedValue;

                                            // Each comma-separated token is parsed in invariant
                                            // culture, and tokens that are not numbers are dropped
                                            // silently. For example, the line "0.5,abc,-0.25" adds
                                            // 0.5 and -0.25, and a line may hold one value or
                                            // many.
                                            if (Double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out convertedValue) == true)
                                            {
                                                tapValues.Add(convertedValue);
                                            }
                                        }
                                    }
                                    // A header line switches to data only after this iteration's
                                    // data check, so the header itself is never parsed as taps.
                                    if (headerLines == 1)
                                    {
                                        headerLines = 2;
                                    }
                                } 
                                
                                Int32 maxTapsCount;

                                if (IsTapsCountValid(tapValues.Count, out maxTapsCount) == false)
                                {
                                    ReportWrongTapsCount(tapValues.Count, maxTapsCount);
                                    return (false);
                                }
                                taps = NormalizeTapsCount(tapValues, maxTapsCount).ToArray();

                                // A rate read from the header skips the question. Otherwise the
                                // user picks one, and a cancel leaves the switch and reaches the
                                // unsupported-format message.
                                if (missingTapsSamplingRate == false || RequestAcceptUnknownTapsSamplingFrequency(out sampleRate) == true)
                                {
                                    return (true);
                                }
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                }
                // Shown after a failed FilterShop extraction, a cancelled CSV rate choice, or any
                // exception from opening or reading the file. Paths that already reported their
                // own error return before reaching this.
                MessageBox.Show(String.Format(UnsupportedFIRFileFormat, file), InvalidTapsWarning, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return (false);
        }

        /// <summary>
        /// The filter's default taps state fixes the full tap count. Any count up to it is valid,
        /// zero included, and the full count is handed back for padding and error messages. Without
        /// a filter the count is -1 and no input is valid.
        /// </summary>
        private Boolean IsTapsCountValid(Int32 count, out Int32 requiredTapsCount)
        {
            CustomFIRFilter filter;

            filter = DataContext as CustomFIRFilter;
            if (filter != null)
            {
                requiredTapsCount = filter.Taps.StateDetails.Default.Count();
                return (count <= requiredTapsCount);
            }
            requiredTapsCount = -1;
            return (false);
        }

        private IEnumerable<Double> GetAllowedSamplingFrequencies()
        {
            CustomFIRFilter filter;

            filter = DataContext as CustomFIRFilter;
            if (filter == null)
            {
                return (new Double[0]);
            }
            // Maps each allowed SamplingRate to its frequency, in the order of the allowed values,
            // for the error message; without a filter the list is empty.
            return (((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.Select((sample, frequency) => sample.GetSamplingFrequency()));
        }

        /// <summary>
        /// Asks the user to pick one of the filter's allowed rates and returns true with that rate.
        /// A negative button index, or no bound filter, gives false with a 44.1k placeholder.
        /// </summary>
        private Boolean RequestAcceptUnknownTapsSamplingFrequency(out SamplingRate sampleRate)
        {
            CustomFIRFilter filter;

            filter = DataContext as CustomFIRFilter;
            if (filter != null)
            {
                // ForceEmulationMode is a static setting and is not reset here, so it stays set
                // for later TaskDialog calls.
                DalroVio.Windows.Dialogs.Compatibility.TaskDialog.ForceEmulationMode = true;

                Int32 selectedButton = DalroVio.Windows.Dialogs.Compatibility.TaskDialog.ShowCommandBox(
                        UnknownTapsSamplingWarning, // caption
                        String.Empty, // title
                        SelectTapsSamplingRate, // message 
                        ((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.Aggregate(String.Empty, (previous, current) =>
                        {
                            String item;
                            
                            // Each allowed rate becomes its localized "label" resource through the
                            // enum-to-key converter. The labels are joined with '|' into the
                            // command list, and the returned index counts positions in that list.
                            item = LocalizationManager.GetResource<String>(DalroVio.Audio.Models.Localization.Helper.LocalizationSource, (String)EnumToKeyWMLConverter.Default.Convert(current, typeof(String), "label", CultureInfo.CurrentCulture));
                            if (String.IsNullOrEmpty(previous) == false)
                            {
                                return (previous + "|" + item);
                            }
                            return (item);
                        }),
                        true);

                if (selectedButton >= 0)
                {
                    // The index is mapped back with ElementAt on the same AllowedValues sequence
                    // that built the labels, so both must enumerate in the same order; index 0 is
                    // the first allowed rate.
                    sampleRate = ((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.ElementAt(selectedButton);
                    return (true);
                }
            }
            sampleRate = SamplingRate._44_1k;
            return (false);
        }

        private void CanImportTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            // Importing stops once the local copy holds MAX_ALLOWED_IMPORTED_TAPS sets. It is also
            // disabled while no filter is bound, because m_Wrappers is then null.
            e.CanExecute = (m_Wrappers != null && m_Wrappers.Count < MAX_ALLOWED_IMPORTED_TAPS);
        }
        #region ExportTaps command

        private void CanExportTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            CustomFIRFilter filter;

            filter = DataContext as CustomFIRFilter;
            if (filter != null && filter.Taps != null)
            {
                // Export needs at least one tap in the filter's live state.
                e.CanExecute = filter.Taps.EditableState.Count() > 0;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        #endregion

        #region RemoveSelectedTaps command

        /// <summary>
        /// Wrapper around the command, which removes the currently selected custom FIR tabs
        /// </summary>
        public static readonly RoutedUICommand RemoveSelectedTaps = new RoutedUICommand("Remove selected taps", "RemoveSelectedTaps", typeof(CustomFIRSettingsControl));
        /// <summary>
        /// Handles executed <see cref="RemoveSelectedTaps"/> command:
        /// </summary>
        /// <param name="sender">
        /// Command source:
        /// </param>
        /// <param name="e">
        /// Command arguments:
        /// </param>
        private void OnRemoveSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CustomFIRWrapper wrapper;

            wrapper = listBoxWrappers.SelectedItem as CustomFIRWrapper;
            if (wrapper != null)
            {
                CustomFIRFilter filter;

                // The set is removed from both the local copy and the equalizer library, mirroring
                // the two adds done on import.
                m_Wrappers.Remove(wrapper);

                filter = DataContext as CustomFIRFilter;
                if (filter != null)
                {
                    filter.Layer.Equalizer.RemoveCustomFIRWrapperFromLibrary(wrapper);
                }
            }
        }

        private void CanRemoveSelectedTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ((listBoxWrappers != null && listBoxWrappers.SelectedItem != null) ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null) != null;
        }
        #endregion

        #region ApplySelectedTaps command

        /// <summary>
        /// Wrapper around the command, which applies the currently selected custom FIR tabs
        /// </summary>
        public static readonly RoutedUICommand ApplySelectedTaps = new RoutedUICommand("Apply selected taps", "ApplySelectedTaps", typeof(CustomFIRSettingsControl));
        /// <summary>
        /// Handles executed <see cref="ApplySelectedTaps"/> command:
        /// </summary>
        /// <param name="sender">
        /// Command source:
        /// </param>
        /// <param name="e">
        /// Command arguments:
        /// </param>
        private void OnApplySelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CustomFIRWrapper wrapper;

            wrapper = listBoxWrappers != null && listBoxWrappers.SelectedItem != null ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null;
            if (wrapper != null)
            {
                CustomFIRFilter filter;

                filter = DataContext as CustomFIRFilter;
                if (filter != null)
                {
                    // The sample rate is written before the taps. If each setter raises its change
                    // event, CurrentWrapper is updated twice and ends with the new rate and the
                    // new taps.
                    filter.SampleRate.EditableState = wrapper.SampleRate;
                    filter.Taps.EditableState = wrapper.Taps;
                }
            }
        }

        private void CanApplySelectedTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            CustomFIRFilter filter;

            filter = DataContext as CustomFIRFilter;
            // Applying is disabled while the filter reports IsUpdating or when the selection is
            // not a CustomFIRWrapper.
            e.CanExecute = filter != null && filter.IsUpdating == false && listBoxWrappers.SelectedItem is CustomFIRWrapper;
        }
        #endregion

        #region OpenSelectedTaps command

        /// <summary>
        /// Wrapper around the command, which opens the file of the currently selected custom FIR tabs
        /// </summary>
        public static readonly RoutedUICommand OpenSelectedTaps = new RoutedUICommand("Open selected taps file", "OpenSelectedTaps", typeof(CustomFIRSettingsControl));
        /// <summary>
        /// Handles executed <see cref="OpenSelectedTaps"/> command:
        /// </summary>
        /// <param name="sender">
        /// Command source:
        /// </param>
        /// <param name="e">
        /// Command arguments:
        /// </param>
        private void OnOpenSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CustomFIRWrapper wrapper;

            wrapper = listBoxWrappers.SelectedItem as CustomFIRWrapper;
            if (wrapper != null)
            {
                try
                {
                    // The stored path is passed to ProcessNet5.Start. Any exception is swallowed,
                    // so a file that cannot be opened leaves the UI unchanged.
                    ProcessNet5.Start(wrapper.ReferenceFile);
                }
                catch (Exception)
                {
                }
            }
        }

        private void CanOpenSelectedTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            CustomFIRWrapper wrapper;

            wrapper = listBoxWrappers != null && listBoxWrappers.SelectedItem != null ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null;
            
            // Enabled only for a selected set whose stored path is valid and still exists. The
            // check repeats on every CanExecute query, so deleting the file disables the command.
            e.CanExecute = wrapper != null && DalroVio.IO.Path.IsValid(wrapper.ReferenceFile) == true && File.Exists(wrapper.ReferenceFile) == true;
        }
        #endregion

        #region RefreshSelectedTaps command

        /// <summary>
        /// Wrapper around the command, which refreshes the file of the currently selected custom FIR tabs
        /// </summary>
        public static readonly RoutedUICommand RefreshSelectedTaps = new RoutedUICommand("Refresh selected taps", "RefreshSelectedTaps", typeof(CustomFIRSettingsControl));
        /// <summary>
        /// Handles executed <see cref="RefreshSelectedTaps"/> command:
        /// </summary>
        /// <param name="sender">
        /// Command source:
        /// </param>
        /// <param name="e">
        /// Command arguments:
        /// </param>
        private void OnRefreshSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CustomFIRWrapper wrapper;

            wrapper = listBoxWrappers.SelectedItem as CustomFIRWrapper;
            if (wrapper != null)
            {
                SamplingRate sampleRate;
                Double[] taps;

                // The stored filter index chooses the parser again, with the same count and rate
                // checks and dialogs as import. On success the existing wrapper object is updated
                // in place, keeping its name and colors.
                if (TryParseTaps(wrapper.ReferenceFile, (SourceFileType)wrapper.ReferenceFilterIndex, out sampleRate, out taps) == true)
                {
                    wrapper.UpdateTaps(sampleRate, taps);
                }
            }
        }

        private void CanRefreshSelectedTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            CustomFIRWrapper wrapper;

            wrapper = listBoxWrappers != null && listBoxWrappers.SelectedItem != null ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null;

            e.CanExecute = wrapper != null && DalroVio.IO.Path.IsValid(wrapper.ReferenceFile) == true && File.Exists(wrapper.ReferenceFile) == true;
        }
        #endregion


        private void TextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking into a text box inside a list item selects that item, so the
            // selection-based commands act on the row being edited.
            listBoxWrappers.SelectedItem = ((TextBox)sender).DataContext;
        }
        #endregion

        #region Visibility check boxes

        private void chkMagnitude_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox;

            checkBox = sender as CheckBox;
            // Applies the box's state to every set in Wrappers, which does not include
            // CurrentWrapper; with no filter bound the list is empty and nothing changes.
            foreach (CustomFIRWrapper wrapper in Wrappers)
            {
                wrapper.IsMagnitudeVisible = checkBox.IsChecked.Value;
            }
        }

        private void chkPhase_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox;

            checkBox = sender as CheckBox;
            foreach (CustomFIRWrapper wrapper in Wrappers)
            {
                // Same pattern as the magnitude box, for phase visibility.
                wrapper.IsPhaseVisible = checkBox.IsChecked.Value;
            }
        }

        private void chkTaps_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox;

            checkBox = sender as CheckBox;
            foreach (CustomFIRWrapper wrapper in Wrappers)
            {
                // Same pattern as the magnitude box, for tap-plot visibility.
                wrapper.AreTapsVisible = checkBox.IsChecked.Value;
            }
        }
        #endregion

        #region Bounds properties

        /// <summary>
        /// Gets the collection of bounds available for magnitude plot
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> MagnitudeBoundsCollection { get { return m_MagnitudeZooms.AsReadOnly(); } }

        /// <summary>
        /// Gets the collection of bounds available for phase plot
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> PhaseBoundsCollection { get { return m_PhaseZooms.AsReadOnly(); } }

        /// <summary>
        /// Gets the collection of bounds available for taps plot
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> TapsBoundsCollection { get { return m_TapsZooms.AsReadOnly(); } }
        #endregion

        #region TapsMaximumTime property

        /// <summary>
        /// Gets the minimum allowed time for Taps
        /// </summary>
        public static Double TapsMinimumTime { get { return (TAPS_MINIMUM_TIME); } }

        /// <summary>
        /// Gets the maximum allowed time for Taps
        /// </summary>
        public static Double TapsMaximumTime { get { return (m_TapsMaximumTime); } }
        #endregion

        /// <summary>
        /// Seeded with 0 and re-seeded for every bound filter, so the same color sequence comes out
        /// in every session.
        /// </summary>
        private Random m_Random;

        /// <summary>
        /// Local copy of the equalizer's library shown in the list; null while no filter is bound.
        /// Every add or remove must also be applied to the library.
        /// </summary>
        private SimpleObservableCollection<CustomFIRWrapper> m_Wrappers;


        #region Private properties
        /// <summary>
        /// Right end of the taps plot's time axis: TAPS_MINIMUM_TIME plus 384 sampling intervals at
        /// 48k, rounded to four decimals. Static initializers run in text order, so this must stay
        /// above m_TapsZooms, which reads it.
        /// </summary>
        private static readonly double m_TapsMaximumTime =  TAPS_MINIMUM_TIME + Math.Round(384 * CustomFIR.GetSamplingInterval(SamplingRate._48k), 4);
        #endregion

        #region Private constants

        /// <summary>
        /// The order of the patterns sets FilterIndex, which is cast to SourceFileType; the first
        /// pattern must stay FilterShop and the second CSV.
        /// </summary>
        private const String CUSTOM_FIR_WRAPPER_FILTER = "FilterShop(TM) file|*.txt|CSV file|*.csv";
        private const String CUSTOM_FIR_WRAPPER_FILTER_EXP = "CSV file|*.csv";
        /// <summary>
        /// Thresholds for the import warning: the first is compared with the dB value of the plain
        /// tap sum, the next with that of the absolute sum.
        /// </summary>
        private const Double WARNING_THRESHOLD_LOW_FREQUENCY = 30;
        private const Double WARNING_THRESHOLD_WORST_CASE = 50;
        /// <summary>
        /// Upper bound on library entries, checked by CanImportTaps.
        /// </summary>
        private const Int32 MAX_ALLOWED_IMPORTED_TAPS = 100;

        private const Double TAPS_MINIMUM_TIME = 0;

        /// <summary>
        /// Each Rect spans x from 10 to 25000 (10 + 24990) and the labelled range on y. For
        /// example, [-42, 6] starts at -42 with a height of 48.
        /// </summary>
        private static readonly ZoomEntry[] m_MagnitudeZooms = new[]
        {
			new ZoomEntry("[-24, 24]",      new Rect(10, -24, 24990,  48), 1, 6),
			new ZoomEntry("[-20, 20]",      new Rect(10, -20, 24990,  40), 1, 5),
			new ZoomEntry("[-12, 12]",      new Rect(10, -12, 24990,  24), 1, 3),
			new ZoomEntry("[-42,  6]",      new Rect(10, -42, 24990,  48), 1, 6),
			new ZoomEntry("[-60, 60]",      new Rect(10, -60, 24990, 120), 3, 5)
		};

        /// <summary>
        /// These use the same x span as the magnitude zooms, and y covers the labelled phase range:
        /// -90 with a height of 180 reaches 90.
        /// </summary>
        private static readonly ZoomEntry[] m_PhaseZooms = new[]
        {
			new ZoomEntry("[-180, 180]",    new Rect(10, -180, 24990, 360), 5, 9),
			new ZoomEntry("[-90, 90]",      new Rect(10,  -90, 24990, 180), 2.5, 9),
			new ZoomEntry("[-45, 45]",      new Rect(10,  -45, 24990,  90), 1.25, 9)
		};

        /// <summary>
        /// Every taps zoom spans the full time axis from TAPS_MINIMUM_TIME to m_TapsMaximumTime and
        /// differs only in its vertical range, each a tenth of the previous one.
        /// </summary>
        private static readonly ZoomEntry[] m_TapsZooms = new[]
        {
			new ZoomEntry("[-10, 10]",      new Rect(TAPS_MINIMUM_TIME, -10.0,   m_TapsMaximumTime - TAPS_MINIMUM_TIME, 20.0),   0.4,      5),
			new ZoomEntry("[-1, 1]",        new Rect(TAPS_MINIMUM_TIME, -1.0,    m_TapsMaximumTime - TAPS_MINIMUM_TIME, 2.0),    0.04,     5),
			new ZoomEntry("[-0.1, 0.1]",    new Rect(TAPS_MINIMUM_TIME, -0.1,    m_TapsMaximumTime - TAPS_MINIMUM_TIME, 0.2),    0.004,    5),
			new ZoomEntry("[-0.01, 0.01]",  new Rect(TAPS_MINIMUM_TIME, -0.01,   m_TapsMaximumTime - TAPS_MINIMUM_TIME, 0.02),   0.0004,   5),
			new ZoomEntry("[-0.001, 0.001]",new Rect(TAPS_MINIMUM_TIME, -0.001,  m_TapsMaximumTime - TAPS_MINIMUM_TIME, 0.002),  0.00004,  5),
        };

        /// <summary>
        /// Shared empty list shown while no filter is bound. It must be declared before
        /// WrappersPropertyKey, whose default metadata reads it during static initialization.
        /// </summary>
        private static readonly SimpleReadOnlyObservableCollection<CustomFIRWrapper> m_EmptyWrappers = new SimpleObservableCollection<CustomFIRWrapper>().AsReadOnlyObservable();
        #endregion

        #region CurrentWrapper property

        /// <summary>
        /// Read-only dependency property: only this control can set it, through the private key.
        /// </summary>
        private static readonly DependencyPropertyKey CurrentWrapperPropertyKey =
            DependencyProperty.RegisterReadOnly("CurrentWrapper", typeof(CustomFIRWrapper), typeof(CustomFIRSettingsControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="CurrentWrapper"/> dependency property
        /// </summary>
        public static readonly DependencyProperty CurrentWrapperProperty = CurrentWrapperPropertyKey.DependencyProperty;

        /// <summary>
        /// Gets the CurrentWrapper property.
        /// </summary>
        public CustomFIRWrapper CurrentWrapper
        {
            get { return (CustomFIRWrapper)GetValue(CurrentWrapperProperty); }
            private set { SetValue(CurrentWrapperPropertyKey, value); }
        }
        #endregion

        #region WrappersProperty property

        /// <summary>
        /// Defaults to m_EmptyWrappers, so bindings see an empty list rather than null before a
        /// filter arrives.
        /// </summary>
        private static readonly DependencyPropertyKey WrappersPropertyKey = DependencyProperty.RegisterReadOnly("Wrappers", typeof(SimpleReadOnlyObservableCollection<CustomFIRWrapper>), typeof(CustomFIRSettingsControl), new FrameworkPropertyMetadata(m_EmptyWrappers));

        /// <summary>
        /// Identifies the <see cref="Wrappers"/> dependency property
        /// </summary>
        public static readonly DependencyProperty WrappersProperty = WrappersPropertyKey.DependencyProperty;

        /// <summary>
        /// Gets the Wrappers property. 
        /// </summary>
        public SimpleReadOnlyObservableCollection<CustomFIRWrapper> Wrappers
        {
            get { return ((SimpleReadOnlyObservableCollection<CustomFIRWrapper>)GetValue(WrappersProperty)); }
            private set { SetValue(WrappersPropertyKey, value); }
        }
        #endregion

        #region Private static properties

        /// <summary>
        /// Each text is fetched from LocalizationManager on every access, so messages follow the
        /// resources current when they are shown.
        /// </summary>
        private static String FilterCouldBeHarmfulFormat
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.WarningFilterCouldBeHarmfulFormat); }
        }
        private static String ImportTapsQuestion
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.ImportTapsQuestion); }
        }
        private static String ImportTapsRequirements
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.ImportTapsRequirements); }
        }
        private static String ImportTapsMaxTaps
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.ImportTapsLimitNTaps); }
        }
        private static String WrongTapsCountFormat
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.WrongTapsCountFormat); }
        }
        private static String InvalidTapsWarning
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.InvalidTapsWarning); }
        }
        private static String WrongTapsSamplingFormat
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.WrongTapsSamplingFormat); }
        }
        private static String SamplingFrequencyFormat
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.SamplingFrequencyFormat); }
        }
        private static String UnsupportedFIRFileFormat
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.UnsupportedFIRFileFormat); }
        }
        private static String UnknownTapsSamplingWarning
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.UnknownTapsSamplingWarning); }
        }
        private static String SelectTapsSamplingRate
        {
            get { return LocalizationManager.GetResource<String>(TextKeysAudioModels.ChooseTapsSampleRate); }
        }
        #endregion

        #region Private static methods

        /// <summary>
        /// Pads with zeros up to requiredCount and otherwise returns the input unchanged. For
        /// example, 5 taps with a required count of 8 gives the 5 taps followed by 3 zeros. Longer
        /// input is not truncated; callers reject it first with IsTapsCountValid.
        /// </summary>
        private static IEnumerable<Double> NormalizeTapsCount(IEnumerable<Double> taps, Int32 requiredCount)
        {
            Int32 missing;

            missing = requiredCount - taps.Count();
            if (missing > 0)
            {
                var list = new List<Double>(taps);
                // A new Double array is zero-filled, which supplies the padding values.
                list.AddRange(new Double[missing]);
                return (list.ToArray());
            }
            return (taps);
        }

        private static void ReportWrongTapsCount(Int32 count, Int32 maxTapsCount)
        {
            // Format argument 0 is the allowed maximum and argument 1 is the count found in the
            // file.
            MessageBox.Show(String.Format(WrongTapsCountFormat, maxTapsCount, count), InvalidTapsWarning, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
        }

        private static void ReportWrongTapsSamplingFrequency(Double samplingFrequency, IEnumerable<Double> allowedSamplingFrequencies)
        {
            // Frequencies are divided by 1000 for display, so 48000 becomes 48, with one allowed
            // value per line. Format argument 0 is that list and argument 1 is the file's value.
            String allowed = allowedSamplingFrequencies.ToSequenceString(String.Empty, String.Empty, Environment.NewLine, value => String.Format(SamplingFrequencyFormat, value / 1000));
            MessageBox.Show(String.Format(WrongTapsSamplingFormat, allowed, samplingFrequency / 1000), InvalidTapsWarning, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
        }
        #endregion

        /// <summary>
        /// Creates new instance of the <see cref="CustomFIRSettingsControl"/> class
        /// </summary>
        public CustomFIRSettingsControl()
        {
            //Initializes UI
            InitializeComponent();

            // Seeded here so the field is never null; OnCustomFIRFilterChanged re-seeds and
            // advances it for each bound filter.
            m_Random = new Random(0);
            // All filter-dependent state is built or cleared in this handler whenever the
            // DataContext changes.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            CustomFIRFilter filter;

            filter = e.NewValue as CustomFIRFilter;
            if (filter != null)
            {
                OnCustomFIRFilterChanged(filter);
            }
            else
            {
                // Without a filter the local list is dropped, which disables import through
                // CanImportTaps, and the view gets the shared empty list.
                m_Wrappers = null;
                this.Wrappers = m_EmptyWrappers;

                // Disposing the mirror of the previous filter detaches its change handlers, so
                // that filter stops holding and updating it.
                if (this.CurrentWrapper is IDisposable)
                {
                    (this.CurrentWrapper as IDisposable).Dispose();
                }
                this.CurrentWrapper = null;
            }
        }

        /// <summary>
        /// Initializes the selected <see cref="CustomFIRFilter"/> UI
        /// </summary>
        /// <param name="filter">
        /// Filter which needs to initializes:
        /// </param>
        private void OnCustomFIRFilterChanged(CustomFIRFilter filter)
        {
            // Re-seeding and skipping two draws per stored set puts the color sequence where it
            // would stand after importing that many sets in order. The next import then gets the
            // colors the fixed seed assigns to that position.
            m_Random = new Random(0);
            for (int i = 0, length = filter.Layer.Equalizer.GetCustomFIRWrappersLibrary().Count(); i < length; i++)
            {
                /* We want to preserve the color scheme.
                 */
                m_Random.NextColor();
                m_Random.NextColor();
            }

            // Live mirror of the filter's own taps, kept apart from the library and kept current
            // by its change handlers.
            var wrapper = new RealCustomFIRWrapper("Current", filter);
            CurrentWrapper = wrapper;

            // The library is copied into a new collection, so later changes must be made to both
            // the copy and the library.
            m_Wrappers = new SimpleObservableCollection<CustomFIRWrapper>(filter.Layer.Equalizer.GetCustomFIRWrappersLibrary().ToList());
            Wrappers = m_Wrappers.AsReadOnlyObservable();
        }

        /// <summary>
        /// Wrapper that follows a filter: each change to the filter's sample rate or taps rebuilds
        /// its data through UpdateTaps, until Dispose detaches the handlers.
        /// </summary>
        private class RealCustomFIRWrapper : CustomFIRWrapper, IDisposable
        {
            private CustomFIRFilter m_Filter;

            public RealCustomFIRWrapper(String name, CustomFIRFilter filter)
                : base(name, filter.SampleRate.EditableState, filter.Taps.EditableState.AsArray())
            {
                if (filter == null)
                {
                    throw new ArgumentNullException("filter");
                }
                m_Filter = filter;
                // These subscriptions let the filter reach and update this wrapper; Dispose must
                // remove them.
                m_Filter.SampleRate.PropertyChanged += OnSampleRatePropertyChanged;
                m_Filter.Taps.PropertyChanged += OnFilterTapsPropertyChanged;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void OnFilterTapsPropertyChanged(Object sender, PropertyChangedEventArgs e)
            {
                // Only EditableState changes matter. The event args are cast to the generic form
                // that carries the new value, and the sample rate is read from the filter that
                // owns the sender.
                if (e.PropertyName.Equals("EditableState"))
                {
                    var args = (PropertyChangedEventArgs<IEnumerable<Double>>)e;
                    var filter = (CustomFIRFilter)((IEditableComponent<IEnumerable<Double>>)sender).Container;
                    UpdateTaps(filter.SampleRate.EditableState, args.NewValue.AsArray());
                }
            }

            private void OnSampleRatePropertyChanged(Object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName.Equals("EditableState"))
                {
                    var args = (PropertyChangedEventArgs<SamplingRate>)e;
                    var filter = (CustomFIRFilter)((IEditableComponent<SamplingRate>)sender).Container;
                    // The new rate comes from the event and the taps are re-read from the filter.
                    UpdateTaps(args.NewValue, filter.Taps.EditableState.ToArray());
                }
            }

            /// <summary>
            /// Handlers are removed only on the Dispose path. The finalizer path leaves other
            /// managed objects alone, because their state during finalization is not defined.
            /// </summary>
            private void Dispose(Boolean disposing)
            {
                if (disposing == true)
                {
                    m_Filter.SampleRate.PropertyChanged -= OnSampleRatePropertyChanged;
                    m_Filter.Taps.PropertyChanged -= OnFilterTapsPropertyChanged;
                    m_Filter = null;
                }
            }

            ~RealCustomFIRWrapper()
            {
                // Dispose(false) releases nothing; GC.SuppressFinalize in Dispose skips this once
                // the handlers have been removed.
                Dispose(false);
            }
        }
    }
}
