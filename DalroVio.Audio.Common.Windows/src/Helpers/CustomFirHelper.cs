/*
 * Imports custom FIR taps from text or CSV files into an equalizer's custom FIR filter, checks
 * them against the filter's limits and asks the user about anything doubtful through message
 * boxes. Selection via TrySelectFirFiles feeds TryImportTaps, which calls the private tryParseTaps
 * validator and builds a CustomFIRWrapper. TryApplyTaps then pushes that wrapper's sample rate and
 * taps into the filter. TryUpdateWrapperTaps re-reads a wrapper's stored reference file through
 * the same validator, so imported and refreshed taps obey the same rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Graphics.Extensions;
using DalroVio.Images;
using DalroVio.MVVM.CardedMessageBox;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows.CardedMessageBox;
using DalroVio.MVVM.Windows.Interfaces;

namespace DalroVio.Audio.Common.Windows.Helpers
{
	public static class CustomFirHelper
	{
		/// <summary>
		/// Fixed-seed generator used when callers pass no Random, so default names and colours
		/// follow a repeatable sequence across runs.
		/// </summary>
		private static readonly Random m_random = new Random(0);

		#region ----- Public Methods -----

		public static IReadOnlyList<SamplingRate> GetAllowedSamplingRates(this ICustomFirFilter filter)
		{
			// Direct cast: the filter's SampleRate state details must be an EnumerableStateDetails
			// of SamplingRate, otherwise this throws InvalidCastException.
			return ((EnumerableStateDetails<SamplingRate>)filter.SampleRate.StateDetails).AllowedValues;
		}

		public static int GetMaximumTapsNumber(this ICustomFirFilter filter)
		{
			// The maximum is taken as the length of the default taps sequence, not read from a
			// separate setting.
			return filter.Taps.StateDetails.Default.Count();
		}

		public static bool TryApplyTaps(ICustomFirFilter filter, CustomFIRWrapper wrapper)
		{
			if (wrapper is null || filter is null)
				return false;

			// The sample rate is set first and the taps last; for filters with a dynamic taps
			// count, the count is set to the wrapper's array length before the array itself is
			// assigned.
			filter.SampleRate.EditableState = wrapper.SampleRate;

			if (filter is ISupportDynamicTapsNumber dynamicTaps)
				dynamicTaps.TapsNumber.EditableState = wrapper.Taps.Length;

			filter.Taps.EditableState = wrapper.Taps;
			return true;
		}

		public static bool TryImportTaps(ICustomFirFilter filter, out CustomFIRWrapper wrapper, Random random = null)
		{
			// Even when several files come back, only the first is imported, using the file type
			// picked in the dialog.
			if (TrySelectFirFiles(false, filter.GetAllowedSamplingRates(), filter.GetMaximumTapsNumber(), out var files) && files.Length>0)
				return TryImportTaps(filter, files[0].First, files[0].Second, out wrapper, random);
#pragma warning disable CS8625
			wrapper = null;
#pragma warning restore CS8625
			return false;
		}

		public static bool TryImportTaps(ICustomFirFilter filter, string file, CustomFirSourceFileType? sourceFileType, out CustomFIRWrapper wrapper, Random random = null)
		{
#pragma warning disable CS8625
			wrapper = null;
#pragma warning restore CS8625

			// Default name suffix is the size of the equalizer's wrapper library when it provides
			// one, otherwise a random integer; it is computed before the null checks below.
			var defaultNameIndexer = (filter.Layer.Equalizer as IProvideCustomFirLibrary)?.GetCustomFIRWrappersLibrary().Count() ?? (random ?? m_random).Next();
			if (file is null || !sourceFileType.HasValue)
				return false;
			if (!tryParseTaps(filter, file, sourceFileType.Value, out var samplingFrequency, out var taps))
				return false;

			wrapper = new CustomFIRWrapper($"Taps {defaultNameIndexer}", samplingFrequency, taps)
			{
				PrimaryColor = (random ?? m_random).NextColor(),
				SecondaryColor = (random ?? m_random).NextColor(),
				ReferenceFile = file,
				ReferenceFilterIndex = (int)sourceFileType.Value
			};

			// Two gains in dB: the plain sum of taps approximates the DC (lowest frequency) gain,
			// and the sum of magnitudes bounds the worst-case gain. A zero or negative total is
			// reported as 0 dB.
			var sum = wrapper.Taps.Aggregate(0.0, (current, value) => current + value);
			var sumOfAbs = wrapper.Taps.Aggregate(0.0, (current, value) => current + Math.Abs(value));
			sum = sum <= 0 ? 0 : 20 * Math.Log10(sum);
			sumOfAbs = sumOfAbs <= 0 ? 0 : 20 * Math.Log10(sumOfAbs);

			// Example: taps summing to 10 give 20·log10(10) = 20 dB, under 30, so import proceeds
			// silently if the absolute sum is also under 50 dB; a sum of 100 gives 40 dB and
			// triggers the confirmation prompt.
			if (sum < WARNING_THRESHOLD_LOW_FREQUENCY && sumOfAbs < WARNING_THRESHOLD_WORST_CASE)
				return true;

			// Returning No leaves the wrapper built but reports failure, so callers must check the
			// result rather than the out value.
			return MessageBox.Show(string.Format(FilterCouldBeHarmfulFormat, sum, sumOfAbs),
								   ImportTapsQuestion,
								   MessageBoxButton.YesNo,
								   MessageBoxImage.Question,
								   MessageBoxResult.Yes,
								   MessageBoxOptions.None) == MessageBoxResult.Yes;
		}

		/// <summary>
		/// Parses a file with no filter limits: -1 disables truncation, and 48 kHz is kept when the
		/// file states no frequency.
		/// </summary>
		public static bool TryParseTapsRaw(string file, CustomFirSourceFileType fileType, out SamplingRate sampleRate, out double[] taps)
		{
			sampleRate = SamplingRate.Hz48000;
			if (CustomFirFile.TryParseTaps(file, fileType, -1, out var frequency, out taps))
			{
				// A stated frequency that does not map to a SamplingRate returns false without any
				// message, unlike an unparseable file.
				return !frequency.HasValue || CustomFIR.TryGetSampleRate(frequency.Value, out sampleRate);
			}

			MessageBox.Show(string.Format(UnsupportedFIRFileFormat, file),
							InvalidTapsWarning,
							MessageBoxButton.OK,
							MessageBoxImage.Error);

			return false;
		}

		public static bool TrySelectFirFiles(bool multiSelect, IReadOnlyList<SamplingRate> allowedSamplingRates, int maximumTapsNumber, out Pair<string, CustomFirSourceFileType>[] files)
		{
			// The requirements notice and its Yes/No gate are shown only when a taps limit or
			// sample-rate list exists; otherwise the file dialog opens directly.
			if (maximumTapsNumber > 0 || allowedSamplingRates.Count > 0)
			{
				var message = ImportTapsRequirements;
				if (maximumTapsNumber > 0)
				{
					message += "\r\n" + string.Format(ImportTapsMaxTaps, maximumTapsNumber);
				}

				if (allowedSamplingRates.Count > 0)
				{
					foreach (var samplingRate in allowedSamplingRates)
					{
						var enumLocalization = LocalizationManager.GetEnumLocalizationKey(samplingRate, "label");
						var rate = LocalizationManager.GetResource<string>(Helper.LocalizationSource, enumLocalization);
						message += "\r\n" + string.Format(ImportTapsSampleRate, rate);
					}
				}

				if (MessageBox.Show(message, ImportTapsQuestion,
										MessageBoxButton.YesNo,
										MessageBoxImage.Question,
										MessageBoxResult.Yes,
										MessageBoxOptions.None) != MessageBoxResult.Yes)
				{
					files = null;
					return false;
				}
			}

			var selectMode = multiSelect ? SelectPathDialogMode.OpenMultipleFiles : SelectPathDialogMode.OpenFile;
			var selectResult = IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(null,
																				new SelectPathDialogOptions(selectMode)
																				{
																					Filter = CUSTOM_FIR_WRAPPER_FILTER
																				},
																				null);
			if (selectResult.WasCanceled || selectResult.Paths.Count == 0)
			{
				files = null;
				return false;
			}

			// The dialog's selected filter index is cast straight to CustomFirSourceFileType, so
			// the filter string order must match the enum order; every selected file shares that
			// one type.
			var sourceFileType = (CustomFirSourceFileType)selectResult.SelectedFilterIndex;
			files = selectResult.Paths.Select(fileName => new Pair<string, CustomFirSourceFileType>(fileName, sourceFileType)).ToArray();
			return true;
		}

		public static bool TryUpdateWrapperTaps(ICustomFirFilter filter, CustomFIRWrapper wrapper)
		{
			if (wrapper is null || filter is null)
				return false;

			// Re-parses using the file path and type index stored on the wrapper at import time,
			// with the same limits and prompts as a fresh import.
			if (!tryParseTaps(filter, wrapper.ReferenceFile, (CustomFirSourceFileType)wrapper.ReferenceFilterIndex, out var samplingFrequency, out var taps))
				return false;

			wrapper.UpdateTaps(samplingFrequency, taps);
			return true;
		}

		#endregion /----- Public Methods -----
		#region ----- Private Methods -----

		private static IEnumerable<double> getAllowedSamplingFrequencies(ICustomFirFilter filter)
		{
			return filter is null ? Array.Empty<double>() : GetAllowedSamplingRates(filter).Select(CustomFIR.GetSamplingFrequency);
		}

		private static void reportWrongTapsCount(int count, int maxTapsCount)
		{
			MessageBox.Show(string.Format(WrongTapsCountFormat, maxTapsCount, count),
							InvalidTapsWarning,
							MessageBoxButton.OK,
							MessageBoxImage.Error,
							MessageBoxResult.OK,
							MessageBoxOptions.None);
		}

		private static void reportWrongTapsSamplingFrequency(double samplingFrequency, IEnumerable<double> allowedSamplingFrequencies)
		{
			// Frequencies are shown in kHz, one per line, e.g. 48000 becomes 48.
			var text = allowedSamplingFrequencies.ToSequenceString(string.Empty, string.Empty, Environment.NewLine, e => string.Format(SamplingFrequencyFormat, e / 1000));
			MessageBox.Show(string.Format(WrongTapsSamplingFormat, text, samplingFrequency / 1000),
							InvalidTapsWarning,
							MessageBoxButton.OK,
							MessageBoxImage.Error,
							MessageBoxResult.OK,
							MessageBoxOptions.None);
		}

		private static bool requestAcceptUnknownTapsSamplingFrequency(ICustomFirFilter filter, out SamplingRate sampleRate)
		{
			if (filter is not null)
			{
				var allowedSamplingRates=filter.GetAllowedSamplingRates();
				var allowedSamplingRateCards = allowedSamplingRates.Select(current => new CardedMessageBoxCard(
																					   LocalizationManager.GetResource<string>(Helper.LocalizationSource, LocalizationManager.GetEnumLocalizationKey(current, "label")),
																					   ImagesLibrary.Waveform,
																					   string.Empty,
																					   current.ToString()))
															.ToList();

				// A single allowed rate gets a Yes/No question defaulting to No; zero or several
				// rates go to the card chooser.
				if (allowedSamplingRateCards.Count == 1)
				{
					if (MessageBox.Show(string.Format(UnknownTapsSamplingOneOptionFormat, allowedSamplingRateCards[0].Title),
										UnknownTapsSamplingWarning,
										MessageBoxButton.YesNo,
										MessageBoxImage.Warning,
										MessageBoxResult.No) == MessageBoxResult.Yes
						&& Enum.TryParse(allowedSamplingRateCards[0].Result, out sampleRate))
					{
						return true;
					}
				}
				else
				{
					var result = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(UnknownTapsSamplingWarning, SelectTapsSamplingRate, null, allowedSamplingRateCards);
					if (!result.Canceled)
					{
						if (Enum.TryParse(result.Result, out sampleRate))
						{
							return true;
						}
					}
				}
			}

			// Reached on null filter, refusal, cancel or an unparseable card result.
			sampleRate = SamplingRate.Invalid;
			return false;
		}

		private static bool tryParseTaps(ICustomFirFilter filter, string file, CustomFirSourceFileType fileType, out SamplingRate sampleRate, out double[] taps)
		{
			var tapsCount = filter.GetMaximumTapsNumber();
			// When the filter discards extra taps, the parser truncates to the maximum; -1 keeps
			// everything, so an oversize file fails the count check below.
			var discardTaps = filter.DiscardExtraTapsOverMaximum ? tapsCount : -1;

			if (!CustomFirFile.TryParseTaps(file, fileType, discardTaps, out var samplingFrequency, out taps))
			{
				sampleRate = SamplingRate.Invalid;
				MessageBox.Show(string.Format(UnsupportedFIRFileFormat, file),
								InvalidTapsWarning,
								MessageBoxButton.OK,
								MessageBoxImage.Error);
				return false;
			}

			// Example: maximum 512 and a file with 600 taps without discarding reports the count
			// and rejects the file.
			if (taps.Length > tapsCount)
			{
				reportWrongTapsCount(taps.Length, tapsCount);
				sampleRate = SamplingRate.Invalid;
				return false;
			}

			// A stated frequency must both map to a SamplingRate and be in the filter's allowed
			// list; with no stated frequency the user is asked to pick one.
			if (samplingFrequency.HasValue)
			{
				if (!CustomFIR.TryGetSampleRate(samplingFrequency.Value, out sampleRate)
					|| !filter.GetAllowedSamplingRates().Contains(sampleRate))
				{
					reportWrongTapsSamplingFrequency(samplingFrequency.Value, getAllowedSamplingFrequencies(filter));
					return false;
				}
			}
			else if (!requestAcceptUnknownTapsSamplingFrequency(filter, out sampleRate))
			{
				return false;
			}

			// Fixed-length filters need exactly the maximum count, so shorter files are
			// zero-padded: 300 taps with maximum 512 gains 212 zeros. Dynamic-count filters keep
			// the file's length.
			if (filter is not ISupportDynamicTapsNumber)
			{
				var missingTaps = tapsCount - taps.Length;
				if (missingTaps > 0)
				{
					taps = taps.Concat(Enumerable.Repeat(0.0, missingTaps)).ToArray();
				}
			}

			return true;
		}

		#endregion /----- Private Methods -----

		#region ----- Constants -----

		/// <summary>
		/// Dialog filter string with two entries; their order defines the index cast to
		/// CustomFirSourceFileType.
		/// </summary>
		private const string CUSTOM_FIR_WRAPPER_FILTER = "FilterShop(TM) file|*.txt|CSV file|*.csv";
		/// <summary>
		/// Thresholds in dB for the DC gain and the worst-case gain checks in TryImportTaps.
		/// </summary>
		private const double WARNING_THRESHOLD_LOW_FREQUENCY = 30;
		private const double WARNING_THRESHOLD_WORST_CASE = 50;

		#endregion /----- Constants -----
		#region ----- Properties -----

		/// <summary>
		/// Each text is fetched from LocalizationManager on every access rather than cached, so
		/// messages follow the current localization.
		/// </summary>
		private static string FilterCouldBeHarmfulFormat => LocalizationManager.GetResource<string>(AudioCommonTextKeys.WarningFilterCouldBeHarmfulFormat);
		private static string ImportTapsMaxTaps => LocalizationManager.GetResource<string>(AudioCommonTextKeys.ImportTapsLimitNTaps);
		private static string ImportTapsQuestion => LocalizationManager.GetResource<string>(AudioCommonTextKeys.ImportTapsQuestion);
		private static string ImportTapsRequirements => LocalizationManager.GetResource<string>(AudioCommonTextKeys.ImportTapsRequirements);
		private static string ImportTapsSampleRate => LocalizationManager.GetResource<string>(AudioCommonTextKeys.ImportTapsSampleRate);
		private static string InvalidTapsWarning => LocalizationManager.GetResource<string>(AudioCommonTextKeys.InvalidTapsWarning);
		private static string SamplingFrequencyFormat => LocalizationManager.GetResource<string>(AudioCommonTextKeys.SamplingFrequencyFormat);
		private static string SelectTapsSamplingRate => LocalizationManager.GetResource<string>(AudioCommonTextKeys.ChooseTapsSampleRate);
		private static string UnknownTapsSamplingOneOptionFormat => LocalizationManager.GetResource<string>(AudioCommonTextKeys.UnknownSamplingRateOneOptionFormat);
		private static string UnknownTapsSamplingWarning => LocalizationManager.GetResource<string>(AudioCommonTextKeys.UnknownTapsSamplingWarning);
		private static string UnsupportedFIRFileFormat => LocalizationManager.GetResource<string>(AudioCommonTextKeys.UnsupportedFIRFileFormat);
		private static string WrongTapsCountFormat => LocalizationManager.GetResource<string>(AudioCommonTextKeys.WrongTapsCountFormat);
		private static string WrongTapsSamplingFormat => LocalizationManager.GetResource<string>(AudioCommonTextKeys.WrongTapsSamplingFormat);

		#endregion /----- Properties -----
	}
}
