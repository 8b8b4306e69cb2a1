/*
 * Runs impedance and speaker-mate diagnostic measurements on speaker ways and grades each one
 * either as a new reference or as a verification against a stored reference. For impedance,
 * performImpedanceMeasure drives the device through start, busy polling and result retrieval.
 * MeasureImpedance then grades the returned curve, using CanBeOpenLoadImpedanceValue and
 * ValidateImpedance to spot open loads. MeasureSpeakerMate reads SPL, orientation and temperature
 * from the mate, compares each with its reference under configured deltas and merges the three
 * grades into one. Both public measure methods expect the caller to set IsMeasuring beforehand,
 * and both hand the finished record to AddMeasurement.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Extensions.HealthPlus.Models.Config;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Mathematics;
using DalroVio.Versioning;

// ReSharper disable InlineTemporaryVariable

namespace DalroVio.Audio.Extensions.HealthPlus.Helpers;

public static class MeasurementsHelper
{
    /// <summary>
    /// Exclusive limits for a usable impedance value: isNotValidImpedanceValue rejects anything at
    /// or below IMPEDANCE_MIN_VALUE or at or above IMPEDANCE_MAX_VALUE. During verification the
    /// maximum also serves as an unbounded upper tube limit.
    /// </summary>
    public const double IMPEDANCE_MAX_VALUE = 1000000;
    public const double IMPEDANCE_MIN_VALUE = 0;


    /// <summary>
    /// True when the value lies outside the open interval between the two limits, e.g. 0 and
    /// 1000000 are both rejected while 0.5 and 999999 pass.
    /// </summary>
    private static Boolean isNotValidImpedanceValue(Double impedance)
        => impedance <= IMPEDANCE_MIN_VALUE
           || impedance >= IMPEDANCE_MAX_VALUE;

    /// <summary>
    /// Runs one impedance diagnosis synchronously, blocking the calling thread with 100 ms sleeps,
    /// and returns true only when a result was fetched. A cancellation exits with false and without
    /// logging, so callers must check the token themselves to tell cancellation from failure.
    /// </summary>
    private static bool performImpedanceMeasure(SingleSpeakerable speakerable, out Double nominalResistance, [NotNullWhen(true)] out Double[]? frequencies, [NotNullWhen(true)] out Double[]? magnitudes, [NotNullWhen(true)] out Double[]? phases, CancellationToken cancellationToken)
    {
        // The caller owns the IsMeasuring flag; calling without it set is a programming error
        // rather than a measurement failure.
        if (!speakerable.IsMeasuring)
        {
            throw new InvalidOperationException("IsMeasuring should be handled externally");
        }

        // The outputs are reset first so that early false returns hand back NaN and null arrays
        // instead of unassigned values.
        nominalResistance = Double.NaN;
        frequencies = null;
        magnitudes = null;
        phases = null;

        if (speakerable.Speakerable is not IProvideImpedanceDiagnosis iamp)
        {
            LogManager.WriteWarning($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Does not support impedance diagnosis");
            return false;
        }

        // Refuses to start while the device is already running a diagnosis, because the busy flag
        // is read below as the progress of this measurement.
        if (iamp.IsImpedanceDiagnosisBusy)
        {
            LogManager.WriteWarning($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Can't start impedance measure because it is busy");
            return false;
        }

        if (!iamp.StartImpedanceDiagnosis())
        {
            LogManager.WriteError($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Can't start impedance measure");
            return false;
        }

        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        // Phase one waits up to 2 s for the device to report busy. If it never does, the loop just
        // times out and phase two ends at once because the device is not busy.
        var cutoff = DateTime.Now.AddSeconds(2);
        while (!iamp.IsImpedanceDiagnosisBusy && DateTime.Now < cutoff && !cancellationToken.IsCancellationRequested)
        {
            // Waiting for busy status... must be busy, otherwise timeout
            Thread.Sleep(100);
        }

        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        // Phase two waits up to 30 s for the busy flag to clear, so one measurement can block the
        // thread for roughly 32 s at most.
        cutoff = DateTime.Now.AddSeconds(30);
        while (iamp.IsImpedanceDiagnosisBusy && DateTime.Now < cutoff && !cancellationToken.IsCancellationRequested)
        {
            Thread.Sleep(100);
        }

        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        // Still busy after the loops without a cancellation means the 30 s cutoff passed.
        if (iamp.IsImpedanceDiagnosisBusy)
        {
            LogManager.WriteError($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Timeout of measurement");
            return false;
        }

        // The ref parameters let the device fill the four outputs in place; a false return keeps
        // whatever it wrote.
        if (!iamp.GetImpedanceDiagnosisResult(ref nominalResistance, ref frequencies, ref magnitudes, ref phases))
        {
            LogManager.WriteError($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Can't get measured impedance");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Check if the impedance value tells if it could be a sign of an open load
    /// </summary>
    public static Boolean? CanBeOpenLoadImpedanceValue(Double frequency, Double impedance)
    {
        // open load between 20 Hz and 2 kHz
        if (frequency is < 20d or > 2000d)
        {
            // Outside 20 Hz to 2 kHz a point says nothing about open load, so null is returned.
            // Inside, 10000 or more counts as open-load evidence, e.g. (1000 Hz, 12000) gives
            // true, (1000 Hz, 8) false and (5000 Hz, 12000) null.
            return null;
        }

        return impedance >= 10000d;
    }


    /// <summary>
    /// Measures a way's impedance and stores the outcome. As a reference it checks that the curve
    /// is usable; as a verification it compares the curve point by point against
    /// speakerable.ReferenceMeasureData. Returns false on cancellation or when the stored result is
    /// Invalid; Pass, Warning and Fail all return true, so the grade must be read from the stored
    /// measurement.
    /// </summary>
    public static bool MeasureImpedance(SingleSpeakerable speakerable, bool isVerification, ImpedanceMeasureConfig configuration, CancellationToken cancellationToken)
    {
        if (!performImpedanceMeasure(speakerable, out var measuredNominalResistance, out var frequencies, out var magnitudes, out var phases, cancellationToken))
        {
            // A cancelled run stores nothing; any other failure is stored as an Invalid
            // measurement, with empty arrays in place of null ones.
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            speakerable.AddMeasurement(new ImpedanceMeasureData(speakerable.ItemId, configuration, DiagnosticsMeasureResult.Invalid, DateTime.UtcNow, null, measuredNominalResistance, frequencies ?? [], magnitudes ?? [], phases ?? []), !isVerification);
            return false;
        }

        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        DiagnosticsMeasureResult result;
        ImpedanceMeasureData? refData;

        // ReSharper disable once RedundantTernaryExpression
        if (isVerification)
        {
            refData = speakerable.ReferenceMeasureData;
            if (refData is not null)
            {
                // Starts at Pass and can only get worse: an invalid nominal resistance gives
                // Warning, and the point loop or the checks after it can still set Fail.
                result = DiagnosticsMeasureResult.Pass;
                if (isNotValidImpedanceValue(measuredNominalResistance))
                {
                    result = DiagnosticsMeasureResult.Warning;
                    LogManager.WriteWarning($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Verification measurement has an invalid nominal resistance");
                }

                // The nominal band scales the reference's nominal impedance by the Area factors,
                // e.g. reference 8 with factors 0.5 and 2 gives 4 to 16. Tube bounds that fall
                // outside this band are opened up below.
                var lowerNominalBound = refData.Impedance * configuration.Area.LowerFactor;
                var upperNominalBound = refData.Impedance * configuration.Area.UpperFactor;

                // refStep is not reset between measured points, so the reference lookup only moves
                // forward; this expects measured and reference frequencies to run in the same
                // ascending order.
                var refStep = 0;
                Boolean hasValidPoints = false;
                Boolean hasValidMagnitudes = false;
                // Stays null until a point inside the open-load frequency range is seen, then
                // becomes the AND of every such point's evidence.
                Boolean? hasOpenLoad = null;
                for (var measureStep = 0; measureStep < frequencies.Length; measureStep++)
                {
                    var measureFreq = frequencies[measureStep];

                    if (measureFreq == 0)
                    {
                        // Ignore invalid measured frequencies
                        continue;
                    }

                    hasValidPoints = true;

                    var measureMagn = magnitudes[measureStep];

                    if (isNotValidImpedanceValue(measureMagn))
                    {
                        // measured point isn't valid anymore
                        continue;
                    }

                    hasValidMagnitudes = true;

                    var isOpenLoadValue = CanBeOpenLoadImpedanceValue(measureFreq, measureMagn);

                    if (isOpenLoadValue.HasValue)
                    {
                        // (hasOpenLoad ?? true) lets the first in-range point decide alone, and
                        // one later false point makes the result false for good, e.g. true then
                        // false gives false.
                        hasOpenLoad = (hasOpenLoad ?? true) && isOpenLoadValue.Value;
                    }

                    var refMagn = Double.NaN;
                    // Finds the reference magnitude at the measured frequency. An exact match
                    // within 0.0001 is used as is; otherwise the first reference point above the
                    // frequency and the one before it feed PointMath.GetYBetweenPoints.
                    for (; refStep < refData.Frequencies.Length; refStep++)
                    {
                        Double targetFreq = refData.Frequencies[refStep];

                        if (Math.Abs(targetFreq - measureFreq) < 0.0001)
                        {
                            refMagn = refData.Magnitudes[refStep];
                            break;
                        }

                        if (targetFreq >= measureFreq)
                        {
                            var targetPrevFreqStep = refStep - 1;

                            Double fromFreq, fromMagn;
                            // Before the first reference point, the lower neighbour is taken as
                            // the point (0 Hz, 0.01).
                            if (targetPrevFreqStep < 0)
                            {
                                fromFreq = 0;
                                fromMagn = 0.01;
                            }
                            else
                            {
                                fromFreq = refData.Frequencies[targetPrevFreqStep];
                                fromMagn = refData.Magnitudes[targetPrevFreqStep];
                            }

                            refMagn = PointMath.GetYBetweenPoints(measureFreq, fromFreq, fromMagn, targetFreq, refData.Magnitudes[refStep]);
                            break;
                        }
                    }

                    if (Double.IsNaN(refMagn))
                    {
                        // no reference for this frequency, meaning ref data is outside measure data
                        // => invalid response, fail
                        result = DiagnosticsMeasureResult.Fail;
                        break;
                    }

                    // The tube is the reference magnitude scaled by the Tube factors, and each
                    // bound that leaves the nominal band is opened up. Example: with a nominal
                    // band of 4 to 16, refMagn 15 and factors 0.8 and 1.2 give 12 to 18; 18
                    // exceeds 16, so the upper bound becomes IMPEDANCE_MAX_VALUE and only the
                    // lower bound of 12 is checked.
                    Double refLowerBound = refMagn * configuration.Tube.LowerFactor;
                    Double refUpperBound = refMagn * configuration.Tube.UpperFactor;

                    if (refUpperBound > upperNominalBound || refUpperBound < lowerNominalBound)
                    {
                        refUpperBound = IMPEDANCE_MAX_VALUE;
                    }

                    if (refLowerBound > upperNominalBound || refLowerBound < lowerNominalBound)
                    {
                        refLowerBound = 0;
                    }

                    // The first point outside its tube ends the loop with Fail, so later points
                    // are neither compared nor counted toward hasOpenLoad.
                    if (!measureMagn.IsBetween(refLowerBound, refUpperBound))
                    {
                        result = DiagnosticsMeasureResult.Fail;
                        break;
                    }
                }

                // These checks run after the loop and override whatever grade it produced. Open
                // load only counts when hasOpenLoad ended as true.
                if (!hasValidPoints || !hasValidMagnitudes)
                {
                    // no valid data => invalid measurement, fail
                    result = DiagnosticsMeasureResult.Fail;
                    LogManager.WriteError($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Verification measurement has no valid points");
                }
                else if (hasOpenLoad.GetValueOrDefault())
                {
                    result = DiagnosticsMeasureResult.Fail;
                    LogManager.WriteError($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Verification measurement is an open load");
                }
            }
            else
            {
                // Without a reference nothing can be compared, and Invalid makes the method return
                // false.
                LogManager.WriteError($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Verification requested but reference is missing");
                result = DiagnosticsMeasureResult.Invalid;
            }
        }
        else
        {
            // A reference is accepted only when its nominal resistance is in range, it has at
            // least one valid point, and ValidateImpedance finds no open load. Every rejection is
            // graded Invalid rather than Fail.
            if (isNotValidImpedanceValue(measuredNominalResistance))
            {
                LogManager.WriteError($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Cannot use this reference because its nominal resistance is not valid");
                result = DiagnosticsMeasureResult.Invalid;
            }
            else
            {
                ValidateImpedance(frequencies, magnitudes, out var refHasOpenLoad, out var refHasValidPoint);
                if (refHasValidPoint)
                {
                    if (refHasOpenLoad)
                    {
                        LogManager.WriteError($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Cannot use this reference because it is an open load");
                        result = DiagnosticsMeasureResult.Invalid;
                    }
                    else
                    {
                        result = DiagnosticsMeasureResult.Pass;
                    }
                }
                else
                {
                    LogManager.WriteError($"{speakerable.ReferenceWay.Parent.Name} way '{speakerable.WayName}': Cannot use this reference because it has no valid point");
                    result = DiagnosticsMeasureResult.Invalid;
                }
            }

            // Reference measurements are stored without a reference of their own.
            refData = null;
        }

        // Reaching this line means performImpedanceMeasure succeeded, so its NotNullWhen
        // attributes guarantee non-null arrays.
        var measureData = new ImpedanceMeasureData(speakerable.ItemId, configuration, result, DateTime.UtcNow, refData, measuredNominalResistance, frequencies, magnitudes, phases);
        // The second argument is true only for reference measurements.
        speakerable.AddMeasurement(measureData, !isVerification);

        return result != DiagnosticsMeasureResult.Invalid;
    }

    /// <summary>
    /// Takes SPL, orientation and temperature readings from the mate and stores them as one graded
    /// measurement. Returns false on a cancellation after the SPL or orientation step, or when any
    /// reading failed; verification Fail grades still return true.
    /// </summary>
    public static async Task<bool> MeasureSpeakerMate(SingleSpeakerMate speakerMate, bool isVerification, bool shouldReferenceSPL, bool shouldReferenceOrientation, bool shouldReferenceTemperature, SpeakerMateMeasureConfig configuration, CancellationToken cancellationToken)
    {
        if (!speakerMate.IsMeasuring)
        {
            throw new InvalidOperationException("IsMeasuring should be handled externally");
        }

        List<DiagnosisResult>? measureSPL;
        var splFailed = false;
        // && binds tighter than ||, so SPL is read when requested, or in verification when the
        // stored reference has SPL; orientation and temperature follow the same rule.
        if (shouldReferenceSPL || isVerification && speakerMate.ReferenceMeasureData?.SPL != null)
        {
            var tone1 = new DiagnosisTone(configuration.SPLTone1.Frequency, configuration.SPLTone1.Gain);
            // The second tone is played only when its gain is positive; otherwise null is passed.
            var tone2 = configuration.SPLTone2.Gain > 0
                ? new DiagnosisTone(configuration.SPLTone2.Frequency, configuration.SPLTone2.Gain)
                : null;

            var tempSpl = await speakerMate.ReferenceSpeakerMate.ExecuteDiagnosis(tone1, tone2);
            // A failed diagnosis is marked by splFailed and an empty list, which keeps measureSPL
            // non-null so the failed reading is still recorded.
            if (tempSpl is null)
            {
                splFailed = true;
                measureSPL = [];
            }
            else
            {
                measureSPL = tempSpl;
            }
        }
        else
        {
            measureSPL = null;
        }

        // Cancellation is checked after SPL and after orientation; returning here stores no
        // measurement.
        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        Vector3? measureOrientation;
        var orientationFailed = false;
        if (shouldReferenceOrientation || isVerification && speakerMate.ReferenceMeasureData?.Orientation != null)
        {
            if (await speakerMate.ReferenceSpeakerMate.UpdateOrientation())
            {
                measureOrientation = speakerMate.ReferenceSpeakerMate.OrientationVector;
            }
            else
            {
                // Vector3.Zero here and NaN for temperature are placeholders for failed readings;
                // the failed flags, not these values, drive the grading.
                orientationFailed = true;
                measureOrientation = Vector3.Zero;
            }
        }
        else
        {
            measureOrientation = null;
        }
        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        Double? measureTemperature;
        var temperatureFailed = false;
        if (shouldReferenceTemperature || isVerification && speakerMate.ReferenceMeasureData?.Temperature != null)
        {
            if (await speakerMate.ReferenceSpeakerMate.UpdateTemperature())
            {
                measureTemperature = speakerMate.ReferenceSpeakerMate.Temperature;
            }
            else
            {
                temperatureFailed = true;
                measureTemperature = Double.NaN;
            }
        }
        else
        {
            measureTemperature = null;
        }

        SpeakerMateMeasureData result;

        // ReSharper disable once RedundantTernaryExpression
        if (isVerification)
        {
            // Each quantity is graded on its own: a failed read is Invalid, and an unread quantity
            // is Pass. A quantity with no reference value is also Pass; otherwise its deviation
            // from the reference picks Pass, Warning or Fail.
            var refMeasures = speakerMate.ReferenceMeasureData;

            DiagnosticsMeasureResult temperatureResult;
            if (temperatureFailed)
            {
                temperatureResult = DiagnosticsMeasureResult.Invalid;
            }
            else if (measureTemperature.HasValue)
            {
                var refTemp = refMeasures?.Temperature;
                // No reference temperature means Pass. Otherwise the warning delta is tried first,
                // then the error delta, and a value outside both is Fail.
                if (refTemp == null)
                {
                    temperatureResult = DiagnosticsMeasureResult.Pass;
                }
                else if (measureTemperature.Value.IsBetweenDelta(refTemp.Data, configuration.Temperature.DeltaWarning))
                {
                    temperatureResult = DiagnosticsMeasureResult.Pass;
                }
                else if (measureTemperature.Value.IsBetweenDelta(refTemp.Data, configuration.Temperature.DeltaError))
                {
                    temperatureResult = DiagnosticsMeasureResult.Warning;
                }
                else
                {
                    temperatureResult = DiagnosticsMeasureResult.Fail;
                }
            }
            else
            {
                temperatureResult = DiagnosticsMeasureResult.Pass;
            }

            DiagnosticsMeasureResult orientationResult;
            if (orientationFailed)
            {
                orientationResult = DiagnosticsMeasureResult.Invalid;
            }
            else if (measureOrientation.HasValue)
            {
                var refOrientation = refMeasures?.Orientation;
                if (refOrientation != null)
                {
                    // Orientation deviation is the angle between the reference and measured
                    // vectors in degrees, compared with strict less-than. E.g. with DeltaWarning 5
                    // and DeltaError 10, a deviation of 5 is Warning and 12 is Fail.
                    var diff = Math.Abs(ConversionHelper.RadiantToDegree(VectorHelper.Angle(refOrientation.Data, measureOrientation.Value)));
                    if (diff < configuration.Orientation.DeltaWarning)
                    {
                        orientationResult = DiagnosticsMeasureResult.Pass;
                    }
                    else if (diff < configuration.Orientation.DeltaError)
                    {
                        orientationResult = DiagnosticsMeasureResult.Warning;
                    }
                    else
                    {
                        orientationResult = DiagnosticsMeasureResult.Fail;
                    }
                }
                else
                {
                    orientationResult = DiagnosticsMeasureResult.Pass;
                }
            }
            else
            {
                orientationResult = DiagnosticsMeasureResult.Pass;
            }

            DiagnosticsMeasureResult splResult;

            // ReSharper disable once MergeSequentialChecks
            // ReSharper disable once ConvertIfStatementToConditionalTernaryExpression
            if (splFailed)
            {
                splResult = DiagnosticsMeasureResult.Invalid;
            }
            else if (measureSPL is not null)
            {
                var refSpl = refMeasures?.SPL;
                if (refSpl is not null)
                {
                    // Tone 1 deltas apply unless a later reference entry replaces the first one.
                    var splDeltaWarn = configuration.SPLTone1.DeltaWarning;
                    var splDeltaError = configuration.SPLTone1.DeltaError;
                    var useMagnRatio = configuration.SPLCheckMicOverVoltage;
                    DiagnosisResult? refData = null;
                    // Picks the reference entry with the largest mic-over-voltage ratio or
                    // microphone magnitude, keeping the earlier entry on ties; the first
                    // replacement switches the deltas to tone 2. Example: microphone magnitudes 80
                    // then 85 select the second entry with SPLTone2 deltas, while 85 then 80 keep
                    // the first with SPLTone1 deltas.
                    foreach (var refResult in refSpl.Data)
                    {
                        if (refData == null)
                        {
                            refData = refResult;
                            continue;
                        }

                        var refIsBetter = useMagnRatio
                            ? refResult.MagnitudeRatio > refData.MagnitudeRatio
                            : refResult.MagnitudeMicrophone > refData.MagnitudeMicrophone;
                        if (!refIsBetter)
                        {
                            continue;
                        }

                        refData = refResult;
                        splDeltaWarn = configuration.SPLTone2.DeltaWarning;
                        splDeltaError = configuration.SPLTone2.DeltaError;
                    }

                    if (refData != null)
                    {
                        // The measured entry must have exactly the same frequency as the chosen
                        // reference. If none is found, or the reference list is empty, the SPL
                        // grade is Fail.
                        var measData = measureSPL.FirstOrDefault(x => x.Frequency == refData.Frequency);
                        if (measData == null)
                        {
                            splResult = DiagnosticsMeasureResult.Fail;
                        }
                        else
                        {
                            double measSplDelta, refSplDelta;
                            if (useMagnRatio)
                            {
                                measSplDelta = measData.MagnitudeRatio;
                                refSplDelta = refData.MagnitudeRatio;
                            }
                            else
                            {
                                measSplDelta = measData.MagnitudeMicrophone;
                                refSplDelta = refData.MagnitudeMicrophone;
                            }

                            if (measSplDelta.IsBetweenDelta(refSplDelta, splDeltaWarn))
                            {
                                splResult = DiagnosticsMeasureResult.Pass;
                            }
                            else if (measSplDelta.IsBetweenDelta(refSplDelta, splDeltaError))
                            {
                                splResult = DiagnosticsMeasureResult.Warning;
                            }
                            else
                            {
                                splResult = DiagnosticsMeasureResult.Fail;
                            }
                        }
                    }
                    else
                    {
                        splResult = DiagnosticsMeasureResult.Fail;
                    }
                }
                else
                {
                    splResult = DiagnosticsMeasureResult.Pass;
                }
            }
            else
            {
                splResult = DiagnosticsMeasureResult.Pass;
            }

            // The overall grade is the largest of the three by the enum's ordering. A Measure
            // entry is created only for quantities that were read.
            result = new SpeakerMateMeasureData(speakerMate.ItemId, configuration, System.Linq.Enumerable.Max(temperatureResult.ToEnumerable().Merge(orientationResult, splResult)), DateTime.UtcNow, refMeasures, measureSPL == null ? null : new SpeakerMateMeasureData.Measure<List<DiagnosisResult>>(splResult, measureSPL), measureOrientation == null ? null : new SpeakerMateMeasureData.Measure<Vector3>(orientationResult, measureOrientation.Value), measureTemperature == null ? null : new SpeakerMateMeasureData.Measure<Double>(temperatureResult, measureTemperature.Value));
        }
        else
        {
            // A reference reading is Invalid only when it failed, and Pass otherwise.
            var temperatureResult = temperatureFailed
                ? DiagnosticsMeasureResult.Invalid
                : DiagnosticsMeasureResult.Pass;
            var orientationResult = orientationFailed
                ? DiagnosticsMeasureResult.Invalid
                : DiagnosticsMeasureResult.Pass;
            var splResult = splFailed
                ? DiagnosticsMeasureResult.Invalid
                : DiagnosticsMeasureResult.Pass;

            // Quantities not read this time are carried over from the previous reference when its
            // grade was Pass, so a new reference keeps earlier good readings; they are recorded
            // with this run's Pass grade.
            if (measureTemperature == null)
            {
                if (speakerMate.ReferenceMeasureData?.Temperature?.Result == DiagnosticsMeasureResult.Pass)
                {
                    measureTemperature = speakerMate.ReferenceMeasureData?.Temperature?.Data;
                }
            }

            if (measureOrientation == null)
            {
                if (speakerMate.ReferenceMeasureData?.Orientation?.Result == DiagnosticsMeasureResult.Pass)
                {
                    measureOrientation = speakerMate.ReferenceMeasureData?.Orientation?.Data;
                }
            }

            if (measureSPL == null)
            {
                if (speakerMate.ReferenceMeasureData?.SPL?.Result == DiagnosticsMeasureResult.Pass)
                {
                    measureSPL = speakerMate.ReferenceMeasureData?.SPL?.Data;
                }
            }

            result = new SpeakerMateMeasureData(speakerMate.ItemId, configuration, System.Linq.Enumerable.Max(temperatureResult.ToEnumerable().Merge(orientationResult, splResult)), DateTime.UtcNow, null, measureSPL is not null ? new SpeakerMateMeasureData.Measure<List<DiagnosisResult>>(splResult, measureSPL) : null, measureOrientation is not null ? new SpeakerMateMeasureData.Measure<Vector3>(orientationResult, measureOrientation.Value) : null, measureTemperature is not null ? new SpeakerMateMeasureData.Measure<Double>(temperatureResult, measureTemperature.Value) : null);
        }

        // The debug lines hold a timestamp, the mate id in hex, its position and the speaker name,
        // then the frequency, RMS voltage and measured microphone magnitude for each tone. A
        // missing SPL entry prints NaN, and in reference mode the values may be the ones carried
        // over.
        var spkMateDebugMessages = new[]
        {
            // ReSharper disable twice UseStringInterpolation
            string.Format("{0}, {1}, #{2}, {3}", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), UInt32Extensions.ToHexString(speakerMate.ReferenceSpeakerMate.Id), speakerMate.Position, speakerMate.Speaker.Name),
            string.Format("{0:0}Hz, {1:0.#}VRms, {2:0.000}dBSPL/FS", configuration.SPLTone1.Frequency, ConversionHelper.VPeakToVRms(configuration.SPLTone1.Gain), measureSPL?.ElementAtOrDefault(0)?.MagnitudeMicrophone ?? Double.NaN),
            string.Format("{0:0}Hz, {1:0.#}VRms, {2:0.000}dBSPL/FS", configuration.SPLTone2.Frequency, ConversionHelper.VPeakToVRms(configuration.SPLTone2.Gain), measureSPL?.ElementAtOrDefault(1)?.MagnitudeMicrophone ?? Double.NaN),
        };

        WriteToSpeakerMateDebugLog(spkMateDebugMessages);

        // The record is stored before returning, including when a reading failed.
        speakerMate.AddMeasurement(result, !isVerification);

        // Only read failures decide the return value; the grades do not.
        return !(splFailed || orientationFailed || temperatureFailed);
    }

    /// <summary>
    /// Validate given impedance values
    /// </summary>
    /// <param name="frequencies">The frequencies to test</param>
    /// <param name="magnitudes">The magnitudes to test</param>
    /// <param name="hasOpenLoad">Any open load in the given data?</param>
    /// <param name="anyValidPoint">Are there any valid point?</param>
    public static void ValidateImpedance(Double[] frequencies, Double[] magnitudes, out Boolean hasOpenLoad, out Boolean anyValidPoint)
    {
        // Scans the curve for valid points and open-load evidence. Points with frequency 0 or a
        // magnitude outside the valid range are skipped; any other point sets anyValidPoint.
        anyValidPoint = false;

        Boolean? hasPositiveOpenLoadEvidence = null;
        for (var step = 0; step < frequencies.Length; step++)
        {
            var freq = frequencies[step];
            if (freq == 0)
            {
                // Ignore invalid measured frequencies
                continue;
            }

            var magn = magnitudes[step];

            if (isNotValidImpedanceValue(magn))
            {
                // measured point isn't valid
                continue;
            }

            anyValidPoint = true;

            // Find open load threshold?
            var canBeOpenLoad = CanBeOpenLoadImpedanceValue(freq, magn);

            // The result comes from the first run of in-range points: one in-range point below
            // 10000 settles false and stops, and leaving the range after gathering evidence stops
            // with that evidence. Example: (10 Hz, 20000) is out of range and ignored, (50 Hz,
            // 15000) gives true, (100 Hz, 12000) keeps true and (3000 Hz, 8) stops, so hasOpenLoad
            // is true.
            if (canBeOpenLoad is not null)
            {
                if (canBeOpenLoad.Value)
                {
                    // still a chance for it to be positive
                    hasPositiveOpenLoadEvidence ??= true;
                }
                else
                {
                    // Point say it is not a positive => way is not an open load
                    hasPositiveOpenLoadEvidence = false;
                    break;
                }
            }
            else if (hasPositiveOpenLoadEvidence is not null)
            {
                // Left the open load frequency range after collecting evidence
                break;
            }
        }

        // If no valid point fell in range, the evidence stays null, which reads as no open load.
        hasOpenLoad = hasPositiveOpenLoadEvidence.GetValueOrDefault();
    }


    /// <summary>
    /// Appends lines to speakerMateMeasurement.log in the first log directory, only on beta or
    /// alpha builds and only when there are lines. The shared lock serializes appends from
    /// concurrent measurements. Any exception is logged as an error instead of being thrown, so a
    /// logging problem never aborts a measurement.
    /// </summary>
    public static void WriteToSpeakerMateDebugLog(params string[] lines)
    {
        // Do not log in release mode, logging will be inside data saved
        if (lines.Length == 0 || !VersionHandler.IsAny(VersionType.BETA, VersionType.ALPHA))
        {
            return;
        }

        try
        {
            var path = Path.Combine(LogManager.GetLogDirectories().First(), "speakerMateMeasurement.log");

            lock (m_spkMateDebugLogLocker)
            {
                File.AppendAllLines(path, lines);
            }
        }
        catch (Exception ex)
        {
            ex.LogAsError("Exception while trying to log in SpeakerMate beta/alpha debug file");
        }
    }

    /// <summary>
    /// Process-wide lock object guarding the debug log file, shared by every call to
    /// WriteToSpeakerMateDebugLog.
    /// </summary>
    private static readonly Object m_spkMateDebugLogLocker = new();
}
