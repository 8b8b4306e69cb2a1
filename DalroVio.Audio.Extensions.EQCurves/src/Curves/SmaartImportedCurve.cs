/*
 * Turns an imported Smaart file into an EQ curve. The curve is named after the trace name, or the
 * measurement name when that is blank. Spectrum trace types are flagged, and magnitude, phase and
 * coherence points are loaded from the file. The colour comes from the header's RGB values. Each
 * constructor stores a source file and rebuilds InfoDictionary, which maps localization text keys
 * to the header fields it shows. Clone goes through the copy constructor, which shares the same
 * file. A plain custom curve can be wrapped with an empty SmaartFile.
 */
using System.Collections.Generic;
using DalroVio.Audio.Extensions.EQCurves.Localization;
using DalroVio.Audio.Windows;
using DalroVio.SmaartFileSupport;
using DalroVio.SmaartFileSupport.Enumerators;

namespace DalroVio.Audio.Extensions.EQCurves.Curves
{
    /// <summary>
    /// Class which represent and allow to manipulate imported CSV file as new EQ curve.
    /// </summary>
    public class SmaartImportedCurve : ImportedEQCurve, ISmaartImportedCurve
    {
        /// <summary>
        /// Example: a blank TraceName with MeasurementName "Mic 1" names the curve "Mic 1".
        /// </summary>
        public SmaartImportedCurve(SmaartFile smaartFile) : base(string.IsNullOrWhiteSpace(smaartFile.ReferenceHeader.TraceName) ? smaartFile.ReferenceHeader.MeasurementName : smaartFile.ReferenceHeader.TraceName)
        {
            OriginSmaartFile = smaartFile;
            InfoDictionary = new Dictionary<string, string>();
            // OriginSmaartFile must be assigned before this call, which reads its header.
            initializeInfoDictionary();
            // IsSpectrum is set before SetPoints because SetPoints uses it to choose the coherence
            // values.
            IsSpectrum = (smaartFile.ReferenceHeader.Type == TraceTypeEnum.Short_Term_Power_Spectrum) || (smaartFile.ReferenceHeader.Type == TraceTypeEnum.Spectrograph);
            SetPoints(smaartFile);
            // Alpha is fixed at 1 (opaque), and the header's Red, Green and Blue are passed as
            // scRGB components.
            CurveColor = DalroVio.Graphics.Media.Color.FromScRgb(1f, smaartFile.ReferenceHeader.Red, smaartFile.ReferenceHeader.Green, smaartFile.ReferenceHeader.Blue);
        }

        public SmaartImportedCurve(ISmaartImportedCurve curve) : base(curve)
        {
            // The clone shares the same SmaartFile reference; its name and points come through
            // base(curve).
            OriginSmaartFile = curve.OriginSmaartFile;
            InfoDictionary = new Dictionary<string, string>();
            initializeInfoDictionary();
        }

        public SmaartImportedCurve(CurvesOperations.Interfaces.ICustomCurve curve) : base(curve)
        {
            // A new SmaartFile supplies a header for the info dictionary; what appears then
            // depends on that header's default values.
            OriginSmaartFile = new SmaartFile();
            InfoDictionary = new Dictionary<string, string>();
            initializeInfoDictionary();
        }

        private void initializeInfoDictionary()
        {
            // Clearing first makes repeated calls possible, since Dictionary.Add throws on a key
            // that is already present.
            InfoDictionary.Clear();
            // Capture time is always added, formatted as a long date in the current culture; the
            // other fields are added only when not blank or whitespace.
            InfoDictionary.Add(TextKeysEqCurves.InfoCaptureTime.Key, OriginSmaartFile.ReferenceHeader.CaptureTime.ToLongDateString());
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.GroupName))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoGroupName.Key, OriginSmaartFile.ReferenceHeader.GroupName);
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.MeasurementName))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoMeasName.Key, OriginSmaartFile.ReferenceHeader.MeasurementName);
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.TraceName))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoTraceName.Key, OriginSmaartFile.ReferenceHeader.TraceName);
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.AveragerName))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoAvgName.Key, OriginSmaartFile.ReferenceHeader.AveragerName);
            }
            // Unlike the string fields, AverageForm is tested and stored through its ToString
            // text.
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.AverageForm.ToString()))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoAvgForm.Key, OriginSmaartFile.ReferenceHeader.AverageForm.ToString());
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.DataWindow))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoDataWindow.Key, OriginSmaartFile.ReferenceHeader.DataWindow);
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.MeasureChannelName))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoMeasChName.Key, OriginSmaartFile.ReferenceHeader.MeasureChannelName);
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.MeasureDeviceName))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoMeasDevName.Key, OriginSmaartFile.ReferenceHeader.MeasureDeviceName);
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.MeasureDeviceOS))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoMeasDevOs.Key, OriginSmaartFile.ReferenceHeader.MeasureDeviceOS);
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.ReferChannelName))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoRefChName.Key, OriginSmaartFile.ReferenceHeader.ReferChannelName);
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.ReferDeviceName))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoRefDevName.Key, OriginSmaartFile.ReferenceHeader.ReferDeviceName);
            }
            if (!string.IsNullOrWhiteSpace(OriginSmaartFile.ReferenceHeader.ReferDeviceOS))
            {
                InfoDictionary.Add(TextKeysEqCurves.InfoRefDevOs.Key, OriginSmaartFile.ReferenceHeader.ReferDeviceOS);
            }
        }

        /// <summary>
        /// Returns a full cloned instance of this <see cref="CurvesOperations.Interfaces.IBaseCurve"/>
        /// </summary>
        /// <returns>The full cloned instance of this <see cref="CurvesOperations.Interfaces.IBaseCurve"/></returns>
        public override CurvesOperations.Interfaces.IBaseCurve Clone()
        {
            // The copy constructor gives the clone the same OriginSmaartFile and a freshly built
            // InfoDictionary.
            return new SmaartImportedCurve(this);
        }

        /// <summary>
        /// Sets the points of this <see cref="CurvesOperations.Interfaces.IBaseCurve"/>
        /// </summary>
        /// <param name="smaartFile">The smaart file.</param>
        public void SetPoints(SmaartFile smaartFile)
        {
            // Coherence is built here from the file's arrays, while magnitude and phase come from
            // SmaartHelper.
            List<Graphics.Point> coherencePoints = new List<Graphics.Point>();
            // Bins sets how many entries are read, so Frequency and, for non-spectrum traces,
            // Coherence need at least Bins elements.
            for (int ind = 0; ind < smaartFile.ReferenceHeader.Bins; ind++)
            {
                // For spectrum traces coherence is fixed at 1, e.g. three bins give (f0, 1), (f1,
                // 1), (f2, 1); otherwise the file's value at that bin is used.
                coherencePoints.Add(new Graphics.Point(smaartFile.MeasurementData.Frequency[ind], IsSpectrum ? 1 : smaartFile.MeasurementData.Coherence[ind]));
            }
            // Passes the three point lists to the base SetPoints overload.
            SetPoints(SmaartHelper.GetMagnitudePoints(smaartFile), SmaartHelper.GetPhasePoints(smaartFile), coherencePoints);
        }

        #region ISmaartCurve

        /// <summary>
        /// Gets the origin <see cref="SmaartFile"/> if available.
        /// </summary>
        public SmaartFile OriginSmaartFile { get; private set; }

        /// <summary>
        /// Gets the info dictionary.
        /// </summary>
        public Dictionary<string, string> InfoDictionary { get; private set; }

        #endregion
    }
}
