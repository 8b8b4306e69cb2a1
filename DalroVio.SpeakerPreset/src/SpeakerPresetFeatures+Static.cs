namespace DalroVio.SpeakerPreset
{
    public partial record struct SpeakerPresetFeatures
    {
        /// <summary>
        /// Speaker preset features for DCRider
        /// </summary>
        public static readonly SpeakerPresetFeatures DCRider = new()
        {
            ManufacturerEq = false,
            Harmonics = false,
            PreOutEq = ParametricEqFeatures.NotSupported,
            OutputEq = new(5, false, true, true),
            DynamicEqCount = 0,
            MaxRaisedCosineCount = 0,
            VoltageLimiter = new(true, false, false),
            PeakLimiter = new(true, false, false),
            ClipLimiter = new(true, false),
            DampingControl = false,
            CurrentLimiter = false,
            PowerLimiter = false,
            DiagnosticPilotToneGenerator = false,
            DiagnosticPilotToneVoltageMonitor = false,
            DiagnosticPilotToneLoadMonitor = false,
            DiagnosticNominalImpedanceDetection = false,
            ConstrainedPredictiveLimiter = false
        };

        /// <summary>
        /// Speaker preset features for Flexa
        /// </summary>
        public static readonly SpeakerPresetFeatures Flexa = new()
        {
            ManufacturerEq = true,
            Harmonics = true,
            PreOutEq = new(8, true, true, true),
            OutputEq = new(16, true, true, true),
            DynamicEqCount = 3,
            MaxRaisedCosineCount = 32,
            VoltageLimiter = new(true, true, true),
            PeakLimiter = new(true, true, true),
            ClipLimiter = new(true, true),
            DampingControl = true,
            CurrentLimiter = true,
            PowerLimiter = true,
            DiagnosticPilotToneGenerator = true,
            DiagnosticPilotToneVoltageMonitor = true,
            DiagnosticPilotToneLoadMonitor = true,
            DiagnosticNominalImpedanceDetection = true,
            ConstrainedPredictiveLimiter = true
        };

        /// <summary>
        /// Speaker preset features for Mezzo
        /// </summary>
        public static readonly SpeakerPresetFeatures Mezzo = new()
        {
            ManufacturerEq = false,
            Harmonics = false,
            PreOutEq = ParametricEqFeatures.NotSupported,
            OutputEq = new(5, false, true, true),
            DynamicEqCount = 0,
            MaxRaisedCosineCount = 0,
            VoltageLimiter = new(true, false, false),
            PeakLimiter = new(true, false, false),
            ClipLimiter = new(true, false),
            DampingControl = false,
            CurrentLimiter = false,
            PowerLimiter = false,
            DiagnosticPilotToneGenerator = true,
            DiagnosticPilotToneVoltageMonitor = true,
            DiagnosticPilotToneLoadMonitor = true,
            DiagnosticNominalImpedanceDetection = false,
            ConstrainedPredictiveLimiter = false
        };

        /// <summary>
        /// Speaker preset features for Nota
        /// </summary>
        public static readonly SpeakerPresetFeatures Nota = new()
        {
            ManufacturerEq = false,
            Harmonics = false,
            PreOutEq = ParametricEqFeatures.NotSupported,
            OutputEq = new(5, false, true, true),
            DynamicEqCount = 3,
            MaxRaisedCosineCount = 0,
            VoltageLimiter = new(true, false, false),
            PeakLimiter = new(true, false, false),
            ClipLimiter = new(true, false),
            DampingControl = false,
            CurrentLimiter = false,
            PowerLimiter = false,
            DiagnosticPilotToneGenerator = true,
            DiagnosticPilotToneVoltageMonitor = false,
            DiagnosticPilotToneLoadMonitor = true,
            DiagnosticNominalImpedanceDetection = false,
            ConstrainedPredictiveLimiter = false
        };
    }
}
