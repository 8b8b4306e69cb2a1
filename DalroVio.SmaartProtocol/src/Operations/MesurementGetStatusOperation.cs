/*
 * Parses a measurement status reply into typed properties. The constructor first lets the base
 * class parse the message. It then requires the measurement, type, group and state parameters and
 * reads an optional trace colour. Next it branches on the measurement type to read the fields of a
 * live or averaged, spectrum or transfer measurement, with loadLiveMeasure and loadAvgMeasure
 * filling the fields those branches share. Each missing required parameter clears IsValid and
 * stops parsing, so properties after that point keep their defaults. MeasurementGetDataOperation
 * runs this whole parse as its base constructor before reading data.
 */
using System.Windows.Media;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Enums;
using System.Collections.Generic;

namespace DalroVio.SmaartProtocol.Operations
{
    /// <summary>
    /// Properties are set only by the constructor and its two helpers. Which groups get filled
    /// depends on MeasurementType; the rest stay at default values (0, null or the zero enum
    /// member).
    /// </summary>
    public class MesurementGetStatusOperation : EchoOperation
    {
        #region @Common Live and Average props
        public string GroupName { get; private set; }
        public string MeasurementName { get; private set; }
        public SAPI_MEAS_TYPE MeasurementType { get; private set; }
        public SAPI_STATE MeasurementState { get; private set; }
        /// <summary>
        /// Stays default(Color), with every channel zero, when the reply has no Colour parameter or
        /// the conversion does not yield a Color.
        /// </summary>
        public Color TraceColor { get; private set; }

        #endregion

        #region @Live Measure props
        //fft
        public SAPI_FFT FFT { get; private set; }
        //average 
        public SAPI_AVGERAGE Average { get; private set; }
        //window 
        public string WindowName { get; private set; }
        //sample rate
        public int SampleRate { get; private set; }
        // bit depth
        public int BitDepth { get; private set; }
        // device
        public string DeviceName { get; private set; }
        // channel
        public string ChannelName { get; private set; }
        #endregion

        #region @Live Spec Measure props

        // calibration offset
        public float CalibrationOffset { get; private set; }
        // average form
        public SAPI_AVGFORM AverageForm { get; private set; }
        // band
        public SAPI_BAND Band { get; private set; }

        #endregion

        #region @Live Xfer Measure props

        //refrence device
        public string DeviceRefName { get; private set; }
        //refrence channel
        public string ChannelRefName { get; private set; }
        //delay
        public float Delay { get; private set; }
        //track
        public SAPI_STATE TrackState { get; private set; }
        // magintude threshold
        public float MagnitudeThreshold { get; private set; }
        // magintude smooth
        public SAPI_SMOOTH MagnitudeSmooth { get; private set; }
        // phase smooth
        public SAPI_SMOOTH PhaseSmooth { get; private set; }

        #endregion

        #region @Average Measure props

        //numbers
        public int MembersNum { get; private set; }
        //members
        public List<string> Members { get; private set; }
        //running
        public List<string> Running { get; private set; }

        // for transfer avg measure
        public SAPI_STATE CoherenceWeightedState { get; private set; }
        #endregion

        /// <summary>
        /// Runs after the base constructor; all fields are read from the shared parameter
        /// dictionary in a fixed order: common keys, then optional colour, then the type-specific
        /// branch chosen by MeasurementType.
        /// </summary>
        public MesurementGetStatusOperation(byte[] message, BaseSapiCommand command) : base(message, command)
        {
            if (!this.IsValid) return;

            // All four common keys are checked before any is read, so a reply missing one leaves
            // every common property at its default.
            if (!ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_MEAS) ||
                !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_TYPE) ||
                !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_GROUP) ||
                !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_STATE))
            {
                this.IsValid = false;
                return;
            }

            // A type value with no named member, such as 2, is not rejected here; it reaches the
            // default branch of the switch below, which clears IsValid.
            this.MeasurementType = (SAPI_MEAS_TYPE)ParmetersDictionary[SAPIConstants.SAPI_PARAM_TYPE];
            this.MeasurementName = ParmetersDictionary[SAPIConstants.SAPI_PARAM_MEAS].ToString();
            this.MeasurementState = (SAPI_STATE)ParmetersDictionary[SAPIConstants.SAPI_PARAM_STATE];
            this.GroupName = ParmetersDictionary[SAPIConstants.SAPI_PARAM_GROUP].ToString();

            // Colour is optional: without it TraceColor stays default and the reply remains valid.
            if (ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_COLOUR))
            {
                var strColor = ParmetersDictionary[SAPIConstants.SAPI_PARAM_COLOUR].ToString();
                // The reply value carries no leading '#', so one is prefixed; for example FF0000
                // becomes #FF0000, which the WPF converter reads as opaque red.
                var converted = ColorConverter.ConvertFromString("#" + strColor);
                // ConvertFromString returns object, so the type test guards the unboxing cast.
                if (converted is Color)
                {
                    this.TraceColor = (Color)converted;
                }
            }

            // Each branch checks its own keys after the helper has already assigned its fields. So
            // a live reply that passes loadLiveMeasure but lacks, say, Delay ends up invalid with
            // FFT, SampleRate and the other live fields already set.
            switch (this.MeasurementType)
            {
                // live transfer function measure
                case SAPI_MEAS_TYPE.SapiMeasXfer:
                    // The live transfer branch needs eight keys beyond the live set. AvgForm is
                    // read here and in the averaged spectrum branch, while the live spectrum
                    // branch leaves AverageForm at 0.
                    if (!this.loadLiveMeasure() ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_DEVICEREF) ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_CHREF) ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_DELAY) ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_TRACK) ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_MAGTHRESH) ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_AVGFORM) ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_SMOOTHMAG) ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_SMOOTHPHASE))
                    {
                        this.IsValid = false;
                        return;
                    }

                    this.DeviceRefName = ParmetersDictionary[SAPIConstants.SAPI_PARAM_DEVICEREF].ToString();
                    this.ChannelRefName = ParmetersDictionary[SAPIConstants.SAPI_PARAM_CHREF].ToString();
                    this.Delay = (float)ParmetersDictionary[SAPIConstants.SAPI_PARAM_DELAY];
                    this.TrackState = (SAPI_STATE)ParmetersDictionary[SAPIConstants.SAPI_PARAM_TRACK];
                    this.MagnitudeThreshold = (float)ParmetersDictionary[SAPIConstants.SAPI_PARAM_MAGTHRESH];
                    this.AverageForm = (SAPI_AVGFORM)ParmetersDictionary[SAPIConstants.SAPI_PARAM_AVGFORM];
                    this.MagnitudeSmooth = (SAPI_SMOOTH)ParmetersDictionary[SAPIConstants.SAPI_PARAM_SMOOTHMAG];
                    this.PhaseSmooth = (SAPI_SMOOTH)ParmetersDictionary[SAPIConstants.SAPI_PARAM_SMOOTHPHASE];
                    break;
                // live spectrum 
                case SAPI_MEAS_TYPE.SapiMeasSpec:
                    // Live spectrum needs the live set plus CalOffset and Band; the reference,
                    // delay and smoothing fields stay default.
                    if (!this.loadLiveMeasure() ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_CALOFFSET) ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_BAND))
                    {
                        this.IsValid = false;
                        return;
                    }

                    this.CalibrationOffset = (float)ParmetersDictionary[SAPIConstants.SAPI_PARAM_CALOFFSET];
                    this.Band = (SAPI_BAND)ParmetersDictionary[SAPIConstants.SAPI_PARAM_BAND];
                    break;
                // average transfer function
                case SAPI_MEAS_TYPE.SapiMeasXferAvg:
                    // Averaged transfer reads the member keys and the coherence weight only, so
                    // AverageForm and CalibrationOffset stay default.
                    if (!this.loadAvgMeasure() ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_COHWEIGHT))
                    {
                        this.IsValid = false;
                        return;
                    }
                    this.CoherenceWeightedState = (SAPI_STATE)ParmetersDictionary[SAPIConstants.SAPI_PARAM_COHWEIGHT];
                    break;
                // average spectrum
                case SAPI_MEAS_TYPE.SapiMeasSpecAvg:
                    // Averaged spectrum needs the member keys plus AvgForm and CalOffset; Band is
                    // not read for it.
                    if (!this.loadAvgMeasure() ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_AVGFORM) ||
                        !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_CALOFFSET))
                    {
                        this.IsValid = false;
                        return;
                    }
                    this.AverageForm = (SAPI_AVGFORM)ParmetersDictionary[SAPIConstants.SAPI_PARAM_AVGFORM];
                    this.CalibrationOffset = (float)ParmetersDictionary[SAPIConstants.SAPI_PARAM_CALOFFSET];
                    break;
                // false case 
                default: this.IsValid = false;
                    break;
            }
        }

        /// <summary>
        /// Checks all seven live keys first and returns false without assigning anything if one is
        /// missing. On success it fills the fields shared by both live types. The caller turns a
        /// false result into IsValid = false.
        /// </summary>
        bool loadLiveMeasure()
        {
            if (!ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_FFT) ||
               !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_AVERAGE) ||
               !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_WINDOW) ||
               !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_SR) ||
               !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_BD) ||
               !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_DEVICEMEA) ||
               !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_CHMEA))
            {
                return false;
            }

            this.FFT = (SAPI_FFT)ParmetersDictionary[SAPIConstants.SAPI_PARAM_FFT];
            this.Average = (SAPI_AVGERAGE)ParmetersDictionary[SAPIConstants.SAPI_PARAM_AVERAGE];
            this.WindowName = ParmetersDictionary[SAPIConstants.SAPI_PARAM_WINDOW].ToString();
            this.SampleRate = (int)ParmetersDictionary[SAPIConstants.SAPI_PARAM_SR];
            this.BitDepth = (int)ParmetersDictionary[SAPIConstants.SAPI_PARAM_BD];
            this.DeviceName = ParmetersDictionary[SAPIConstants.SAPI_PARAM_DEVICEMEA].ToString();
            this.ChannelName = ParmetersDictionary[SAPIConstants.SAPI_PARAM_CHMEA].ToString();
            return true;
        }

        /// <summary>
        /// Same pattern for the averaged types: all three member keys must be present before any is
        /// read. Num is taken as sent and not compared with the Members count, so Num 3 with two
        /// names is accepted.
        /// </summary>
        bool loadAvgMeasure()
        {
            if (!ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_NUMMEMBERS) ||
                !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_MEMBERS) ||
                !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_RUNNING))
            {
                return false;
            }
            this.MembersNum = (int)ParmetersDictionary[SAPIConstants.SAPI_PARAM_NUMMEMBERS];
            // The cast does not copy, so Members and Running are the same list objects held in the
            // parameter dictionary, and a change through one is seen through the other.
            this.Members = (List<string>)ParmetersDictionary[SAPIConstants.SAPI_PARAM_MEMBERS];
            this.Running = (List<string>)ParmetersDictionary[SAPIConstants.SAPI_PARAM_RUNNING];

            return true;
        }
    }
}
