/*
 * Holds one channel's auto-setup progress and results: the state, then the derived gain, high-pass
 * filter, nominal impedance, peak and RMS limiter settings, and sensitivity. IsRunning is computed
 * from StateResult only. The other values are plain settable properties whose meaning depends on
 * the state, and nothing here checks that they are consistent with it.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Flexa.Enums;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetAutoSetupResultOperation : BaseOperation
    {
        /// <summary>
        /// Represents the actual cannel being processed.
        /// </summary>
        public int ImpMeasChannelDone { get; set; }

        public AutoSetupState StateResult { get; set; }
        public double Gain { get; set; }
        public double HiPassFreq { get; set; }
        public double HiPassSlope { get; set; }
        public CrossoverFilterAlignment HiPassAlignment { get; set; }
        public double NominalImpedance { get; set; }
        public double PeakLimiterThr { get; set; }
        public double PeakLimiterAttack { get; set; }
        public double PeakLimiterRelease { get; set; }
        public double RmsLimiterThr { get; set; }
        public double RmsLimiterAttack { get; set; }
        public double RmsLimiterRelease { get; set; }
        public double Sensitivity { get; set; }
        public int Channel { get; private set; }

        /// <summary>
        /// Returns false for seven states: the six results (fail, invalid speaker, resistive load,
        /// OC, OK, SC) and Idle. Any other AutoSetupState value counts as running, including any
        /// value added to the enum later.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                if (StateResult == AutoSetupState.ResultFail
                    || StateResult == AutoSetupState.ResultInvalidSpeaker
                    || StateResult == AutoSetupState.ResultResistiveLoad
                    || StateResult == AutoSetupState.ResultOC
                    || StateResult == AutoSetupState.ResultOk
                    || StateResult == AutoSetupState.ResultSC
                    || StateResult == AutoSetupState.Idle)
                {
                    return false;
                }
                return true;
            }
        }

        public GetAutoSetupResultOperation(int channel) : base()
        {
            Channel = channel;
        }
    }
}
