/*
 * Holds one snapshot of meter readings: lists of meters per stage for source selection, the
 * pre-input matrix, the input matrix and output processing, plus single power supply, DSP task
 * manager and PoE values. The constructor creates every container empty, so callers add one entry
 * per channel and set values instead of allocating them. OutputProcessValue and PowerSupplyValue
 * each offer ValidateGainReductions, which snaps near-full gain reduction readings to exactly 1.0.
 * Nothing in this file calls those methods, so a caller must invoke them after filling the values.
 * IsVirtualOperation is a plain flag that no code here reads.
 */
using DalroVio.Audio.Common.Flexa.Enums;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class ReadingsMetersOperation : BaseOperation
    {
        public List<SourceSelectionValue> SourceSelection { get; }
        public List<InputMatrixValue> InputMatrix { get; }
        public List<PreInputMatrixValue> PreInputMatrix { get; }
        public List<OutputProcessValue> OutputProcess { get; }
        public PowerSupplyValue PowerSupply { get; }
        public DspTaskManagerValue DspTaskManager { get; }
        public FastAli Ali { get; }
        public bool IsVirtualOperation { get; set; }

        /// <summary>
        /// Creates every list and sub-object, so none of them is null and the get-only properties
        /// cannot be replaced later.
        /// </summary>
        public ReadingsMetersOperation()
        {
            PreInputMatrix = new List<PreInputMatrixValue>();
            SourceSelection = new List<SourceSelectionValue>();
            InputMatrix = new List<InputMatrixValue>();
            OutputProcess = new List<OutputProcessValue>();
            PowerSupply = new PowerSupplyValue();
            DspTaskManager = new DspTaskManagerValue();
            Ali = new FastAli();
        }

        /// <summary>
        /// Base for peak and RMS readings, which the matrix and output stage values inherit.
        /// </summary>
        public class MeterValue
        {
            public double Peak { get; set; }
            public double Rms { get; set; }
        }

        public class MeterState
        {
            public bool Presence { get; set; }
            public bool Clip { get; set; }
        }

        /// <summary>
        /// Pairs values with states and creates both, so that neither is null after construction.
        /// </summary>
        public class MeterMonitor
        {
            public MeterValue Values { get; set; }
            public MeterState States { get; set; }

            public MeterMonitor()
            {
                Values = new MeterValue();
                States = new MeterState();
            }
        }

        /// <summary>
        /// Holds four source meters and the index of the selected backup. All four monitors are
        /// created even if fewer sources exist.
        /// </summary>
        public class SourceSelectionValue
        {
            public int SelectedBackup { get; set; }
            public MeterMonitor FirstSource { get; set; }
            public MeterMonitor SecondSource { get; set; }
            public MeterMonitor ThirdSource { get; set; }
            public MeterMonitor FourthSource { get; set; }

            public SourceSelectionValue()
            {
                FirstSource = new MeterMonitor();
                SecondSource = new MeterMonitor();
                ThirdSource = new MeterMonitor();
                FourthSource = new MeterMonitor();
            }
        }

        /// <summary>
        /// Adds nothing to MeterValue, and it is kept as a separate type for the input matrix list.
        /// </summary>
        public class InputMatrixValue : MeterValue
        {
            public InputMatrixValue() : base()
            {
            }
        }

        /// <summary>
        /// Adds nothing to MeterValue, and it is kept as a separate type for the pre-input matrix
        /// list.
        /// </summary>
        public class PreInputMatrixValue : MeterValue
        {
            public PreInputMatrixValue() : base()
            {
            }
        }

        /// <summary>
        /// Output channel readings: current peak and RMS, impedance, SOA and user limiter gain
        /// reductions, dynamic EQ reductions, flags and headroom.
        /// </summary>
        public class OutputProcessValue : MeterValue
        {
            /// <summary>
            /// Threshold at or above which a gain reduction reading is snapped to 1.0.
            /// </summary>
            const double GAIN_REDUCTIONS_CLAMP = .98;

            public double IPeak { get; set; }
            public double IRms { get; set; }
            public double NominalImpedance { get; set; }

            // SOA
            public double SoaGainReductionThermalLimiter { get; set; }
            public double SoaGainReductionVoltageHfLimiter { get; set; }
            public double SoaGainReductionCurrentPeakSdLimiter { get; set; }
            public double SoaGainReductionCurrentRmsLimiter { get; set; }
            public double SoaGainReductionCurrentClampLimiter { get; set; }
            public double SoaGainReductionPowerLimiter { get; set; }

            // Protection
            public double UserGainReductionVoltageLimiterPeak { get; set; }
            public double UserGainReductionVoltageLimiterRms { get; set; }
            public double UserGainReductionVoltageClampLimiter { get; set; }
            public double UserGainReductionCurrentLimiterRms { get; set; }
            public double UserGainReductionPowerLimiter { get; set; }
            public double UserGainReductionThermalLimiter { get; set; }
            public double UserGainReductionCurrentClamp { get; set; }
            public double UserGainReductionClipLimiter { get; set; }
            public double UserGainReductionConstrainedLimiter { get; set; }
            public double UserGainReductionConstrainedLimiterI { get; set; }
            public double UserGainReductionConstrainedLimiterV { get; set; }
            public double UserGainReductionConstrainedLimiterX { get; set; }

            // Dynamic Eq
            public List<double> DynamicEqFiltersGainReduction { get; }

            // Spare
            public double SpareFloat { get; set; }
            public int SpareInt { get; set; }

            public bool SignalPresence { get; set; }
            public bool SignalClipping { get; set; }

            public double UserGainReductionTotal { get; set; }

            public double Headroom { get; set; }

            public bool IsAutosetuppable { get; set; }

            public bool IsDampingUnstable { get; set; }

            public OutputProcessValue() : base()
            {
                DynamicEqFiltersGainReduction = new List<double>();
            }

            /// <summary>
            /// Sets each listed gain reduction that is at or above 0.98 to exactly 1.0. For
            /// example, 0.985 becomes 1.0 while 0.97 stays 0.97, and values below the threshold,
            /// including negative ones, are unchanged. UserGainReductionVoltageClampLimiter,
            /// Headroom, the spare fields and the dynamic EQ list are not touched. Calling the
            /// method again changes nothing more.
            /// </summary>
            public void ValidateGainReductions()
            {
                if (SoaGainReductionThermalLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionThermalLimiter = 1.0;
                }

                if (SoaGainReductionVoltageHfLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionVoltageHfLimiter = 1.0;
                }

                if (SoaGainReductionCurrentPeakSdLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionCurrentPeakSdLimiter = 1.0;
                }

                if (SoaGainReductionCurrentRmsLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionCurrentRmsLimiter = 1.0;
                }

                if (SoaGainReductionCurrentClampLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionCurrentClampLimiter = 1.0;
                }

                if (SoaGainReductionPowerLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionPowerLimiter = 1.0;
                }

                if (UserGainReductionVoltageLimiterPeak >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionVoltageLimiterPeak = 1.0;
                }

                if (UserGainReductionVoltageLimiterRms >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionVoltageLimiterRms = 1.0;
                }

                if (UserGainReductionCurrentLimiterRms >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionCurrentLimiterRms = 1.0;
                }

                if (UserGainReductionPowerLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionPowerLimiter = 1.0;
                }

                if (UserGainReductionThermalLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionThermalLimiter = 1.0;
                }

                if (UserGainReductionCurrentClamp >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionCurrentClamp = 1.0;
                }

                if (UserGainReductionClipLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionClipLimiter = 1.0;
                }

                if (UserGainReductionConstrainedLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionConstrainedLimiter = 1.0;
                }

                if (UserGainReductionConstrainedLimiterI >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionConstrainedLimiterI = 1.0;
                }

                if (UserGainReductionConstrainedLimiterV >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionConstrainedLimiterV = 1.0;
                }

                if (UserGainReductionConstrainedLimiterX >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionConstrainedLimiterX = 1.0;
                }

                // The total is snapped on its own rule and is not recomputed from the individual
                // reductions.
                if (UserGainReductionTotal >= GAIN_REDUCTIONS_CLAMP)
                {
                    UserGainReductionTotal = 1.0;
                }
            }
        }

        /// <summary>
        /// Power supply limiter gain reductions, with the same 0.98 snapping rule as the output
        /// stage.
        /// </summary>
        public class PowerSupplyValue
        {
            const double GAIN_REDUCTIONS_CLAMP = .98;

            public double SoaGainReductionPowerLimiter { get; set; }
            public double SoaGainReductionTempTrLimiter { get; set; }
            public double SoaGainReductionTempRLimiter { get; set; }
            public double SoaGainReductionCurrentMainsLimiter { get; set; }

            /// <summary>
            /// Snaps each of the four readings at or above 0.98 to 1.0 and leaves lower readings
            /// unchanged.
            /// </summary>
            public void ValidateGainReductions()
            {
                if (SoaGainReductionPowerLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionPowerLimiter = 1.0;
                }

                if (SoaGainReductionTempTrLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionTempTrLimiter = 1.0;
                }

                if (SoaGainReductionTempRLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionTempRLimiter = 1.0;
                }

                if (SoaGainReductionCurrentMainsLimiter >= GAIN_REDUCTIONS_CLAMP)
                {
                    SoaGainReductionCurrentMainsLimiter = 1.0;
                }
            }
        }

        /// <summary>
        /// DSP load as average and peak usage, plus an integer operating state.
        /// </summary>
        public class DspTaskManagerValue
        {
            public double AverageUsage { get; set; }

            public double PeakUsage { get; set; }

            public int OperatingState { get; set; }
        }

        /// <summary>
        /// Holds the PoE type.
        /// </summary>
        public class FastAli
        {
            public PoEType PoEType { get; set; }
        }
    }
}
