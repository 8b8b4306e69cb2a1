/*
 * Turns a folder of exported C header files for a DSP into one fixed-size binary preset image.
 * Build finds three .h files by name suffix, then writes fixed-width areas in a strict order:
 * header, DSP model id, program, parameters, registers, definition table and a zeroed UI area. One
 * running CRC16 is threaded through every write and appended at the end. The program file is read
 * once, front to back, by successive section parsers, so its parts must appear in that order. The
 * export tool version chosen for each call sets the section start lines and the regex set that
 * turns #define lines of the parameters file into definition table entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DalroVio.Mathematics;
using DalroVio.IO;
using DalroVio.Diagnostics.Logging;

namespace DalroVio.Adau
{
    /// <summary>
    /// Utility class to build preset description as binary data from a set of text files.
    /// </summary>
    /// <remarks>
    /// The building process is done using a folder containing the following three files:
    /// <list type="bullet">
    ///     <item>
    ///         <term>ADAU_1702_IC_1</term>
    ///         <description>Contain program and registers</description>
    ///     </item>
    ///     <item>
    ///         <term>ADAU_1702_IC_1_PARAM</term>
    ///         <description>Contain parameters</description>
    ///     </item>
    ///     <item>
    ///         <term>ADAU_1702_IC_1_REG</term>
    ///         <description>Registers file</description>
    ///     </item>
    /// </list>
    /// </remarks>
    public class Builder
    {
        /// <summary>
        /// Chooses which exported header layout Build expects. It swaps the three section start
        /// lines and, for v3_10, two limiter gain patterns in the definition-table regex set.
        /// </summary>
        public enum SigmaStudioVersion
        {
            v3_04,
            v3_10
        }


        /// <summary>
        /// Registers Properties
        /// </summary>
        private struct RegistersProperties
        {
            /// <summary>
            /// Register Address
            /// </summary>
            public int Address;
            /// <summary>
            /// Register Size
            /// </summary>
            public int Size;
        }

        /// <summary>
        /// Registers Description
        /// </summary>
        private enum RegistersDescription
        {
            /// <summary>
            /// DSP core Control
            /// </summary>
            DSP_CORE_CONTROL = 0,

            /// <summary>
            /// Serial Data Output Control.
            /// </summary>
            SERIAL_OUTPUT_CONTROL,

            /// <summary>
            /// Serial Data Input Control.
            /// </summary>
            SERIAL_INPUT_CONTROL,

            /// <summary>
            /// Multi-Purpose Pin Configuration (Pins MP0 to MP2).
            /// </summary>
            MP_PIN_CONFIG_0,

            /// <summary>
            /// Multi-Purpose Pin Configuration (Pins MP3 to MP5).
            /// </summary>
            MP_PIN_CONFIG_1,

            /// <summary>
            /// Auxiliary ADC Control.
            /// </summary>
            AUX_ADC_CONTROL,

            /// <summary>
            /// Aux ADC enable.
            /// </summary>
            AUX_ADC_ENABLE,

            /// <summary>
            /// DAC setup.
            /// </summary>
            DAC_SETUP
        }

        /// <summary>
        /// persets architecture defines.
        /// </summary>
        public static readonly byte DefinitionTableVersion = 1;
        /// <summary>
        /// Each entry is block id (1 byte), channel id (1 byte), address (2 bytes) and size (2
        /// bytes), in the write order of DefinitionTableEntry.Write: 1+1+2+2 = 6.
        /// </summary>
        public static readonly int DefinitionTableEntrySize = 6;
        /// <summary>
        /// Byte offsets of the channel id, the address and the size inside an entry (see DefinitionTableEntry.Write).
        /// </summary>
        public static readonly int DefinitionTableEntryChannelIdByte = 1;
        /// <summary>
        /// Address occupies entry bytes 2-3 and size bytes 4-5, because both are written as
        /// two-byte UInt16 values after the two single-byte ids; block id sits at byte 0.
        /// </summary>
        public static readonly int DefinitionTableEntryStartByte = 2;
        public static readonly int DefinitionTableEntryEndByte = 4;

        /// <summary>
        /// Matched with EndsWith against the file name without its extension. The three suffixes
        /// can't overlap: a name ending in _IC_1_PARAM or _IC_1_REG does not end in _IC_1, so the
        /// check order in TryGetPresetFiles doesn't matter.
        /// </summary>
        private const string PROGRAM_FILE_SUFFIX = "_IC_1";
        private const string PARAMETERS_FILE_SUFFIX = "_IC_1_PARAM";
        private const string REGISTERS_FILE_SUFFIX = "_IC_1_REG";

        /// <summary>
        /// Searched for anywhere in a program file line; the model name is then taken from the
        /// first double-quoted text after it.
        /// </summary>
        private const string DSP_MODEL_HEADER = "#define DEVICE_ARCHITECTURE_IC_1";

        /// <summary>
        /// Start and end lines are compared with the whole line using Equals, so leading or
        /// trailing whitespace on that line keeps the section from being found. Build copies the
        /// v3_04 or v3_10 variant into the instance fields.
        /// </summary>
        private const string PROGRAM_START_LINE_SS304 = "ADI_REG_TYPE Program_Data[PROGRAM_SIZE] = {";
        private const string PROGRAM_START_LINE_SS310 = "ADI_REG_TYPE Program_Data_IC_1[PROGRAM_SIZE_IC_1] = {";
        /// <summary>
        /// Every section ends at the first line after its start line that is exactly "};".
        /// </summary>
        private const string PROGRAM_END_LINE = "};";

        private const string PARAMETERS_START_LINE_SS304 = "ADI_REG_TYPE Param_Data[PARAM_SIZE] = {";
        private const string PARAMETERS_START_LINE_SS310 = "ADI_REG_TYPE Param_Data_IC_1[PARAM_SIZE_IC_1] = {";
        private const string PARAMETERS_END_LINE = "};";


        private const string REGISTERS_START_LINE_SS304 = "ADI_REG_TYPE R3_HWCONFIGURATION_Default[R3_HWCONFIGURATION_SIZE] = {";
        private const string REGISTERS_START_LINE_SS310 = "ADI_REG_TYPE R3_HWCONFIGURATION_IC_1_Default[R3_HWCONFIGURATION_IC_1_SIZE] = {";
        private const string REGISTERS_END_LINE = "};";

        /// <summary>
        /// Compared exactly and case-sensitively with the quoted model text; TryGetDSPModelId maps
        /// them to ids 1 and 2.
        /// </summary>
        private const string ADAU_1701 = "ADAU1701";
        private const string ADAU_1702 = "ADAU1702";

        /// <summary>
        /// Fixed byte widths of the preset areas. Short content is padded with zero bytes; for the
        /// program and parameters areas, longer content makes the build throw.
        /// </summary>
        private const int REGISTERS_AREA_SIZE = 19;
        private const int PROGRAM_AREA_SIZE = 5120;
        private const int PARAMETERS_AREA_SIZE = 4096;
        private const int UI_PARAMETERS_AREA_SIZE = 1536;
        private const int DEFINITION_TABLE_AREA_SIZE = 512;
        private const int DSP_MODEL_AREA_SIZE = 2;
        private const int CRC_AREA_SIZE = 2;

        /// <summary>
        /// The header is 425 + 2*50 + 30 + 30 = 585 bytes: version, base product info, vendor
        /// product info, preset name, then the zeroed free area, in that write order.
        /// </summary>
        private const int HEADER_FREE_AREA_SIZE = 425;
        private const int PRODUCT_INFO_AREA_SIZE = 50;
        private const int PRESET_NAME_AREA_SIZE = 30;
        private const int VERSION_AREA_SIZE = 30;
        private const int HEADER_AREA_SIZE = HEADER_FREE_AREA_SIZE + 2 * PRODUCT_INFO_AREA_SIZE + PRESET_NAME_AREA_SIZE + VERSION_AREA_SIZE;


        /// <summary>
        /// Total image length: 585 header + 2 model + 5120 program + 4096 parameters + 19 registers
        /// + 512 definition table + 1536 UI parameters + 2 CRC = 11872 bytes. This equals the sum
        /// of the widths Build writes.
        /// </summary>
        public const int PRESET_SIZE = HEADER_AREA_SIZE + DSP_MODEL_AREA_SIZE + PROGRAM_AREA_SIZE + PARAMETERS_AREA_SIZE + REGISTERS_AREA_SIZE + DEFINITION_TABLE_AREA_SIZE + UI_PARAMETERS_AREA_SIZE + 2;

        /// <summary>
        /// Nine matches the nine register positions listed in GetRegisterOffset, with the two
        /// leading zero bytes counted as one. It is only reported in the registers trace.
        /// </summary>
        private const int REGISTERS_COUNT = 9;

        /// <summary>
        /// Only parameter-file lines that start with this text, with no leading whitespace, are
        /// tried against the regex table.
        /// </summary>
        private const string DEFINITION_HEADER = "#define";
        private const string REGISTER_HEADER = "REG_";
        private const string REGISTER_ADDRESS_TAIL = "_ADDR";
        private const string REGISTER_SIZE_TAIL = "_BYTE";
        private const string REGISTER_VALUE_TAIL = "_VALUE";


        /// <summary>
        /// Lazily yields the bytes between a start line and an end line of a C array initializer.
        /// Lines are skipped until one equals sectionStart, and the start line itself is not
        /// parsed. Each later line is split on the separator; every token is trimmed, stripped of
        /// an optional 0x prefix and parsed as hex, and tokens that don't parse as a byte are
        /// dropped silently. Enumeration stops at the end line, leaving the reader just after it,
        /// so the next section reader on the same TextReader carries on from there. A missing start
        /// line yields nothing and reads the reader to its end.
        /// </summary>
        private static IEnumerable<byte> ReadBinaryValuesFromText(TextReader reader, string sectionStart, string sectionEnd, char separator = ',')
        {
            // False until the start line is seen; once true it stays true for the rest of this
            // enumeration.
            bool isInSection = false;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (isInSection == false)
                {
                    isInSection = line.Equals(sectionStart);
                }
                else
                {
                    if (line.Equals(sectionEnd))
                    {
                        yield break;
                    }

                    // Example: "0x00, 0x1C," yields 0x00 and 0x1C. After the trailing comma p
                    // equals the line length, so the loop ends without an empty token. Empty
                    // tokens only arise between two adjacent separators, and they fail the parse.
                    for (int p = 0; p < line.Length; )
                    {
                        int end = line.IndexOf(separator, p);
                        // A last token without a trailing separator runs to the end of the line.
                        if (end < 0)
                        {
                            end = line.Length;
                        }

                        // Values above 0xFF or non-hex text fail the parse and are skipped rather
                        // than reported. A malformed value therefore shortens the section instead
                        // of stopping the build.
                        if (byte.TryParse(EnsureHexStringValue(line.Substring(p, end - p)), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byte value))
                        {
                            yield return value;
                        }

                        p = end + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Trims the token and removes a leading 0x or 0X, because the HexNumber parse rejects that
        /// prefix. " 0x1C " becomes "1C", and "1C" is returned as is.
        /// </summary>
        private static string EnsureHexStringValue(string value)
        {
            value = value.Trim();

            if (value.ToLower().StartsWith("0x"))
            {
                return value.Substring(2);
            }

            return value;
        }

        /// <summary>
        /// Maps the exact model string to the two-byte id written to the DSP model area: 1 for the
        /// first known model, 2 for the second. Any other text, including a different letter case,
        /// gives false and id 0.
        /// </summary>
        private static bool TryGetDSPModelId(string model, out ushort id)
        {
            if (string.Equals(model, ADAU_1701))
            {
                id = 0x0001;
                return true;
            }

            if (string.Equals(model, ADAU_1702))
            {
                id = 0x0002;
                return true;
            }

            id = 0;
            return false;
        }

        /// <summary>
        /// Maps a register address to its byte offset inside the 19-byte registers area. The
        /// offsets match the layout WriteRegisters produces: 0 is the two leading zero bytes, and
        /// 2, 4, 6, 7, 10, 13, 15 and 17 are where the eight configured registers start. Each gap
        /// equals the previous register's size, e.g. 7 to 10 for a 3-byte register. Unknown
        /// addresses give -1.
        /// </summary>
        private static int GetRegisterOffset(ushort address)
        {
            switch (address)
            {
                case 0x0808 /* 2056 */: return 0;
                case 0x081c /* 2076 */: return 2;
                case 0x081e /* 2078 */: return 4;
                case 0x081f /* 2079 */: return 6;
                case 0x0820 /* 2080 */: return 7;
                case 0x0821 /* 2081 */: return 10;
                case 0x0822 /* 2082 */: return 13;
                case 0x0824 /* 2084 */: return 15;
                case 0x0827 /* 2087 */: return 17;

                default: return -1;

            }
        }

        /// <summary>
        /// Definition table entry.
        /// </summary>
        private class DefinitionTableEntry
        {
            /// <summary>
            /// Address field.
            /// </summary>
            public UInt16 Address;

            /// <summary>
            /// Block id field.
            /// </summary>
            public byte BlockId;

            /// <summary>
            /// Channel id field.
            /// </summary>
            public byte ChannelId;

            /// <summary>
            /// Entry size field.
            /// </summary>
            public UInt16 Size;

            /// <summary>
            /// Write entry to the given writer.
            /// </summary>
            /// <param name="writer">Binary writer.</param>
            /// <param name="crc">Current crc value.</param>
            /// <returns>Updated crc value.</returns>
            public UInt16 Write(BinaryWriter writer, UInt16 crc)
            {
                // Fields are written as block id, channel id, address, size, giving the 6-byte
                // layout described by DefinitionTableEntrySize and the byte-offset constants. Each
                // value is folded into the running CRC right after it is written, so the CRC
                // covers the same values in the same order.
                writer.Write(this.BlockId);
                crc = CRC16.Compute(crc, new byte[] { this.BlockId });

                writer.Write(this.ChannelId);
                crc = CRC16.Compute(crc, new byte[] { this.ChannelId });

                // BinaryWriter stores the UInt16 as two little-endian bytes.
                writer.Write(this.Address);
                crc = CRC16.Compute(crc, new ushort[] { this.Address });

                writer.Write(this.Size);
                crc = CRC16.Compute(crc, new ushort[] { this.Size });

                return crc;
            }
        }

        /// <summary>
        /// May be null; then Info, Warn, Error and Trace do nothing.
        /// </summary>
        private readonly ILogWriterManager m_LogManager;

        /// <summary>
        /// Address here is an index into the list of bytes parsed from the registers section, not a
        /// device register address, and Size is how many consecutive bytes to copy. The sizes add
        /// up to 17, which with the two leading zero bytes fills the 19-byte area. Indexes 2, 14,
        /// 15 and 18 to 21 are skipped, and the highest index read is 23, so the section must
        /// provide at least 24 values.
        /// </summary>
        private readonly Dictionary<RegistersDescription, RegistersProperties> m_R3HardwareConfiguration = new Dictionary<RegistersDescription, RegistersProperties>
        {
        { RegistersDescription.DSP_CORE_CONTROL, new RegistersProperties { Address = 0, Size = 2 } },
        { RegistersDescription.SERIAL_OUTPUT_CONTROL, new RegistersProperties { Address = 3, Size = 2 } },
        { RegistersDescription.SERIAL_INPUT_CONTROL, new RegistersProperties { Address = 5, Size = 1 } },
        { RegistersDescription.MP_PIN_CONFIG_0, new RegistersProperties { Address = 6, Size = 3 } },
        { RegistersDescription.MP_PIN_CONFIG_1, new RegistersProperties { Address = 9, Size = 3 } },
        { RegistersDescription.AUX_ADC_CONTROL, new RegistersProperties { Address = 12, Size = 2 } },
        { RegistersDescription.AUX_ADC_ENABLE, new RegistersProperties { Address = 16, Size = 2 } },
        { RegistersDescription.DAC_SETUP, new RegistersProperties { Address = 22, Size = 2 } }
    };

        /// <summary>
        /// Per-instance parsing state, defaulting to the v3_04 layout. Build(info, folderPath,
        /// version) overwrites it on every call, and Build(folderPath, info, writer) uses whatever
        /// the last such call left. The pattern field can use the static table declared further
        /// down because static initializers finish before any instance is constructed.
        /// </summary>
        string PROGRAM_START_LINE = PROGRAM_START_LINE_SS304;
        string PARAMETERS_START_LINE = PARAMETERS_START_LINE_SS304;
        string REGISTERS_START_LINE = REGISTERS_START_LINE_SS304;
        Tuple<string, DSPProcessingBlocks>[] m_ParametersPatterns = m_ParametersNameRegularExpressions;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="logManager">The log manager</param>
        public Builder(ILogWriterManager logManager = null)
        {
            m_LogManager = logManager;
        }


        /// <summary>
        /// Copies one array section from the reader into the writer, chaining the CRC, and makes it
        /// take exactly requiredSize bytes. Bytes are gathered in a buffer that is flushed when
        /// full, just before the next byte is stored; then the partial tail is flushed and the rest
        /// is padded with zeros. Example with the default 1024-byte buffer and 2500 parsed bytes
        /// for the 5120-byte program area: two full flushes, a 452-byte tail, then 2620 zero bytes.
        /// More than requiredSize bytes throws InvalidOperationException after the parsed bytes
        /// have been written.
        /// </summary>
        private UInt16 WriteSection(string name, TextReader reader, BinaryWriter writer, string sectionStart, string sectionEnd, int requiredSize, UInt16 crc, int bufferSize = 1024)
        {
            int writtenBytesCount = 0;
            int index = 0;
            byte[] buffer = new byte[bufferSize];

            foreach (byte value in ReadBinaryValuesFromText(reader, sectionStart, sectionEnd))
            {
                if (index == buffer.Length)
                {
                    writer.Write(buffer, 0, buffer.Length);
                    index = 0;

                    // The CRC is updated over the whole buffer only when it is flushed, so bytes
                    // are folded in the same order they reach the writer.
                    crc = CRC16.Compute(crc, buffer);
                }

                buffer[index] = value;
                ++index;
                ++writtenBytesCount;
            }

            if (index > 0)
            {
                writer.Write(buffer, 0, index);
                // Only the first index bytes of the buffer are current; the rest still holds data
                // from an earlier flush and must not be written or checksummed.
                crc = CRC16.Compute(crc, buffer, 0, index);
            }

            // Zero means the section filled its area exactly and no padding is written.
            int fillerCount = requiredSize - writtenBytesCount;
            if (fillerCount > 0)
            {
                byte[] filler = new byte[fillerCount];
                writer.Write(filler);
                crc = CRC16.Compute(crc, filler);

                Trace("Padding {0}: {1} bytes", name, fillerCount);

                writtenBytesCount += fillerCount;
            }
            else if (fillerCount < 0)
            {
                throw new InvalidOperationException(string.Format("Invalid section size: {0} bytes (Expected: {1} bytes)", writtenBytesCount, requiredSize));
            }

            Trace("{0}: {1} bytes [{2} bytes free] {{{3}}}", name, writtenBytesCount, fillerCount, crc);

            return crc;
        }

        /// <summary>
        /// The call order here defines the header layout; reordering these calls moves fields
        /// within the image and changes the CRC.
        /// </summary>
        private UInt16 WriteHeader(PresetInfo info, BinaryWriter writer, UInt16 crc)
        {
            crc = WriteVersion(writer, crc);
            crc = WriteProductInfo("Base Info", info.BaseInfo, writer, crc);
            crc = WriteProductInfo("Vendor Info", info.VendorInfo, writer, crc);
            crc = WritePresetName(info.Name, writer, crc);

            byte[] free = new byte[HEADER_FREE_AREA_SIZE];
            writer.Write(free);
            crc = CRC16.Compute(crc, free);

            Trace("Header: {0} bytes [{1} bytes free] {{{2}}}", HEADER_AREA_SIZE, HEADER_FREE_AREA_SIZE, crc);

            return crc;
        }

        /// <summary>
        /// Writes a constant ASCII version text into the VERSION_AREA_SIZE-byte field through the
        /// project's writer overload, which takes the area size and returns the updated CRC.
        /// </summary>
        private UInt16 WriteVersion(BinaryWriter writer, UInt16 crc)
        {
            byte[] buffer = Encoding.ASCII.GetBytes("AP v1.0.0.0");

            crc = writer.Write(buffer, 0, buffer.Length, VERSION_AREA_SIZE, 0, crc);

            Trace("Version: {0} bytes [{1}] {{{2}}}", VERSION_AREA_SIZE, HEADER_FREE_AREA_SIZE, crc);

            return crc;
        }

        /// <summary>
        /// Scans program-file lines for the model define and writes the matching two-byte id. The
        /// first line with the define and a quoted name decides: an unknown name throws at once,
        /// and if no line qualifies the reader reaches its end and the method throws. The lines
        /// read here are consumed, so the define must come before the program section that
        /// WriteProgram reads next from the same reader.
        /// </summary>
        private UInt16 WriteDSPModel(TextReader reader, BinaryWriter writer, UInt16 crc)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int index = line.IndexOf(DSP_MODEL_HEADER);
                if (index >= 0)
                {
                    // A define line with no quoted text, or with only an opening quote, is skipped
                    // and the scan goes on.
                    int start = line.IndexOf('\"', index + DSP_MODEL_HEADER.Length);
                    if (start > 0)
                    {
                        int end = line.IndexOf('\"', start + 1);
                        if (end > start)
                        {
                            string model = line.Substring(start + 1, end - start - 1).Trim();

                            if (TryGetDSPModelId(model, out ushort id))
                            {
                                writer.Write(id);
                                crc = CRC16.Compute(crc, new ushort[] { id });

                                Trace("DSP Model: {0} bytes [{1} -> {2}] {{{3}}}", DSP_MODEL_AREA_SIZE, model, id, crc);

                                return crc;
                            }
                            else
                            {
                                throw new InvalidOperationException(string.Format("Unsupported DSP model '{0}'", model));
                            }
                        }
                    }
                }
            }

            throw new InvalidOperationException("Unable to retrieve DSP model");
        }

        /// <summary>
        /// Joins manufacturer, family and model with | into ASCII text for a
        /// PRODUCT_INFO_AREA_SIZE-byte field; Encoding.ASCII turns non-ASCII characters into ?. A
        /// null member prints as empty text through AppendFormat, but info itself must not be null.
        /// Text longer than 50 bytes is only reported by a trace and is still handed to the writer
        /// overload with the 50-byte area size; the trace shows the first 50 bytes.
        /// </summary>
        private UInt16 WriteProductInfo(string name, ProductInfo info, BinaryWriter writer, UInt16 crc)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}|{1}|{2}", info.Manufacturer, info.Family, info.Model);

            byte[] buffer = Encoding.ASCII.GetBytes(sb.ToString());
            if (buffer.Length > PRODUCT_INFO_AREA_SIZE)
            {
                Trace("Product info too long: {0} bytes (Max: {1} bytes) [TRUNCATED]", buffer.Length, PRODUCT_INFO_AREA_SIZE);
            }

            crc = writer.Write(buffer, 0, buffer.Length, PRODUCT_INFO_AREA_SIZE, 0, crc);

            Trace("{0}: {1} bytes [{2}] {{{3}}}", name, PRODUCT_INFO_AREA_SIZE, Encoding.ASCII.GetString(buffer, 0, Math.Min(buffer.Length, PRODUCT_INFO_AREA_SIZE)), crc);

            return crc;
        }

        /// <summary>
        /// Uses the same scheme as WriteProductInfo for the preset name in a 30-byte field. A null
        /// name makes Encoding.ASCII.GetBytes throw.
        /// </summary>
        private UInt16 WritePresetName(string name, BinaryWriter writer, UInt16 crc)
        {
            byte[] buffer = Encoding.ASCII.GetBytes(name);
            if (buffer.Length > PRESET_NAME_AREA_SIZE)
            {
                Trace("Preset name too long: {0} bytes (Max: {1} bytes) [TRUNCATED]", buffer.Length, PRESET_NAME_AREA_SIZE);
            }


            crc = writer.Write(buffer, 0, buffer.Length, PRESET_NAME_AREA_SIZE, 0, crc);

            Trace("Preset Name: {0} bytes [{1}] {{{2}}}", PRESET_NAME_AREA_SIZE, Encoding.ASCII.GetString(buffer, 0, Math.Min(buffer.Length, PRESET_NAME_AREA_SIZE)), crc);

            return crc;
        }

        /// <summary>
        /// Reads the program array from the current reader position into PROGRAM_AREA_SIZE bytes.
        /// The start line it looks for depends on the export version set by Build.
        /// </summary>
        private UInt16 WriteProgram(TextReader reader, BinaryWriter writer, UInt16 crc)
        {
            return WriteSection("DSP Program", reader, writer, PROGRAM_START_LINE, PROGRAM_END_LINE, PROGRAM_AREA_SIZE, crc);
        }

        /// <summary>
        /// Continues on the same reader after the program section, so the parameter array must
        /// follow it in the file; fills PARAMETERS_AREA_SIZE bytes.
        /// </summary>
        private UInt16 WriteParameters(TextReader reader, BinaryWriter writer, UInt16 crc)
        {
            return WriteSection("DSP Parameters", reader, writer, PARAMETERS_START_LINE, PARAMETERS_END_LINE, PARAMETERS_AREA_SIZE, crc);
        }

        /// <summary>
        /// Builds the 19-byte registers area from two zero bytes followed by slices of the parsed
        /// register bytes, chosen by m_R3HardwareConfiguration. Unlike WriteSection it reads the
        /// whole section into a list first, because slices are taken by index rather than in stream
        /// order. Fewer than 24 parsed values make the list indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private UInt16 WriteRegisters(TextReader reader, BinaryWriter writer, UInt16 crc)
        {
            int index = 2;
            List<byte> registerValues = ReadBinaryValuesFromText(reader, REGISTERS_START_LINE, REGISTERS_END_LINE).ToList();
            byte[] buffer = new byte[REGISTERS_AREA_SIZE];
            buffer[0] = 0;
            buffer[1] = 0;

            // Slices land one after another in the order the dictionary enumerates its entries.
            // Example: DSP_CORE_CONTROL copies values 0-1 to buffer bytes 2-3,
            // SERIAL_OUTPUT_CONTROL copies values 3-4 to bytes 4-5, and DAC_SETUP ends by copying
            // values 22-23 to bytes 17-18.
            foreach (var pair in m_R3HardwareConfiguration)
            {
                int start = pair.Value.Address;
                int size = pair.Value.Size;

                for (int i = start; i < start + size; ++i)
                {
                    buffer[index] = registerValues[i];
                    ++index;
                }
            }

            writer.Write(buffer);
            crc = CRC16.Compute(crc, buffer);


            Trace("DSP Registers: {0} bytes [{1}] {{{2}}}", REGISTERS_AREA_SIZE, REGISTERS_COUNT, crc);

            return crc;
        }


        /// <summary>
        /// Finds the three export headers in a folder by file-name suffix. A path that fails the
        /// project's validity check or doesn't exist returns false with no trace. Only *.h files
        /// are examined; for each role the first file enumerated wins, and later matches are traced
        /// as duplicates. Errors while reading one name or the whole listing are traced, and files
        /// found before the error still count. All three must be found for true; otherwise each
        /// missing role is traced.
        /// </summary>
        private bool TryGetPresetFiles(string folderPath, [NotNullWhen(true)] out PresetFiles? presetFiles)
        {
            if (DalroVio.IO.Path.IsValid(folderPath) && System.IO.Directory.Exists(folderPath))
            {
                string? programFilePath = null;
                string? parametersFilePath = null;
                string? registersFilePath = null;

                try
                {
                    foreach (string file in System.IO.Directory.EnumerateFiles(folderPath, "*.h"))
                    {
                        try
                        {
                            string name = System.IO.Path.GetFileNameWithoutExtension(file);
                            if (name != null)
                            {
                                if (name.EndsWith(PROGRAM_FILE_SUFFIX))
                                {
                                    if (programFilePath != null)
                                    {
                                        Trace("Duplicated program file path '{0}'", file);
                                    }
                                    else
                                    {
                                        programFilePath = file;
                                    }
                                }
                                else if (name.EndsWith(PARAMETERS_FILE_SUFFIX))
                                {
                                    if (parametersFilePath != null)
                                    {
                                        Trace("Duplicated parameters file path '{0}'", file);
                                    }
                                    else
                                    {
                                        parametersFilePath = file;
                                    }
                                }
                                else if (name.EndsWith(REGISTERS_FILE_SUFFIX))
                                {
                                    if (registersFilePath != null)
                                    {
                                        Trace("Duplicated registers file path '{0}'", file);
                                    }
                                    else
                                    {
                                        registersFilePath = file;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace("Unable to process file '{0}'\n{1}", file, ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace("Unable to process folder '{0}'\n{1}", folderPath, ex);
                }

                if (programFilePath != null && parametersFilePath != null && registersFilePath != null)
                {
                    presetFiles = new PresetFiles(programFilePath, parametersFilePath, registersFilePath);
                    return true;
                }

                if (programFilePath == null)
                {
                    Trace("Unable to find program file into '{0}'", folderPath);
                }

                if (parametersFilePath == null)
                {
                    Trace("Unable to find parameters file into '{0}'", folderPath);
                }

                if (registersFilePath == null)
                {
                    Trace("Unable to find registers file into '{0}'", folderPath);
                }
            }

            presetFiles = null;
            return false;
        }

        /// <summary>
        /// Pairs each regex with the block id stored in definition-table entries. In
        /// WriteDefinitionTable, channel becomes the channel id when it is a number, type picks how
        /// UpdateTable reads the field (ADDR, COUNT, VALUE or SPECIAL), and value captures the rest
        /// of the line after the type. main_block and sub_block go to the trace, and sub_block also
        /// steers the COUNT and VALUE handling. Several patterns can share a block id, such as an
        /// equalizer's COUNT and ADDR lines, and these merge into one entry. Order matters, since
        /// the first pattern that matches a line is used.
        /// </summary>
        static readonly Tuple<string, DSPProcessingBlocks>[] m_ParametersNameRegularExpressions = new Tuple<string, DSPProcessingBlocks>[]{
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>OUTPUTPROC)_(?<channel>[^_]+)_(?<sub_block>OUTEQ)_([^_]+)_(?<type>COUNT)(?<value>.*)",
                    DSPProcessingBlocks.OUTPUT_EQUALIZER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>OUTPUTPROC)_(?<channel>[^_]+)_(?<sub_block>OUTEQ)_([^_]+)_ALG0_STAGE0_B0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.OUTPUT_EQUALIZER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>OUTPUTPROC)_(?<channel>[^_]+)_(?<sub_block>DELAY[1-9][0-9]*)_([^_]+)_DELAYAMT_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.OUTPUT_DELAY_ADDR),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>OUTPUTPROC)_(?<channel>[^_]+)_(?<sub_block>DELAY[1-9][0-9]*)_([^_]+)_DELAYAMT_(?<type>VALUE)(?<value>.*)",
                    DSPProcessingBlocks.OUTPUT_DELAY_ADDR),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>OUTPUTPROC)_(?<channel>[^_]+)_(?<sub_block>GAINCH)_([^_]+)_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.OUTPUT_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>INPUTPROC)_(?<channel>[^_]+)_(?<sub_block>INEQ)_([^_]+)_(?<type>COUNT)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_EQUALIZER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>INPUTPROC)_(?<channel>[^_]+)_(?<sub_block>INEQ)_([^_]+)_ALG0_STAGE0_B0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_EQUALIZER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>INPUTPROC)_(?<channel>[^_]+)_(?<sub_block>DELAY[1-9][0-9]*)_([^_]+)_DELAYAMT_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_DELAY_ADDR),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>INPUTPROC)_(?<channel>[^_]+)_(?<sub_block>DELAY[1-9][0-9]*)_([^_]+)_DELAYAMT_(?<type>VALUE)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_DELAY_ADDR),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>INPUTPROC)_(?<channel>[^_]+)_(?<sub_block>INGAIN)_([^_]+)_ALG0_TARGET_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>RMSLIMITER)_(?<channel>[^_]+)_(?<sub_block>PREGAIN)_ALG0_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.RMS_PRE_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>RMSLIMITER)_(?<channel>[^_]+)_(?<sub_block>POSTGAIN)_ALG0_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.RMS_POST_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>RMSLIMITER)_(?<channel>[^_]+)_(?<sub_block>RMSLIMITER)_ALG0_MONNOPOSGAIN([1-4])0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.RMS_MONO_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>FDLIMITER)_(?<channel>[^_]+)_(?<sub_block>PREGAIN)_ALG0_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.FD_PRE_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>FDLIMITER)_(?<channel>[^_]+)_(?<sub_block>POSTGAIN)_ALG0_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.FD_POST_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>FDLIMITER)_(?<channel>[^_]+)_(?<sub_block>RMSLIMITER)_ALG0_MONNOPOSGAIN([1-4])0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.FD_RMS_MONO_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>FDLIMITER)_(?<channel>[^_]+)_(?<sub_block>PREEQ)_([^_]+)_(?<type>COUNT)(?<value>.*)",
                    DSPProcessingBlocks.FD_PRE_EQUALIZER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>FDLIMITER)_(?<channel>[^_]+)_(?<sub_block>PREEQ)_([^_]+)_ALG0_STAGE0_B0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.FD_PRE_EQUALIZER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>FDLIMITER)_(?<channel>[^_]+)_(?<sub_block>POSTEQ)_([^_]+)_(?<type>COUNT)(?<value>.*)",
                    DSPProcessingBlocks.FD_POST_EQUALIZER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>FDLIMITER)_(?<channel>[^_]+)_(?<sub_block>POSTEQ)_([^_]+)_ALG0_STAGE0_B0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.FD_POST_EQUALIZER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PEAKLIMITER)_(?<channel>[^_]+)_(?<sub_block>PREGAIN)_ALG0_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.PEAK_PRE_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PEAKLIMITER)_(?<channel>[^_]+)_(?<sub_block>POSTGAIN)_ALG0_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.PEAK_POST_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PEAKLIMITER)_(?<channel>[^_]+)_(?<sub_block>COMPRESSOR)_ALG0_GAINTABLE0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.PEAK_COMPRESSOR),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>MONOMIX)_(?<sub_block>MONOMIX13)_ALG0_STAGE0_MONOSWITCHNOSLEW_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.CROSSOVER_2_1),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>MONOMIX)_(?<sub_block>MONOMIX24)_ALG0_STAGE0_MONOSWITCHNOSLEW_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.CROSSOVER_2_2),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>MUTELED)(?<channel>[^_]+)_DCIALG([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.LED_MUTE),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>STEREO_INPUT)_GAIN1TO1_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_ROUTER_11),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>STEREO_INPUT)_GAIN1TO2_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_ROUTER_12),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>STEREO_INPUT)_GAIN2TO1_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_ROUTER_21),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>STEREO_INPUT)_GAIN2TO2_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_ROUTER_22),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>TF)(?<channel>[^_]+)_ALG0_VAL1_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.TF_CONTROL),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>TF)(?<channel>[^_]+)_ALG0_VAL0_VALUES\s+SIGMASTUDIOTYPE_(?<type>SPECIAL)[(](?<value>.*)[)]",
                    DSPProcessingBlocks.TF_CONTROL),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>CLIPADC)(?<channel>[^_]+)_ALG0_VAL1_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.INPUT_LIMITER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>CLIPADC)(?<channel>[^_]+)_ALG0_VAL0_VALUES\s+SIGMASTUDIOTYPE_(?<type>SPECIAL)[(](?<value>.*)[)]",
                    DSPProcessingBlocks.INPUT_LIMITER),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVOUT)_(?<channel>[^_]+)_READALARM_ALG0_VAL1_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_ALARM),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVOUT)_(?<channel>[^_]+)_READALARM_ALG0_VAL0_VALUES\s+SIGMASTUDIOTYPE_(?<type>SPECIAL)[(](?<value>.*)[)]",
                    DSPProcessingBlocks.POWER_TEST_ALARM),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVOUT)_(?<channel>[^_]+)_READMEASURE_ALG0_VAL1_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_MEASURE),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVOUT)_(?<channel>[^_]+)_READMEASURE_ALG0_VAL0_VALUES\s+SIGMASTUDIOTYPE_(?<type>SPECIAL)[(](?<value>.*)[)]",
                    DSPProcessingBlocks.POWER_TEST_MEASURE),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVOUT)_(?<channel>[^_]+)_PT_RANGE_ALG0_TOLALG[1-9][0-9]LOWER0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_RANGE),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVOUT)_(?<channel>[^_]+)_PT_BP_FILTER_ALG0_STAGE0_B0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_FILTER_ALARM),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVIN)_(?<channel>[^_]+)_READALARM_ALG0_VAL1_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_ALARM_IN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVIN)_(?<channel>[^_]+)_READALARM_ALG0_VAL0_VALUES\s+SIGMASTUDIOTYPE_(?<type>SPECIAL)[(](?<value>.*)[)]",
                    DSPProcessingBlocks.POWER_TEST_ALARM_IN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVIN)_(?<channel>[^_]+)_READMEASURE_ALG0_VAL1_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_MEASURE_IN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVIN)_(?<channel>[^_]+)_READMEASURE_ALG0_VAL0_VALUES\s+SIGMASTUDIOTYPE_(?<type>SPECIAL)[(](?<value>.*)[)]",
                    DSPProcessingBlocks.POWER_TEST_MEASURE_IN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVIN)_(?<channel>[^_]+)_PT_RANGE_ALG0_TOLALG[1-9][0-9]LOWER0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_RANGE_IN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTVIN)_(?<channel>[^_]+)_PT_BP_FILTER_ALG0_STAGE0_B0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_FILTER_ALARM_IN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTIOUT)_(?<channel>[^_]+)_READALARM_ALG0_VAL1_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_ALARM_IO),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTIOUT)_(?<channel>[^_]+)_READALARM_ALG0_VAL0_VALUES\s+SIGMASTUDIOTYPE_(?<type>SPECIAL)[(](?<value>.*)[)]",
                    DSPProcessingBlocks.POWER_TEST_ALARM_IO),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTIOUT)_(?<channel>[^_]+)_READMEASURE_ALG0_VAL1_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_MEASURE_IO),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTIOUT)_(?<channel>[^_]+)_READMEASURE_ALG0_VAL0_VALUES\s+SIGMASTUDIOTYPE_(?<type>SPECIAL)[(](?<value>.*)[)]",
                    DSPProcessingBlocks.POWER_TEST_MEASURE_IO),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTIOUT)_(?<channel>[^_]+)_PT_RANGE_ALG0_TOLALG[1-9][0-9]LOWER0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_RANGE_IO),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>PTDETECTIOUT)_(?<channel>[^_]+)_PT_BP_FILTER_ALG0_STAGE0_B0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.POWER_TEST_FILTER_ALARM_IO),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>TONEGENERATOR)_ALG0_INCREMENT_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.GENERATOR_FREQUENCY),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>DAMPING)_(?<channel>[^_]+)_DAMPING_GAIN_ALG0_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.LOW_IMPEDANCE_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>OUTPUTPROC)_(?<channel>[^_]+)_(?<sub_block>FIR)_([^_]+)_(?<type>COUNT)(?<value>.*)",
                    DSPProcessingBlocks.FIR_CONTROL),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>OUTPUTPROC)_(?<channel>[^_]+)_FIR_([^_]+)_ALG0_FIRALG([^_]+)FIRCOEFF_00_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.FIR_CONTROL),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>MUTEOUT)_(?<channel>[^_]+)_GAIN1940ALGNS([^_]+)_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.MUTE_DSP),
        };

        /// <summary>
        /// v3_10 variants. Build puts each one in place of the v3_04 pattern with the same block
        /// id; here these are the two limiter mono-gain address patterns.
        /// </summary>
        static readonly Tuple<string, DSPProcessingBlocks>[] m_ParametersNameRegularExpressions_310 = new Tuple<string, DSPProcessingBlocks>[]{
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>FDLIMITER)_(?<channel>[^_]+)_(?<sub_block>RMSLIMITER)_ALG0_MONONOPOSTGAIN([1-4])0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.FD_RMS_MONO_GAIN),
                new Tuple<string, DSPProcessingBlocks>(
                    @"MOD_(?<main_block>RMSLIMITER)_(?<channel>[^_]+)_(?<sub_block>RMSLIMITER)_ALG0_MONONOPOSTGAIN([1-4])0_(?<type>ADDR)(?<value>.*)",
                    DSPProcessingBlocks.RMS_MONO_GAIN),
        };

        /// <summary>
        /// Turns #define lines of the parameters file into a definition table. The table has one
        /// 6-byte entry per (block id, channel id) pair after a version byte and is zero-padded to
        /// DEFINITION_TABLE_AREA_SIZE. Each line is tried against the active pattern set, and only
        /// the first match is applied. The size check runs before anything is written, so an
        /// oversized table throws without touching the writer.
        /// </summary>
        private UInt16 WriteDefinitionTable(TextReader reader, BinaryWriter writer, UInt16 crc)
        {
            Dictionary<int, DefinitionTableEntry> table = new Dictionary<int, DefinitionTableEntry>();

            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith(DEFINITION_HEADER))
                {
                    foreach (var regExpInfo in m_ParametersPatterns)
                    {
                        // Regex.Match is not anchored, so a pattern can match anywhere in the
                        // line. The value group takes everything after the type keyword: "..._ADDR
                        // 42" gives "   42", which is trimmed to "42".
                        var match = Regex.Match(line, regExpInfo.Item1);
                        if (match.Success)
                        {
                            var mainBlock = match.Groups["main_block"];
                            var channel = match.Groups["channel"];
                            var subBlock = match.Groups["sub_block"];
                            var type = match.Groups["type"];
                            var value = match.Groups["value"];

                            string trimmedSubBlock = subBlock.Value.Trim();
                            string trimmedValue = value.Value.Trim();

                            // Delay sub-blocks are named DELAY followed by a number, such as
                            // DELAY48, and are collapsed to DELAY. For a VALUE line the number
                            // from the name replaces the captured value, so DELAY48 gives a delay
                            // of 48 whatever the value text says.
                            if (trimmedSubBlock.Contains("DELAY"))//delay control is a little diferent from others
                            {
                                trimmedSubBlock = "DELAY";
                                if (type.Value.Contains("VALUE"))
                                {
                                    trimmedValue = subBlock.ToString().Replace("DELAY", string.Empty);
                                }
                            }

                            // A missing channel group, non-numeric channel text or a number above
                            // 255 all give channel 0.
                            if (!byte.TryParse(channel.Value, out byte channelId))
                            {
                                channelId = 0x00;
                            }

                            // The cast keeps only the low 8 bits of the enum value as the block
                            // id.
                            UpdateTable(table, mainBlock.Value.Trim(), trimmedSubBlock, type.Value.Trim(), trimmedValue, (byte)regExpInfo.Item2, channelId);
                            // Stops at the first matching pattern, so a line updates at most one
                            // entry once.
                            break;
                        }
                    }
                }
            }

            // One version byte plus 6 bytes per entry: 85 entries give 511 bytes and fit, while 86
            // give 517 and throw.
            int entrySize = table.Values.Count * DefinitionTableEntrySize + 1;
            if (entrySize > DEFINITION_TABLE_AREA_SIZE)
            {
                throw new InvalidOperationException(string.Format("Definition Table too long: {0} bytes (Expected: {1} bytes)", entrySize, DEFINITION_TABLE_AREA_SIZE));
            }

            writer.Write(DefinitionTableVersion);
            crc = CRC16.Compute(crc, new byte[] { DefinitionTableVersion });

            // Entries are written in dictionary enumeration order, and each call returns the CRC
            // updated with that entry's six bytes.
            crc = table.Values.Aggregate(crc, (current, entry) =>
            {
                return entry.Write(writer, current);
            });

            // Example: 40 entries take 241 bytes, so 271 zero bytes complete the 512-byte area.
            if (entrySize < DEFINITION_TABLE_AREA_SIZE)
            {
                byte[] buffer = new byte[DEFINITION_TABLE_AREA_SIZE - entrySize];
                writer.Write(buffer);

                crc = CRC16.Compute(crc, buffer);
            }

            Trace("Def Table: {0} bytes [{1} bytes free] {{{2}}}", DEFINITION_TABLE_AREA_SIZE, DEFINITION_TABLE_AREA_SIZE - entrySize, crc);

            return crc;
        }

        /// <summary>
        /// Finds or creates the entry for a block and channel, then sets one field from a matched
        /// define. The key puts the block id in the top byte and the channel in the low byte, so
        /// block 3 channel 2 gives 0x03000002 and each pair gets its own entry. Later lines for the
        /// same pair overwrite fields set earlier. The entry is added before the value is checked,
        /// so a line whose value fails to parse still leaves an entry with zero fields in the
        /// table.
        /// </summary>
        private void UpdateTable(IDictionary<int, DefinitionTableEntry> table, string mainBlock, string subBlock, string type, string value, byte blockId, byte channelId)
        {
            int key = (blockId << 0x18) | channelId;
            if (!table.TryGetValue(key, out DefinitionTableEntry entry))
            {
                table[key] = entry = new DefinitionTableEntry { BlockId = blockId, ChannelId = channelId };
            }

            Trace("{0} {1} {2}: {3} [{4}]", mainBlock, subBlock, type, value, channelId);

            // ADDR values are parsed as decimal; an unparsable value keeps the previous address
            // and is traced.
            if (string.Equals(type, "ADDR"))
            {
                if (UInt16.TryParse(value.Trim(), out ushort address))
                {
                    entry.Address = address;
                }
                else
                {
                    Trace("Unable to decode address: {0}", value);
                }
            }
            else if (string.Equals(type, "COUNT"))
            {
                if (!UInt16.TryParse(value.Trim(), out ushort size))
                {
                    Trace("Unable to decode {0}.{1} size: {2}", mainBlock, subBlock, value);
                    return;
                }

                // Equalizer counts are divided by 5 with integer division, so 25 and 27 both give
                // 5. FIR counts are kept as they are, and COUNT for any other sub-block changes
                // nothing.
                if (string.Equals(subBlock, "OUTEQ") || string.Equals(subBlock, "INEQ") || string.Equals(subBlock, "PREEQ") || string.Equals(subBlock, "POSTEQ"))
                {
                    entry.Size = (UInt16)(size / 5);
                }
                else if (string.Equals(subBlock, "FIR"))
                {
                    entry.Size = size;
                }
            }
            else if (string.Equals(type, "VALUE"))
            {
                // Only delay blocks take a VALUE, and their size is the number taken from the
                // sub-block name in WriteDefinitionTable. A parse failure leaves the size
                // unchanged without a trace.
                if (string.Equals(subBlock, "DELAY"))
                {
                    if (UInt16.TryParse(value, out ushort delay))
                    {
                        entry.Size = delay;
                    }
                }
                else
                {
                    Trace("Unsupported field for block {0}.{1}: {2}", mainBlock, subBlock, type);
                }
            }
            else if (string.Equals(type, "SPECIAL"))
            {
                // The text between the parentheses is parsed as base 16, e.g. 1F gives 31. Unlike
                // the other branches, a bad value throws FormatException or OverflowException and
                // stops the build.
                entry.Size = Convert.ToUInt16(value, 16);
            }
            else if (string.Equals(type, "CONVERT"))
            {
                // The decimal value is divided by 1000 and cast, e.g. 48000 gives 48. An
                // unparsable value throws.
                UInt32 size = Convert.ToUInt32(value);
                entry.Size = (UInt16)(size / 1000);
            }
            else
            {
                Trace("Unsupported field for block {0}.{1}: {2}", mainBlock, subBlock, type);
            }
        }

        /// <summary>
        /// Fills the UI parameters area with 1536 zero bytes, the same count as
        /// UI_PARAMETERS_AREA_SIZE, and folds them into the CRC. The reader is never read, and
        /// Build passes null.
        /// </summary>
        private UInt16 WriteUIParameters(TextReader reader, BinaryWriter writer, UInt16 crc)
        {

            byte[] buffer = new byte[1536];
            writer.Write(buffer);
            crc = CRC16.Compute(crc, buffer);

            Trace("UI Parameters: {0} bytes [{1} bytes free] {{{2}}}", UI_PARAMETERS_AREA_SIZE, UI_PARAMETERS_AREA_SIZE, crc);

            return crc;
        }

        /// <summary>
        /// Appends the running CRC as the last two bytes. It covers every byte written before it,
        /// starting from the zero seed set in Build, and does not include itself.
        /// </summary>
        private void WriteCRC(BinaryWriter writer, UInt16 crc)
        {
            writer.Write(crc);
            Trace("CRC: {0} bytes {{{1}}}", 2, crc);
        }


        /// <summary>
        /// Write an info log.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">Optional parameters.</param>
        protected void Info(string format, params object[] args)
        {
            // With ?. the string.Format call is skipped entirely when no log manager is set.
            // Formatting then costs nothing, and a format/argument mismatch only surfaces once
            // logging is enabled.
            var logManager = m_LogManager;
            logManager?.Write(LogMessageType.Information, string.Format(format, args));
        }

        /// <summary>
        /// Write an warning log.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">Optional parameters.</param>
        protected void Warn(string format, params object[] args)
        {
            var logManager = m_LogManager;
            logManager?.Write(LogMessageType.Warning, string.Format(format, args));
        }

        /// <summary>
        /// Write an error log.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">Optional parameters.</param>
        protected void Error(string format, params object[] args)
        {
            var logManager = m_LogManager;
            logManager?.Write(LogMessageType.Error, string.Format(format, args));
        }

        /// <summary>
        /// Write a trace log.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">Optional parameters.</param>
        protected void Trace(string format, params object[] args)
        {
            // Every build step reports its area size, free bytes and running CRC through this
            // method.
            var logManager = m_LogManager;
            logManager?.Write(LogMessageType.Trace, string.Format(format, args));
        }

        /// <summary>
        /// Build the preset in the given folder using the provided info.
        /// </summary>
        /// <param name="info">Additional preset informations.</param>
        /// <param name="folderPath">Folder containing preset file.</param>
        /// <param name="sigmaStudioVersion">Version of the tool that exported the preset files.</param>
        /// <returns>Preset binary data, or an empty array when the preset files are not found.</returns>
        public byte[] Build(PresetInfo info, string folderPath, SigmaStudioVersion sigmaStudioVersion)
        {

            // Sets the instance state that the section readers and WriteDefinitionTable read
            // later. A value that is neither v3_04 nor v3_10 leaves whatever the previous call
            // set.
            if (sigmaStudioVersion == SigmaStudioVersion.v3_04)
            {
                this.PROGRAM_START_LINE = PROGRAM_START_LINE_SS304;
                this.PARAMETERS_START_LINE = PARAMETERS_START_LINE_SS304;
                this.REGISTERS_START_LINE = REGISTERS_START_LINE_SS304;
                m_ParametersPatterns = m_ParametersNameRegularExpressions;
            }
            else if (sigmaStudioVersion == SigmaStudioVersion.v3_10) {
                this.PROGRAM_START_LINE = PROGRAM_START_LINE_SS310;
                this.PARAMETERS_START_LINE = PARAMETERS_START_LINE_SS310;
                this.REGISTERS_START_LINE = REGISTERS_START_LINE_SS310;
                // The replacement is written into a copy of the shared pattern array, so later
                // v3.04 builds still match the v3.04 patterns. Each pattern is swapped for the
                // first v3.10 pattern with the same block id.
                var patterns = (Tuple<string, DSPProcessingBlocks>[])m_ParametersNameRegularExpressions.Clone();
                for (int i = 0; i < patterns.Count(); i++) {
                    var parametersNameRegularExpression = patterns[i];
                    // FirstOrDefault gives null when no v3_10 pattern shares the block id, and
                    // that pattern then stays unchanged.
                    var replacement = m_ParametersNameRegularExpressions_310.FirstOrDefault(tuple => tuple.Item2 == parametersNameRegularExpression.Item2);
                    if (replacement != null)
                    {
                        patterns[i] = replacement;
                    }
                }
                m_ParametersPatterns = patterns;
            }

            // The stream is copied out inside the using block, before disposal. Exceptions from
            // the build steps are not caught here and reach the caller.
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                if (Build(folderPath, info, writer))
                {
                    return stream.ToArray();
                }
            }

            // Only the files-not-found case reaches this point; it returns an empty array, not
            // null.
            return new byte[0];
        }

        /// <summary>
        /// Build the preset in the given folder using the provided info and write result into the given stream.
        /// </summary>
        /// <param name="info">Additional preset informations.</param>
        /// <param name="folderPath">Folder containing preset files.</param>
        /// <param name="writer">Binary writer to be used to write preset data.</param>
        /// <returns>True when the operation has success, false otherwise.</returns>
        public bool Build(string folderPath, PresetInfo info, BinaryWriter writer)
        {


            // Writes straight to the caller's writer, so an exception after the header leaves the
            // bytes written so far in it. Nothing is written when the files are not found.
            if (TryGetPresetFiles(folderPath, out PresetFiles? files))
            {
                // Every write step receives the running value and returns it updated, so the steps
                // must run in this order for the final checksum to match the data.
                UInt16 crc = 0x0000;

                crc = WriteHeader(info, writer, crc);

                // One reader serves four steps in a row, each starting where the last stopped:
                // model define, program array, parameter array, register array. A part placed
                // earlier in the file than this order expects is passed over by the step that
                // looks for it.
                using (StreamReader reader = new StreamReader(files.ProgramFilePath, Encoding.ASCII))
                {
                    crc = WriteDSPModel(reader, writer, crc);
                    crc = WriteProgram(reader, writer, crc);
                    crc = WriteParameters(reader, writer, crc);
                    crc = WriteRegisters(reader, writer, crc);
                }



                // The parameters file supplies only the definition table and is read from its
                // start.
                using (StreamReader reader = new StreamReader(files.ParametersFilePath, Encoding.ASCII))
                {
                    crc = WriteDefinitionTable(reader, writer, crc);
                }

                // A null reader is passed because WriteUIParameters never reads it.
                crc = WriteUIParameters(null, writer, crc);

                // Written last, so the checksum covers everything before it but not itself.
                WriteCRC(writer, crc);

                return true;
            }

            return false;
        }
    }
}
