using DalroVio.SmaartFileSupport;

namespace DalroVio.Audio.Extensions.EQCurves.Curves
{
    /// <summary>
    /// A curve imported from a Smaart file, which keeps the file it came from so that an export
    /// writes the file's own data rather than the reduced display points.
    /// </summary>
    public interface ISmaartImportedCurve : CurvesOperations.Interfaces.ICustomCurve
    {
        /// <summary>
        /// Gets the origin <see cref="SmaartFile"/>.
        /// </summary>
        SmaartFile OriginSmaartFile { get; }

        /// <summary>
        /// Sets the points of the curve from a Smaart file.
        /// </summary>
        void SetPoints(SmaartFile smaartFile);
    }
}
