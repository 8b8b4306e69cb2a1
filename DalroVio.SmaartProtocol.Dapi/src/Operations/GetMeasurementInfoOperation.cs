/*
 * Parses a measurement-info reply into typed properties after the EchoOperation base constructor
 * has run. Ten common keys are required and copied in first, then an optional colour is read. The
 * measurement ID then picks a further set of required keys. The first failure sets IsValid to
 * false and returns, so properties after that point keep their defaults while earlier ones stay
 * filled.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Operations
{
    public class GetMeasurementInfoOperation : EchoOperation
    {
        public DAPI_MEAS_ID MeasurementId { get; private set; }
        public string PairName { get; private set; } = string.Empty;
        public API_STATE State { get; private set; }
        public API_FFT FFT { get; private set; }
        public API_AVGERAGE Average { get; private set; }
        public string WindowName { get; private set; } = string.Empty;
        public int SampleRate { get; private set; }
        public int BitDepth { get; private set; }
        public string DeviceName { get; private set; } = string.Empty;
        public string ChannelName { get; private set; } = string.Empty;
        public string TraceColor { get; private set; } = string.Empty;
        /// <summary>
        /// This and the other nullable properties stay null unless the reply's kind fills them:
        /// calibration offset and band for RTA and frequency, and Delay through SmoothPhase for
        /// transfer.
        /// </summary>
        public float? CalibrationOffset { get; private set; }
        public API_BAND? Band { get; private set; }
        public float? Delay { get; private set; }
        public float? MagnitueThreshold { get; private set; }
        public API_STATE? Track { get; private set; }
        public DAPI_AVGFORM? AverageForm { get; private set; }
        public API_SMOOTH? SmoothMagnitude { get; private set; }
        public API_SMOOTH? SmoothPhase { get; private set; }
        public string DeviceReference { get; private set; } = string.Empty;
        public string ChannelReference { get; private set; } = string.Empty;

        public GetMeasurementInfoOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
            // Parsing is skipped if the base already judged the message invalid or found no
            // parameters.
            if (!IsValid || ParmetersDictionary == null) return;
            // Every common key is required. The chained TryGetValue calls stop at the first one
            // rejected, and nothing is assigned until all ten succeed.
            if (!ParmetersDictionary.TryGetValue("ID", out int id)
                || !ParmetersDictionary.TryGetValue("Pair", out string? pair)
                || !ParmetersDictionary.TryGetValue("State", out int state)
                || !ParmetersDictionary.TryGetValue("FFT", out int fft)
                || !ParmetersDictionary.TryGetValue("Avg", out int avg)
                || !ParmetersDictionary.TryGetValue("Window", out string? window)
                || !ParmetersDictionary.TryGetValue("SR", out int sr)
                || !ParmetersDictionary.TryGetValue("BD", out int bd)
                || !ParmetersDictionary.TryGetValue("DevMea", out string? devMea)
                || !ParmetersDictionary.TryGetValue("ChMea", out string? chMea)
                )
            {
                IsValid = false;
                return;
            }
            // Integer codes are cast straight to enums without a range check, so an unknown code
            // becomes an unnamed enum value rather than an error.
            MeasurementId = (DAPI_MEAS_ID)id;
            // Null strings are stored as empty, matching the property initialisers.
            PairName = pair ?? string.Empty;
            State = (API_STATE)state;
            FFT = (API_FFT)fft;
            Average = (API_AVGERAGE)avg;
            WindowName = window ?? string.Empty;
            SampleRate = sr;
            BitDepth = bd;
            DeviceName = devMea ?? string.Empty;
            ChannelName = chMea ?? string.Empty;
            // Colour is optional. When present it is prefixed with '#', so FF0000 becomes #FF0000;
            // when absent, TraceColor stays empty and validity is unaffected.
            if (ParmetersDictionary.TryGetValue("Colour", out string? string_color)) TraceColor = $"#{string_color}";
            // Any ID other than RTA, frequency or transfer falls to the default branch and
            // invalidates the reply, even though the common fields are already set.
            switch (MeasurementId)
            {
                case DAPI_MEAS_ID.DapiIDRta:
                case DAPI_MEAS_ID.DapiIDFreq:
                    // RTA and frequency replies also need an integer band and a float calibration
                    // offset.
                    if (!ParmetersDictionary.TryGetValue("Band", out int band)
                        || !ParmetersDictionary.TryGetValue("CalOffset", out float offset))
                    {
                        IsValid = false;
                        return;
                    }
                    Band = (API_BAND)band;
                    CalibrationOffset = offset;
                    break;
                case DAPI_MEAS_ID.DapiIDXfer:

                    // Transfer replies need eight more keys; if any one is missing, none of the
                    // transfer properties are set.
                    if (!ParmetersDictionary.TryGetValue("Track", out int track)
                        || !ParmetersDictionary.TryGetValue("AvgForm", out int avgForm)
                        || !ParmetersDictionary.TryGetValue("SmoothMag", out int smoothMag)
                        || !ParmetersDictionary.TryGetValue("SmoothPhs", out int smoothPhs)
                        || !ParmetersDictionary.TryGetValue("MagThresh", out float magT)
                        || !ParmetersDictionary.TryGetValue("Delay", out float dayl)
                        || !ParmetersDictionary.TryGetValue("DevRef", out string? devRef)
                        || !ParmetersDictionary.TryGetValue("ChRef", out string? chRef)
                        )
                    {
                        IsValid = false;
                        return;
                    }
                    DeviceReference = devRef ?? string.Empty;
                    ChannelReference = chRef ?? string.Empty;
                    Delay = dayl;
                    MagnitueThreshold = magT;
                    Track = (API_STATE)track;
                    AverageForm = (DAPI_AVGFORM)avgForm;
                    SmoothMagnitude = (API_SMOOTH)smoothMag;
                    SmoothPhase = (API_SMOOTH)smoothPhs;
                    break;
                default:
                    IsValid = false;
                    break;
            }
        }
    }
}
