/*
 * Imports FIR filter taps from text files into custom FIR filters, talking to the user through
 * message boxes and dialogs along the way. TryImportTaps runs the main path: it lets the user pick
 * a file through TrySelectFirFiles, parses it with tryParseTaps, and checks the taps count and
 * sampling rate against the filter's limits. It then wraps the result in a named, coloured
 * CustomFIRWrapper and warns when the taps have a large gain. TryApplyTaps later pushes a
 * wrapper's rate and taps into a filter, and TryUpdateWrapperTaps re-reads a wrapper's reference
 * file through the same checks. TryParseTapsRaw reads the same formats with no filter and no
 * limits.
 */
namespace DalroVio.Audio.Common.Equalizers.Filters
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Windows;
	using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
	using DalroVio.Audio.Common.Interfaces;
	using DalroVio.Audio.Common.Equalizers.Interfaces;
	using DalroVio.Audio.Components.Details;
	using DalroVio.Globalization;
	using DalroVio.Graphics.Extensions;
	using DalroVio.Windows.Dialogs;
	using DalroVio.Windows.Dialogs.Compatibility;

	using DalroVio.Extensions;
	using DalroVio.Audio.Common.Filters.Enums;
	using DalroVio.Audio.Common.Localization;

	public static partial class CustomFirHelper
	{
		/// <summary>
		/// Plain holder for import limits, built by getLimitations for filters that do not provide
		/// their own.
		/// </summary>
		public class CustomFirLimitations : IProvideCustomFirLimitations
		{
			public bool LimitImportableTaps { get; set; }
			public int MaximumImportableTaps { get; set; }
			public bool ForceSampleRate { get; set; }
			public SamplingRate ForcedSampleRate { get; set; }
		}
		/// <summary>
		/// The position of each entry in this dialog filter is cast straight to SourceFileType in
		/// TrySelectFirFiles, so reordering entries changes how files are parsed.
		/// </summary>
		private const string CUSTOM_FIR_WRAPPER_FILTER = "FilterShop(TM) file|*.txt|CSV file|*.csv";
		/// <summary>
		/// Thresholds in dB for the harmful-filter warning in TryImportTaps: the first is checked
		/// against the sum of the taps, the second against the sum of their absolute values.
		/// </summary>
		private const double WARNING_THRESHOLD_LOW_FREQUENCY = 30;
		private const double WARNING_THRESHOLD_WORST_CASE = 50;
		/// <summary>
		/// Fixed seed, so wrapper colours follow the same sequence on every run when the caller
		/// passes no Random of its own.
		/// </summary>
		private readonly static Random m_random = new Random(0);

		/// <summary>
		/// Each of these properties looks the text up again on every read.
		/// </summary>
		private static string UnsupportedFIRFileFormat => DalroVio.Globalization.LocalizationManager.GetResource<string>(AudioCommonTextKeys.UnsupportedFIRFileFormat.LocalizationSource, AudioCommonTextKeys.UnsupportedFIRFileFormat.Key);
		private static string UnknownTapsSamplingWarning => DalroVio.Globalization.LocalizationManager.GetResource<string>(AudioCommonTextKeys.UnknownTapsSamplingWarning.LocalizationSource, AudioCommonTextKeys.UnknownTapsSamplingWarning.Key);
		private static string SelectTapsSamplingRate => DalroVio.Globalization.LocalizationManager.GetResource<string>(AudioCommonTextKeys.ChooseTapsSampleRate.LocalizationSource, AudioCommonTextKeys.ChooseTapsSampleRate.Key);
		private static string FilterCouldBeHarmfulFormat => DalroVio.Globalization.LocalizationManager.GetResource<string>(AudioCommonTextKeys.WarningFilterCouldBeHarmfulFormat.LocalizationSource, AudioCommonTextKeys.WarningFilterCouldBeHarmfulFormat.Key);
		private static string ImportTapsQuestion => DalroVio.Globalization.LocalizationManager.GetResource<string>(AudioCommonTextKeys.ImportTapsQuestion.LocalizationSource, AudioCommonTextKeys.ImportTapsQuestion.Key);
		/// <summary>
		/// These three read their keys from Helper.LocalizationSource instead of the key's own
		/// source.
		/// </summary>
		private static string ImportTapsRequirements => DalroVio.Globalization.LocalizationManager.GetResource<string>(Helper.LocalizationSource, AudioCommonTextKeys.ImportTapsRequirements.Key);
		private static string ImportTapsMaxTaps => DalroVio.Globalization.LocalizationManager.GetResource<string>(Helper.LocalizationSource, AudioCommonTextKeys.ImportTapsLimitNTaps.Key);
		private static string ImportTapsSampleRate => DalroVio.Globalization.LocalizationManager.GetResource<string>(Helper.LocalizationSource, AudioCommonTextKeys.ImportTapsSampleRate.Key);
		private static string WrongTapsCountFormat => DalroVio.Globalization.LocalizationManager.GetResource<string>(AudioCommonTextKeys.WrongTapsCountFormat.LocalizationSource, AudioCommonTextKeys.WrongTapsCountFormat.Key);
		private static string InvalidTapsWarning => DalroVio.Globalization.LocalizationManager.GetResource<string>(AudioCommonTextKeys.InvalidTapsWarning.LocalizationSource, AudioCommonTextKeys.InvalidTapsWarning.Key);
		private static string WrongTapsSamplingFormat => DalroVio.Globalization.LocalizationManager.GetResource<string>(AudioCommonTextKeys.WrongTapsSamplingFormat.LocalizationSource, AudioCommonTextKeys.WrongTapsSamplingFormat.Key);
		private static string SamplingFrequencyFormat => DalroVio.Globalization.LocalizationManager.GetResource<string>(AudioCommonTextKeys.SamplingFrequencyFormat.LocalizationSource, AudioCommonTextKeys.SamplingFrequencyFormat.Key);

		/// <summary>
		/// Maps each sample rate the filter allows to its frequency in Hz through the helper; a
		/// null filter gives an empty list.
		/// </summary>
		private static IEnumerable<double> getAllowedSamplingFrequencies(ICustomFirFilter filter)
		{
			if (filter == null) return Array.Empty<double>();
			// Assumes the filter's SampleRate state details are enumerable; the cast throws
			// otherwise.
			return ((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.Select((sample, frequency) => Helpers.CustomFIR.GetSamplingFrequency(sample));
		}
		/// <summary>
		/// The filter's default taps count is the maximum, so a file may have fewer taps but not
		/// more; a null filter fails with -1.
		/// </summary>
		private static bool isTapsCountValid(ICustomFirFilter filter, int count, out int requiredTapsCount)
		{
			if (filter != null)
			{
				requiredTapsCount = filter.Taps.StateDetails.Default.Count();
				return count <= requiredTapsCount;
			}
			requiredTapsCount = -1;
			return false;
		}
		/// <summary>
		/// Example: with 512 required, a 500-tap file gets 12 zeros, while a dynamic-taps filter
		/// keeps all 500.
		/// </summary>
		private static IEnumerable<double> normalizeTapsCount(ICustomFirFilter filter, IEnumerable<double> taps, int requiredCount)
		{
			// A filter with a fixed number of taps (no ISupportDynamicTapsNumber) takes exactly requiredCount of them: the
			// shorter files, which the count check lets through, are padded with trailing zeros.
			return filter is ISupportDynamicTapsNumber ? taps : taps.Concat(Enumerable.Repeat(0.0, Math.Max(0, requiredCount - taps.Count())));
		}
		/// <summary>
		/// Shows the allowed maximum first and the file's count second, in the order the format
		/// string expects.
		/// </summary>
		private static void reportWrongTapsCount(int count, int maxTapsCount)
		{
			MessageBox.Show(
				string.Format(
					WrongTapsCountFormat,
					maxTapsCount,
					count
				),
				InvalidTapsWarning,
				MessageBoxButton.OK,
				MessageBoxImage.Error,
				MessageBoxResult.OK,
				MessageBoxOptions.None
			);
		}
		/// <summary>
		/// Frequencies are shown in kHz, one allowed rate per line; for example 44100 becomes 44.1
		/// before formatting.
		/// </summary>
		private static void reportWrongTapsSamplingFrequency(double samplingFrequency, IEnumerable<double> allowedSamplingFrequencies)
		{
			string allowedTapsSamplingFrequencies = allowedSamplingFrequencies
				.ToSequenceString(string.Empty, string.Empty, Environment.NewLine,
					value => string.Format(
						SamplingFrequencyFormat,
						value / 1000
					));
			MessageBox.Show(
				string.Format(
					WrongTapsSamplingFormat,
					allowedTapsSamplingFrequencies,
					samplingFrequency / 1000
				),
				InvalidTapsWarning,
				MessageBoxButton.OK,
				MessageBoxImage.Error,
				MessageBoxResult.OK,
				MessageBoxOptions.None
			);
		}
		/// <summary>
		/// Lets the user choose one of the filter's allowed sample rates when the file states none;
		/// false means cancelled or no filter, and the out value is then only a placeholder.
		/// </summary>
		private static bool requestAcceptUnknownTapsSamplingFrequency(ICustomFirFilter filter, out SamplingRate sampleRate)
		{
			if (filter != null)
			{
				// This sets a static switch, so it stays on for every TaskDialog shown afterwards.
				TaskDialog.ForceEmulationMode = true;
				// The choices are the localized labels joined with '|' in AllowedValues order, and
				// the returned index is read back against that same order.
				int choice = TaskDialog.ShowCommandBox(
					UnknownTapsSamplingWarning,
					string.Empty,
					SelectTapsSamplingRate,
					((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.Aggregate(string.Empty, (previous, current) =>
					{
						string label = DalroVio.Globalization.LocalizationManager.GetResource<string>(Helper.LocalizationSource, DalroVio.Globalization.LocalizationManager.GetEnumLocalizationKey(current, "label"));
						if (!string.IsNullOrEmpty(previous)) return $"{previous}|{label}";
						return label;
					}),
					true
				);
				// A negative result means no choice was made.
				if (choice >= 0)
				{
					sampleRate = ((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.ElementAt(choice);
					return true;
				}
			}
			sampleRate = SamplingRate.Hz_8000;
			return false;
		}

		/// <summary>
		/// A filter that states no limitations of its own is held to its default taps count only where it discards the taps
		/// over that maximum; it forces no sample rate.
		/// </summary>
		private static IProvideCustomFirLimitations getLimitations(ICustomFirFilter filter)
		{
			return filter as IProvideCustomFirLimitations ?? new CustomFirLimitations { LimitImportableTaps = filter.DiscardExtraTapsOverMaximum, MaximumImportableTaps = filter.Taps.StateDetails.Default.Count() };
		}

		/// <summary>
		/// Reads taps from a file and checks them against the filter; every failure after the
		/// null-filter check has already told the user why, either through a specific message or
		/// the generic unsupported-format box at the end.
		/// </summary>
		private static bool tryParseTaps(ICustomFirFilter filter, string file, SourceFileType fileType, out SamplingRate sampleRate, out double[] taps)
		{
			// Limits are read before the null check, from the filter itself or from its defaults.
			IProvideCustomFirLimitations limitations = getLimitations(filter);
			sampleRate = SamplingRate.Hz_8000;
			taps = null;
			if (filter != null)
			{
				try
				{
					switch (fileType)
					{
						case SourceFileType.FilterShop:
							using (TextReader reader = File.OpenText(file))
							{
								// Passes the maximum taps only when the limit is on; otherwise -1
								// is passed.
								if (DalroVio.Audio.FilterShop.TryExtract(reader, out double? extractedFrequencySampling, out taps, limitations.LimitImportableTaps ? limitations.MaximumImportableTaps : -1))
								{
									if (!isTapsCountValid(filter, taps.Length, out int tapsCount))
									{
										reportWrongTapsCount(taps.Length, tapsCount);
										return false;
									}
									taps = normalizeTapsCount(filter, taps, tapsCount).ToArray();
									// A forced rate wins over any rate in the file; without one, a
									// stated rate must map to a SamplingRate the filter allows,
									// and a missing rate is asked of the user.
									if (!limitations.ForceSampleRate)
									{
										if (extractedFrequencySampling != null)
										{
											if (!Helpers.CustomFIR.TryGetSampleRate(extractedFrequencySampling.Value, out sampleRate) || !((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.Contains(sampleRate))
											{
												reportWrongTapsSamplingFrequency(extractedFrequencySampling.Value, getAllowedSamplingFrequencies(filter));
												return false;
											}
										}
										else if (!requestAcceptUnknownTapsSamplingFrequency(filter, out sampleRate))
											return false;
									}
									else
										sampleRate = limitations.ForcedSampleRate;
									return true;
								}
								// A file this reader cannot extract falls through to the generic
								// unsupported-format message.
								break;
							}
						case SourceFileType.CSV:
							using (TextReader reader = File.OpenText(file))
							{
								List<double> tapsList = new();
								string line;
								// CSV parsing states: 0 means the first line is not read yet, 1
								// means the current line was a "Taps" header, and 2 means lines
								// are parsed as taps.
								int state = 0;
								bool requestSamplingFrequency = true;
								while ((line = reader.ReadLine()) != null)
								{
									if (state == 0)
									{
										// The header's text after the last ':' is parsed as a
										// SamplingRate name; the user is spared the rate dialog
										// only if it is one the filter allows.
										if (line.Contains("Taps"))
										{
											if (Enum.TryParse(line.Split(':').Last(), out sampleRate) && ((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues.Contains(sampleRate))
												requestSamplingFrequency = false;
											state = 1;
										}
										else
											state = 2;
									}
									if (state == 2)
									{
										// Fields are split on commas across any number of lines
										// and parsed with the invariant culture, so '.' is the
										// decimal point; fields that do not parse are skipped
										// without notice.
										foreach (string value in line.Split(','))
											if (double.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double tap))
											tapsList.Add(tap);
									}
									// Checked only after a whole line, so the list can end past
									// the maximum; for example, with a maximum of 100 and 96 taps
									// read, a line of 8 values leaves 104.
									if (limitations.LimitImportableTaps && limitations.MaximumImportableTaps > 0 && tapsList.Count >= limitations.MaximumImportableTaps) break;
									// The header line is skipped for taps, and parsing starts with
									// the next line.
									if (state == 1) state = 2;
								}
								if (!isTapsCountValid(filter, tapsList.Count, out int tapsCount))
								{
									reportWrongTapsCount(tapsList.Count, tapsCount);
									return false;
								}
								taps = normalizeTapsCount(filter, tapsList, tapsCount).ToArray();
								// A forced rate replaces any header rate and skips the dialog.
								if (limitations.ForceSampleRate)
								{
									requestSamplingFrequency = false;
									sampleRate = limitations.ForcedSampleRate;
								}
								// The user is asked for a rate only when the file had no "Taps"
								// header naming an allowed rate and no rate is forced.
								if (!requestSamplingFrequency || requestAcceptUnknownTapsSamplingFrequency(filter, out sampleRate))
									return true;
								break;
							}
						default:
							break;
					}
				}
				catch (Exception) { }
				// Reached on an unknown file type, on a failed extract or a cancelled rate dialog
				// in the CSV branch, or on any exception, since the catch above swallows them all.
				MessageBox.Show(
					string.Format(
						UnsupportedFIRFileFormat,
						file
					),
					InvalidTapsWarning,
					MessageBoxButton.OK,
					MessageBoxImage.Error
				);
			}
			return false;
		}
		/// <summary>
		/// Parses taps with no filter, limits or rate dialogs; 44100 Hz stands when the file states
		/// no rate.
		/// </summary>
		public static bool TryParseTapsRaw(string file, SourceFileType fileType, out SamplingRate sampleRate, out double[] taps)
		{
			sampleRate = SamplingRate.Hz_44100;
			try
			{
				switch (fileType)
				{
					case SourceFileType.FilterShop:
						using (TextReader reader = File.OpenText(file))
						{
							if (DalroVio.Audio.FilterShop.TryExtract(reader, out var extractedFrequencySampling, out taps))
								return extractedFrequencySampling == null || Helpers.CustomFIR.TryGetSampleRate(extractedFrequencySampling.Value, out sampleRate);
							return false;
						}
					case SourceFileType.CSV:
						using (TextReader reader = File.OpenText(file))
						{
							List<double> tapsList = new();
							string line;
							int state = 0;
							while ((line = reader.ReadLine()) != null)
							{
								if (state == 0)
								{
									if (line.Contains("Taps"))
									{
										// When the header does not parse, Enum.TryParse leaves
										// sampleRate at the enum's zero value, not 44100, and the
										// result is not checked.
										Enum.TryParse(line.Split(':').Last(), out sampleRate);
										state = 1;
									}
									else
										state = 2;
								}
								if (state == 2)
								{
									foreach (string value in line.Split(','))
										if (double.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out double tap))
											tapsList.Add(tap);
								}
								if (state == 1) state = 2;
							}
							taps = tapsList.ToArray();
							// The CSV branch succeeds even when no taps were found.
							return true;
						}
					default:
						break;
				}
			}
			catch (Exception) { }
			taps = null;
			MessageBox.Show(
				string.Format(
					UnsupportedFIRFileFormat,
					file
				),
				InvalidTapsWarning,
				MessageBoxButton.OK,
				MessageBoxImage.Error
			);
			return false;
		}
		/// <summary>
		/// Sets the sample rate, then the taps count on filters that accept a variable count, then
		/// the taps; fixed-count filters take the taps array only.
		/// </summary>
		public static bool TryApplyTaps(ICustomFirFilter filter, CustomFIRWrapper wrapper)
		{
			if (wrapper == null || filter == null)
				return false;
			filter.SampleRate.EditableState = wrapper.SampleRate;
			if (filter is ISupportDynamicTapsNumber dynamicTaps)
				dynamicTaps.TapsNumber.EditableState = wrapper.Taps.Length;
			filter.Taps.EditableState = wrapper.Taps;
			return true;
		}
		/// <summary>
		/// A null file makes the import open the file picker.
		/// </summary>
		public static bool TryImportTaps(ICustomFirFilter filter, out CustomFIRWrapper wrapper, Random random = null) { return TryImportTaps(filter, null, null, out wrapper, random); }
		/// <summary>
		/// When limits apply, the user must first confirm them with Yes, and any other answer
		/// returns false before the picker opens.
		/// </summary>
		public static bool TrySelectFirFiles(bool multiSelect, IProvideCustomFirLimitations customFirLimitations, out Pair<string, SourceFileType>[] files)
		{
			if (customFirLimitations.ForceSampleRate || customFirLimitations.LimitImportableTaps)
			{
				string message = ImportTapsRequirements;
				if (customFirLimitations.LimitImportableTaps)
					message += "\r\n" + string.Format(
						ImportTapsMaxTaps, customFirLimitations.MaximumImportableTaps);
				if (customFirLimitations.ForceSampleRate)
					message += "\r\n" + string.Format(
						ImportTapsSampleRate,
						DalroVio.Globalization.LocalizationManager.GetResource<string>(Helper.LocalizationSource, DalroVio.Globalization.LocalizationManager.GetEnumLocalizationKey(customFirLimitations.ForcedSampleRate, "label"))
					);
				if (MessageBox.Show(
					message,
					ImportTapsQuestion,
					MessageBoxButton.YesNo,
					MessageBoxImage.Warning,
					MessageBoxResult.Yes,
					MessageBoxOptions.None
				) != MessageBoxResult.Yes)
				{
					files = null;
					return false;
				}
			}
			OpenFileDialog dlg = new OpenFileDialog { Filter = CUSTOM_FIR_WRAPPER_FILTER, Multiselect = multiSelect };
			bool? result = dlg.ShowDialog();
			if (result == null || result == false)
			{
				files = null;
				return false;
			}
			List<Pair<string, SourceFileType>> importedFiles = new();
			// One type comes from the chosen dialog filter entry and applies to every selected
			// file.
			SourceFileType srcFileType = (SourceFileType)dlg.FilterIndex;
			if (multiSelect)
			{
				importedFiles.AddRange(dlg.FileNames.Select(fileName => new Pair<string, SourceFileType>(fileName, srcFileType)));
			}
			else
				importedFiles.Add(new Pair<string, SourceFileType>(dlg.FileName, srcFileType));
			files = importedFiles.ToArray();
			return true;
		}
		/// <summary>
		/// Returns true only when a wrapper is built and, where the gain warning appears, the user
		/// accepts it; after a declined warning the wrapper is set but false is returned.
		/// </summary>
		public static bool TryImportTaps(ICustomFirFilter filter, string file, SourceFileType? sourceFileType, out CustomFIRWrapper wrapper, Random random = null)
		{
			wrapper = null;
			// The wrapper is named after the library's current size, so a library of 3 wrappers
			// gives "Taps 3".
			int count = ((IProvideCustomFirLibrary)filter.Layer.Equalizer).GetCustomFIRWrappersLibrary().Count();
			if (file == null)
			{
				if (TrySelectFirFiles(false, getLimitations(filter), out Pair<string, SourceFileType>[] files))
				{
					if (files.Length == 0) return false;
					file = files[0].First;
					sourceFileType = files[0].Second;
				}
			}
			// A file passed without a type is rejected.
			if (file == null || sourceFileType == null)
				return false;
			if (!tryParseTaps(filter, file, sourceFileType.Value, out SamplingRate sampleRate, out double[] taps)) return false;
			wrapper = new CustomFIRWrapper("Taps " + count.ToString(), sampleRate, taps)
			{
				PrimaryColor = (random ?? m_random).NextColor(),
				SecondaryColor = (random ?? m_random).NextColor(),
				ReferenceFile = file,
				ReferenceFilterIndex = (int)sourceFileType
			};
			// The sum of the taps is the gain at 0 Hz, and the sum of their absolute values bounds
			// the largest possible gain.
			double dcBias = wrapper.Taps.Aggregate(0.0, (current, value) => current + value);
			double wcGain = wrapper.Taps.Aggregate(0.0, (current, value) => current + Math.Abs(value));
			// Sums of zero or less count as 0 dB. For example, taps summing to 40 give
			// 20*log10(40), about 32 dB, which reaches the 30 dB threshold.
			dcBias = dcBias <= 0 ? 0 : 20 * Math.Log10(dcBias);
			wcGain = wcGain <= 0 ? 0 : 20 * Math.Log10(wcGain);
			// An absolute sum of about 316 gives 50 dB and triggers the warning as well.
			if (dcBias >= WARNING_THRESHOLD_LOW_FREQUENCY || wcGain >= WARNING_THRESHOLD_WORST_CASE)
			{
				if (MessageBox.Show(
					string.Format(FilterCouldBeHarmfulFormat, dcBias, wcGain),
					ImportTapsQuestion,
					MessageBoxButton.YesNo,
					MessageBoxImage.Warning,
					MessageBoxResult.Yes,
					MessageBoxOptions.None
				) != MessageBoxResult.Yes)
					return false;
			}
			return true;
		}
		/// <summary>
		/// Re-reads the wrapper's reference file with its stored filter index cast back to a file
		/// type, so all of tryParseTaps' checks and dialogs run again.
		/// </summary>
		public static bool TryUpdateWrapperTaps(ICustomFirFilter filter, CustomFIRWrapper wrapper)
		{
			if (wrapper == null || filter == null)
				return false;
			if (!tryParseTaps(filter, wrapper.ReferenceFile, (SourceFileType)wrapper.ReferenceFilterIndex, out SamplingRate sampleRate, out double[] taps)) return false;
			// The wrapper changes only after a successful parse.
			wrapper.UpdateTaps(sampleRate, taps);
			return true;
		}
	}
}
