/*
 * Ties the three file parts together and fixes the order they are handled in. Writing and reading
 * both go base header first, then the reference header at the offset the base header gives, then
 * the measurement data at the offsets the reference header gives, and stop with false at the first
 * part that fails. The curve constructor builds the reference header before the data because the
 * data constructor takes its bin count and spacing from it.
 */
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.SmaartFileSupport.FileParts;

namespace DalroVio.SmaartFileSupport
{
    public class SmaartFile
    {
        public SmaartFileBaseHeader BaseHeader { get; }
        public SmaartFileReferenceHeader ReferenceHeader { get; }
        public SmaartFileMeasurementData MeasurementData { get; }

        #region Construction
        public SmaartFile()
        {
            this.BaseHeader = new SmaartFileBaseHeader();
            this.ReferenceHeader = new SmaartFileReferenceHeader();
            this.MeasurementData = new SmaartFileMeasurementData();
        }

        public SmaartFile(IBaseCurve curve)
        {
            this.BaseHeader = new SmaartFileBaseHeader();
            this.ReferenceHeader = new SmaartFileReferenceHeader(curve);
            this.MeasurementData = new SmaartFileMeasurementData(curve, this.ReferenceHeader);
        }
        #endregion

        public bool WriteSmaartFile(string filePath)
        {
            // FileMode.Create replaces any existing file, and if a later stage fails the partly
            // written file stays on disk.
            using (var fileStream = new FileStream(filePath, FileMode.Create))
            using (var binaryWriter = new BinaryWriter(fileStream))
            {
                if (!this.BaseHeader.WriteBaseHeader(binaryWriter))
                {
                    return false;
                }

                // Uses the offset the base header has just written, so the reference header lands
                // where reading will look for it.
                if (!this.ReferenceHeader.WriteReferenceHeader(binaryWriter, this.BaseHeader.ReferenceHeaderOffset))
                {
                    return false;
                }

                if (!this.MeasurementData.WriteMeasurementData(binaryWriter, this.ReferenceHeader))
                {
                    return false;
                }
            }

            return true;
        }

        public bool ReadSmaartFile(string filePath)
        {
            if(!File.Exists(filePath))
            {
                return false;
            }

            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (var binaryReader = new BinaryReader(fileStream))
            {
                if (!this.BaseHeader.ReadBaseHeader(binaryReader))
                {
                    return false;
                }

                // The reference header is found through the offset just read from the base header,
                // so the base header has to be read first.
                if (!this.ReferenceHeader.ReadReferenceHeader(binaryReader, this.BaseHeader.ReferenceHeaderOffset))
                {
                    return false;
                }

                // The data offsets and bin counts come from the reference header read just above.
                if (!this.MeasurementData.ReadMeasurementData(binaryReader, ReferenceHeader))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null instead of a partly filled instance when any stage of reading fails or the
        /// path does not exist.
        /// </summary>
        public static SmaartFile? GetSmaartFile(string filePath)
        {
            SmaartFile smaartFile = new SmaartFile();

            if (smaartFile.ReadSmaartFile(filePath))
            {
                return smaartFile;
            }

            return null;
        }
    }
}
