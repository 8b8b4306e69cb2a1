/*
 * Holds one speaker-mate measurement and converts it to and from a BaseStatus registry with flat
 * string keys. FromStatus gets the item id, result and timestamp from GetInfoFromStatus. It then
 * reads the config (default when absent), an optional reference measurement parsed by the same
 * method, and optional temperature, orientation and SPL measures. GetStatus writes the same keys
 * back. Each measure is stored as an Int32 ".Result" key plus its data, and SPL data is split into
 * five parallel lists, one per DiagnosisResult field, that are joined again by index on read.
 */
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Extensions.HealthPlus.Models.Config;
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart {
   public record SpeakerMateMeasureData(
      String ItemId, 
      SpeakerMateMeasureConfig Config, 
      DiagnosticsMeasureResult Result, 
      DateTime TimeStamp, 
      SpeakerMateMeasureData? Reference, 
      SpeakerMateMeasureData.Measure<List<DiagnosisResult>>? SPL, 
      SpeakerMateMeasureData.Measure<Vector3>? Orientation, 
      SpeakerMateMeasureData.Measure<Double>? Temperature
   ) : DiagnosticsMeasureData(ItemId, Result, TimeStamp) {
      
      public new static SpeakerMateMeasureData FromStatus(BaseStatus status) {
         GetInfoFromStatus(status, out String itemId, out DiagnosticsMeasureResult result, out DateTime timeStamp);
         
         // A missing or null Config entry gives SpeakerMateMeasureConfig.Default instead of
         // failing.
         SpeakerMateMeasureConfig config = status.Registry.TryGetValue("Config", out BaseStatus? cs) && cs is not null ?
            SpeakerMateMeasureConfig.FromStatus(cs) :
            SpeakerMateMeasureConfig.Default;

         // GetStatus writes null here when there is no reference, and this null check turns that
         // back into no reference.
         SpeakerMateMeasureData? reference = status.Registry.TryGetValue("Reference", out BaseStatus? rs) && rs is not null ?
            FromStatus(rs) :
            null;

         // Only the Result key decides whether the measure is present; the matching Data key is
         // then read and cast without any check.
         Measure<Double>? temperature = status.Registry.TryGetValue("Temperature.Result", out Int32 temperatureResult) ?
            new Measure<Double>((DiagnosticsMeasureResult)temperatureResult, (Double)status.Registry["Temperature.Data"]) :
            null;

         // Orientation is stored as a Single array in X, Y, Z order, the same layout GetStatus
         // writes.
         Measure<Vector3>? orientation = status.Registry.TryGetValue("Orientation.Result", out Int32 orientationResult) ?
            new Measure<Vector3>((DiagnosticsMeasureResult)orientationResult, new Vector3((Single[])status.Registry["Orientation.Data"])) :
            null;

         Measure<List<DiagnosisResult>>? spl = null;
         // Presence needs both the result and the microphone magnitudes; the other four lists are
         // read without checks.
         if (status.Registry.TryGetValue("SPL.Result", out Int32 splResult) && status.Registry.ContainsKey("SPL.Data.MagnitudesMicrophone")) {
            IList<Int32> frequencies = (IList<Int32>)status.Registry["SPL.Data.Frequencies"];
            IList<Double> magnitudesMicrophone = (IList<Double>)status.Registry["SPL.Data.MagnitudesMicrophone"];
            IList<Double> phasesMicrophone = (IList<Double>)status.Registry["SPL.Data.PhasesMicrophone"];
            IList<Double> magnitudesVoltage = (IList<Double>)status.Registry["SPL.Data.MagnitudesVoltage"];
            IList<Double> phasesVoltage = (IList<Double>)status.Registry["SPL.Data.PhasesVoltage"];
            List<DiagnosisResult> results = new List<DiagnosisResult>();
            // Rows are rebuilt by index up to the number of frequencies. Example: frequencies
            // [100, 200] with two-entry lists give two results. An empty frequency list still
            // yields an SPL measure, with an empty list.
            for (Int32 i = 0; i < frequencies.Count; i++) {
               results.Add(new DiagnosisResult(frequencies[i], magnitudesMicrophone[i], phasesMicrophone[i], magnitudesVoltage[i], phasesVoltage[i]));
            }
            spl = new Measure<List<DiagnosisResult>>((DiagnosticsMeasureResult)splResult, results);
         }

         return new SpeakerMateMeasureData(itemId, config, result, timeStamp, reference, spl, orientation, temperature);
      }

      /// <summary>
      /// Adds to the base registry the keys that FromStatus reads back. Config and Reference are
      /// written every time, and Reference is written as null when there is none.
      /// </summary>
      public override BaseStatus GetStatus() {
         BaseStatus output = base.GetStatus();

         (output.Registry)["Config"] = Config.GetStatus();
         (output.Registry)["Reference"] = Reference?.GetStatus();

         if (this.Temperature != null) {
            (output.Registry)["Temperature.Result"] = (Int32)this.Temperature.Result;
            (output.Registry)["Temperature.Data"] = this.Temperature.Data;
         }
         
         if (this.Orientation != null) {
            (output.Registry)["Orientation.Result"] = (Int32)this.Orientation.Result;
            Vector3 orientation = this.Orientation.Data;
            (output.Registry)["Orientation.Data"] = new[] {orientation.X, orientation.Y, orientation.Z};
         }

         // Each DiagnosisResult field goes into its own list in the same order, so index i in
         // every list refers to the same row.
         if (this.SPL != null) {
            (output.Registry)["SPL.Result"] = (Int32)this.SPL.Result;
            (output.Registry)["SPL.Data.Frequencies"] = this.SPL.Data.Select(x => x.Frequency).ToList();
            (output.Registry)["SPL.Data.MagnitudesMicrophone"] = this.SPL.Data.Select(x => x.MagnitudeMicrophone).ToList();
            (output.Registry)["SPL.Data.PhasesMicrophone"] = this.SPL.Data.Select(x => x.PhaseMicrophone).ToList();
            (output.Registry)["SPL.Data.MagnitudesVoltage"] = this.SPL.Data.Select(x => x.MagnitudeVoltage).ToList();
            (output.Registry)["SPL.Data.PhasesVoltage"] = this.SPL.Data.Select(x => x.PhaseVoltage).ToList();
         }

         return output;
      }

      /// <summary>
      /// Pairs a measure's result code with its data; a null measure writes none of its keys.
      /// </summary>
      public record Measure<TData>(DiagnosticsMeasureResult Result, TData Data);
   }
}
