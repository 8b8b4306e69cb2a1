/*
 * Reads and writes the fixed 16-byte block at the start of the file: an 8-byte signature, a 4-byte
 * float version and a 4-byte int giving where the reference header begins. Writing always emits
 * the constant signature, while reading rewinds to position 0, compares the signature and only
 * then takes the two numbers. The static GetBaseHeader helpers read into a fresh instance and
 * report failure as null rather than false.
 */
namespace DalroVio.SmaartFileSupport.FileParts
{
    public class SmaartFileBaseHeader
    {
        #region Fields
        /// <summary>
        /// Reading compares the bytes found in the file against these through
        /// BitConverter.ToString, so a match needs the same eight bytes in the same order.
        /// </summary>
        private static readonly byte[] EXPECTED_SIGNATURE = new byte[] { (byte)'J', (byte)'A', (byte)'C', (byte)'K', (byte)'R', (byte)'E', (byte)'F', (byte)'!' };
        #endregion

        #region Properties
        public string Signature { get; set; }
        public float Version { get; set; }
        public int ReferenceHeaderOffset { get; set; }
        #endregion

        #region Construction
        public SmaartFileBaseHeader()
        {
            this.Signature = "";
            this.Version = 1.0f;
            // 16 is the size of this header itself (8 + 4 + 4), so by default the reference header
            // starts right after it.
            this.ReferenceHeaderOffset = 16;
        }
        #endregion

        #region Public Methods
        public bool WriteBaseHeader(BinaryWriter binaryWriter)
        {
            try
            {
                // The constant is written, not the Signature property, so whatever Signature holds
                // has no effect on the output.
                binaryWriter.Write(EXPECTED_SIGNATURE, 0, 8);
                // BitConverter uses the machine's byte order for both writing and reading, so the
                // two numbers round-trip between machines of the same endianness.
                binaryWriter.Write(BitConverter.GetBytes(this.Version), 0, 4);
                binaryWriter.Write(BitConverter.GetBytes(this.ReferenceHeaderOffset), 0, 4);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool ReadBaseHeader(string filePath)
        {
            if(!File.Exists(filePath))
            {
                return false;
            }

            // Exceptions from opening the file fall outside any try block here and reach the
            // caller.
            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (var binaryReader = new BinaryReader(fileStream))
            {
                if (this.ReadBaseHeader(binaryReader))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ReadBaseHeader(BinaryReader binaryReader)
        {
            try
            {
                //Set the stream position
                binaryReader.BaseStream.Position = 0;

                //Read and check the signature
                this.Signature = BitConverter.ToString(binaryReader.ReadBytes(8), 0);
                // Signature holds the hex-with-dashes text of the bytes read; a file shorter than
                // 8 bytes gives a shorter string and returns false here rather than throwing.
                if(this.Signature != BitConverter.ToString(EXPECTED_SIGNATURE))
                {
                    return false;
                }

                //Read header data
                this.Version = BitConverter.ToSingle(binaryReader.ReadBytes(4), 0);
                // A stream that ends before these bytes makes BitConverter throw, and the catch
                // turns that into false, with Signature and possibly Version already holding what
                // was read.
                this.ReferenceHeaderOffset = BitConverter.ToInt32(binaryReader.ReadBytes(4), 0);

                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        public static SmaartFileBaseHeader? GetBaseHeader(BinaryReader binaryReader)
        {
            SmaartFileBaseHeader baseHeader = new SmaartFileBaseHeader();

            if(baseHeader.ReadBaseHeader(binaryReader))
            {
                return baseHeader;
            }

            return null;
        }

        public static SmaartFileBaseHeader? GetBaseHeader(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (var binaryReader = new BinaryReader(fileStream))
            {
                return GetBaseHeader(binaryReader);
            }
        }
        #endregion
    }
}
