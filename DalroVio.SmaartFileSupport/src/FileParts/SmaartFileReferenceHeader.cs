using System;
using System.IO;
using System.Linq;
using System.Text;
using DalroVio.SmaartFileSupport.Enumerators;

namespace DalroVio.SmaartFileSupport.FileParts
{
    /// <summary>
    /// Trace description found at the base header's offset: trace type and sizes, the offsets of
    /// the data blocks (0 = block absent), averaging, capture time, colour and names. Numbers are
    /// 4 bytes (the capture time 8), texts 64 bytes of null-padded ASCII; the data blocks follow
    /// it by default.
    /// </summary>
    public partial class SmaartFileReferenceHeader
    {
        #region Fields
        private const int TEXT_SIZE = 64;
        private const int TEXT_COUNT = 11;
        /// <summary>
        /// 14 numbers, the capture time, 3 colour channels and the texts.
        /// </summary>
        public const int SIZE = 14 * 4 + 8 + 3 * 4 + TEXT_COUNT * TEXT_SIZE;
        #endregion

        #region Properties
        public TraceTypeEnum Type { get; set; }
        public int Bins { get; set; }
        public int SR { get; set; }
        public int FFT { get; set; }
        public int LIRFFT { get; set; }

        public int FreqOffset { get; set; }
        public int MagOffset { get; set; }
        public int RealDataOffset { get; set; }
        public int ImmagDataOffset { get; set; }
        public int CohOffset { get; set; }
        public int PeakHoldOffset { get; set; }
        public int LIROffset { get; set; }
        public int ETCOffeset { get; set; }

        public AverageFormEnum AverageForm { get; set; }
        public DateTime CaptureTime { get; set; }
        public float Red { get; set; }
        public float Green { get; set; }
        public float Blue { get; set; }

        public string TraceName { get; set; }
        public string MeasurementName { get; set; }
        public string GroupName { get; set; }
        public string AveragerName { get; set; }
        public string DataWindow { get; set; }
        public string MeasureDeviceName { get; set; }
        public string MeasureChannelName { get; set; }
        public string MeasureDeviceOS { get; set; }
        public string ReferDeviceName { get; set; }
        public string ReferChannelName { get; set; }
        public string ReferDeviceOS { get; set; }
        #endregion

        #region Construction
        public SmaartFileReferenceHeader()
        {
            this.CaptureTime = DateTime.Now;
            this.TraceName = this.MeasurementName = this.GroupName = this.AveragerName = this.DataWindow = "";
            this.MeasureDeviceName = this.MeasureChannelName = this.MeasureDeviceOS = "";
            this.ReferDeviceName = this.ReferChannelName = this.ReferDeviceOS = "";
        }
        #endregion

        #region Public Methods
        public bool WriteReferenceHeader(BinaryWriter binaryWriter, int offset)
        {
            try
            {
                binaryWriter.BaseStream.Position = offset;
                foreach (int value in new[] { (int)this.Type, this.Bins, this.SR, this.FFT, this.LIRFFT,
                    this.FreqOffset, this.MagOffset, this.RealDataOffset, this.ImmagDataOffset, this.CohOffset,
                    this.PeakHoldOffset, this.LIROffset, this.ETCOffeset, (int)this.AverageForm })
                {
                    binaryWriter.Write(value);
                }
                binaryWriter.Write(this.CaptureTime.ToBinary());
                binaryWriter.Write(this.Red);
                binaryWriter.Write(this.Green);
                binaryWriter.Write(this.Blue);
                foreach (string text in this.texts())
                {
                    byte[] bytes = new byte[TEXT_SIZE];
                    byte[] ascii = Encoding.ASCII.GetBytes(text ?? "");
                    Array.Copy(ascii, bytes, Math.Min(ascii.Length, TEXT_SIZE));
                    binaryWriter.Write(bytes);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Any read error, including a file that ends inside the header, returns false.
        /// </summary>
        public bool ReadReferenceHeader(BinaryReader binaryReader, int offset)
        {
            try
            {
                binaryReader.BaseStream.Position = offset;
                int[] numbers = Enumerable.Range(0, 14).Select(i => binaryReader.ReadInt32()).ToArray();
                DateTime captureTime = DateTime.FromBinary(binaryReader.ReadInt64());
                float red = binaryReader.ReadSingle();
                float green = binaryReader.ReadSingle();
                float blue = binaryReader.ReadSingle();
                string[] texts = new string[TEXT_COUNT];
                for (int i = 0; i < TEXT_COUNT; i++)
                {
                    byte[] bytes = binaryReader.ReadBytes(TEXT_SIZE);
                    if (bytes.Length != TEXT_SIZE)
                    {
                        return false;
                    }
                    texts[i] = Encoding.ASCII.GetString(bytes).TrimEnd('\0');
                }

                this.Type = (TraceTypeEnum)numbers[0];
                this.Bins = numbers[1];
                this.SR = numbers[2];
                this.FFT = numbers[3];
                this.LIRFFT = numbers[4];
                this.FreqOffset = numbers[5];
                this.MagOffset = numbers[6];
                this.RealDataOffset = numbers[7];
                this.ImmagDataOffset = numbers[8];
                this.CohOffset = numbers[9];
                this.PeakHoldOffset = numbers[10];
                this.LIROffset = numbers[11];
                this.ETCOffeset = numbers[12];
                this.AverageForm = (AverageFormEnum)numbers[13];
                this.CaptureTime = captureTime;
                this.Red = red;
                this.Green = green;
                this.Blue = blue;
                this.TraceName = texts[0];
                this.MeasurementName = texts[1];
                this.GroupName = texts[2];
                this.AveragerName = texts[3];
                this.DataWindow = texts[4];
                this.MeasureDeviceName = texts[5];
                this.MeasureChannelName = texts[6];
                this.MeasureDeviceOS = texts[7];
                this.ReferDeviceName = texts[8];
                this.ReferChannelName = texts[9];
                this.ReferDeviceOS = texts[10];
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the base header first for the offset; null when either header does not read.
        /// </summary>
        public static SmaartFileReferenceHeader? GetReferenceHeader(BinaryReader binaryReader)
        {
            SmaartFileBaseHeader? baseHeader = SmaartFileBaseHeader.GetBaseHeader(binaryReader);
            if (baseHeader == null)
            {
                return null;
            }

            SmaartFileReferenceHeader referenceHeader = new SmaartFileReferenceHeader();
            if (referenceHeader.ReadReferenceHeader(binaryReader, baseHeader.ReferenceHeaderOffset))
            {
                return referenceHeader;
            }

            return null;
        }
        #endregion

        private string[] texts()
        {
            return new[] { this.TraceName, this.MeasurementName, this.GroupName, this.AveragerName, this.DataWindow,
                this.MeasureDeviceName, this.MeasureChannelName, this.MeasureDeviceOS,
                this.ReferDeviceName, this.ReferChannelName, this.ReferDeviceOS };
        }
    }
}
