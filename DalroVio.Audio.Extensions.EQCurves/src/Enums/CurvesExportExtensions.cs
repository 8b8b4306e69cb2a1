namespace DalroVio.Audio.Extensions.EQCurves.Enums
{
    /// <summary>
    /// The file format a curve is exported in.
    /// </summary>
    public enum CurvesExportExtensions
    {
        /// <summary>
        /// Smaart file: .srf for spectrum curves, .trf for transfer function curves.
        /// </summary>
        Smaart,
        /// <summary>
        /// XML file.
        /// </summary>
        Xml,
        /// <summary>
        /// Plain text file.
        /// </summary>
        Txt,
        /// <summary>
        /// Comma separated values file.
        /// </summary>
        Csv
    }
}
