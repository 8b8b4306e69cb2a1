/*
 * Full description of one measurement as returned by the analyzer, extending BasicMeasurementInfos
 * with averaging, channel, device, timing and display settings. Most members carry only Json.NET
 * names and settable properties, so Json.NET fills them after construction. Type, like the base's
 * name and active flag, is set once through the constructor.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

internal class MeasurementInfos
    : BasicMeasurementInfos
{
    /// <summary>
    /// Color channels of the measurement. Json.NET can fill it through the constructor by matching
    /// parameter names to JSON keys.
    /// </summary>
    public class ColorData
    {
        public int Alpha { get; }
        public int Blue { get; }
        public int Green { get; }
        public int Red { get; }

        public ColorData(
            int red,
            int green,
            int blue,
            int alpha
        )
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        /// <summary>
        /// Formats as #AARRGGBB in hex, alpha first. Example: red 255, green 128, blue 0 and alpha
        /// 255 give "#FFFF8000". Values above 255 print more than two digits.
        /// </summary>
        public string ToHexString()
        {
            return $"#{Alpha:X2}{Red:X2}{Green:X2}{Blue:X2}";
        }
    }

    [JsonProperty("activeAveragedMeasurementNames")]
    public List<string> ActiveAveragedMeasurementNames { get; set; }

    [JsonProperty("averagedAs")]
    public string AveragedAs { get; set; }

    [JsonProperty("averagedMeasurementNames")]
    public List<string> AveragedMeasurementNames { get; set; }

    [JsonProperty("averagingDepth")]
    public string AveragingDepth { get; set; }

    [JsonProperty("bitDepth")]
    public int BitDepth { get; set; }

    [JsonProperty("calibrationOffset")]
    public double CalibrationOffset { get; set; }

    [JsonProperty("coherenceWeighted")]
    public bool CoherenceWeighted { get; set; }

    [JsonProperty("color")]
    public ColorData Color { get; set; }

    [JsonProperty("dataWindow")]
    public string DataWindow { get; set; }

    [JsonProperty("delay")]
    public double Delay { get; set; }

    [JsonProperty("fft")]
    public string Fft { get; set; }

    [JsonProperty("inverted")]
    public bool Inverted { get; set; }

    [JsonProperty("measurementChannel")]
    public string MeasurementChannel { get; set; }

    [JsonProperty("measurementChannelIndex")]
    public int MeasurementChannelIndex { get; set; }

    [JsonProperty("measurementDevice")]
    public string MeasurementDevice { get; set; }

    [JsonProperty("referenceChannel")]
    public string ReferenceChannel { get; set; }

    /// <summary>
    /// Nullable, so a missing or null reference index stays null instead of reading as 0.
    /// </summary>
    [JsonProperty("referenceChannelIndex")]
    public int? ReferenceChannelIndex { get; set; }

    [JsonProperty("referenceDevice")]
    public string ReferenceDevice { get; set; }

    [JsonProperty("requiresSignalGenerator")]
    public bool RequiresSignalGenerator { get; set; }

    [JsonProperty("sampleRate")]
    public int SampleRate { get; set; }

    [JsonProperty("trackingDelay")]
    public bool TrackingDelay { get; set; }

    [JsonProperty("type")]
    [JsonPropertyName("type")]
    public string Type { get; }

    public MeasurementInfos(
        string type,
        bool active,
        string measurementName
    ) : base(
        active,
        measurementName
    )
    {
        Type = type;
    }
}
