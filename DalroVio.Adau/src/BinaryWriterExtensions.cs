/*
 * Writes a fixed-length field by cutting or padding the source bytes to the required size, folding
 * each written byte into a running CRC16 that is returned for the next call.
 */
using System.Linq;
using System.IO;
using DalroVio.Mathematics;
namespace DalroVio.Adau;

public static class BinaryWriterExtensions
{
    public static ushort Write(
        this BinaryWriter writer,
        byte[] buffer,
        int offset,
        int count,
        int required,
        byte padding,
        ushort crc)
    {
        // Extra source bytes beyond the required length are dropped, never written.
        int length = count > required ? required : count;
        byte[]? paddingBytes;

        crc = CRC16.Compute(crc, buffer, offset, length);
        writer.Write(buffer, offset, length);

        // is padding required?
        int missing = required - count;

        // With count 3 and required 5, the two padding bytes are written and hashed after the
        // data.
        if (missing > 0)
        {
            paddingBytes = Enumerable.Repeat(padding, missing).ToArray();
            writer.Write(paddingBytes);
            crc = CRC16.Compute(crc, paddingBytes);
        }
        return crc;
    }
}
