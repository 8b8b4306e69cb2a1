using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Interfaces;
using DalroVio.SmaartProtocol.MessageParts;

namespace DalroVio.SmaartProtocol.Messages
{
    /// <summary>
    /// One SAPI packet, little-endian: the packet header, the command id, the error code, the
    /// length of the parameter text and the text itself ("key:value" pairs separated by new lines,
    /// list items by commas), then the number of data buffers and each buffer (data type, float
    /// count, floats).
    /// </summary>
    public class SAPI_MESSAGE : ISapiMessage
    {
        public SAPI_CMDS Command { get; private set; }

        public SAPI_ERRORS Error { get; set; }

        /// <summary>
        /// Parameter values as sent, by key.
        /// </summary>
        public Dictionary<string, string> Parameters { get; private set; }

        /// <summary>
        /// Null when the message carries no data buffer.
        /// </summary>
        public SAPI_DATA_BLOCK DataBlock { get; set; }

        /// <summary>
        /// Parameter values typed by a protocol's converter (see <see cref="ConvertParameters"/>);
        /// null until converted.
        /// </summary>
        public ParametersDictionary Values { get; private set; }

        public SAPI_MESSAGE()
        {
            this.Parameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// Builds a request; enum values are sent as their number, lists as comma-separated items.
        /// </summary>
        public SAPI_MESSAGE(SAPI_CMDS command, Dictionary<string, object> parameters) : this()
        {
            this.Command = command;
            if (parameters == null)
            {
                return;
            }

            foreach (var parameter in parameters)
            {
                this.Parameters[parameter.Key] = formatValue(parameter.Value);
            }
        }

        /// <summary>
        /// Builds a request of a protocol whose commands are numbered by another enum.
        /// </summary>
        public SAPI_MESSAGE(int commandId, Dictionary<string, object> parameters) : this((SAPI_CMDS)commandId, parameters)
        {
        }

        /// <summary>
        /// Types every parameter with the converter; false (and no values) when one does not convert.
        /// </summary>
        public bool ConvertParameters(BaseSmaartParameterConverter converter)
        {
            this.Values = converter.Convert(this.Parameters);
            return this.Values != null;
        }

        private static string formatValue(object value)
        {
            if (value is Enum)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }

            if (value is IEnumerable items && !(value is string))
            {
                return string.Join(SAPIConstants.SAPI_DELIM_LIST.ToString(), items.Cast<object>().Select(formatValue));
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public byte[] GetBytes()
        {
            return GetBytes(new SAPI_PACKETHDR());
        }

        /// <summary>
        /// The packet behind the given protocol's header.
        /// </summary>
        public byte[] GetBytes(ISmaartPacketHeader header)
        {
            string text = string.Join(SAPIConstants.SAPI_DELIM_PARAM.ToString(),
                this.Parameters.Select(p => p.Key + SAPIConstants.SAPI_DELIM_PAIR + p.Value));
            byte[] textBytes = Encoding.ASCII.GetBytes(text);

            using (var body = new MemoryStream())
            using (var writer = new BinaryWriter(body))
            {
                writer.Write((uint)this.Command);
                writer.Write((uint)this.Error);
                writer.Write(textBytes.Length);
                writer.Write(textBytes);
                var buffers = this.DataBlock == null ? new List<SAPI_DATA_BUFFER>() : this.DataBlock.Buffers;
                writer.Write(buffers.Count);
                foreach (var buffer in buffers)
                {
                    writer.Write((uint)buffer.DataType);
                    writer.Write(buffer.Data.Count);
                    buffer.Data.ForEach(writer.Write);
                }
                writer.Flush();

                header.PacketSize = (int)body.Length;
                return header.GetBytes().Concat(body.ToArray()).ToArray();
            }
        }

        /// <summary>
        /// Reads a whole packet, header included. False when the header is wrong, the packet is
        /// shorter than its header says, or a parameter has no ':'.
        /// </summary>
        public bool ReadBytes(byte[] messageBytes)
        {
            return ReadBytes(messageBytes, new SAPI_PACKETHDR());
        }

        /// <summary>
        /// Reads a whole packet behind the given protocol's header.
        /// </summary>
        public bool ReadBytes(byte[] messageBytes, ISmaartPacketHeader header)
        {
            if (!header.ReadBytes(messageBytes) || messageBytes.Length < SAPI_PACKETHDR.SIZE + header.PacketSize)
            {
                return false;
            }

            try
            {
                using (var reader = new BinaryReader(new MemoryStream(messageBytes, SAPI_PACKETHDR.SIZE, header.PacketSize)))
                {
                    var command = (SAPI_CMDS)reader.ReadUInt32();
                    var error = (SAPI_ERRORS)reader.ReadUInt32();
                    int textLength = reader.ReadInt32();
                    if (textLength < 0)
                    {
                        return false;
                    }
                    byte[] textBytes = reader.ReadBytes(textLength);
                    if (textBytes.Length != textLength)
                    {
                        return false;
                    }

                    var parameters = new Dictionary<string, string>();
                    foreach (string pair in Encoding.ASCII.GetString(textBytes).Split(SAPIConstants.SAPI_DELIM_PARAM))
                    {
                        if (pair.Length == 0)
                        {
                            continue;
                        }

                        int split = pair.IndexOf(SAPIConstants.SAPI_DELIM_PAIR);
                        if (split < 0)
                        {
                            return false;
                        }
                        parameters[pair.Substring(0, split)] = pair.Substring(split + 1);
                    }

                    SAPI_DATA_BLOCK dataBlock = null;
                    int bufferCount = reader.ReadInt32();
                    if (bufferCount > 0)
                    {
                        dataBlock = new SAPI_DATA_BLOCK();
                        for (int i = 0; i < bufferCount; i++)
                        {
                            var buffer = new SAPI_DATA_BUFFER { DataType = (SAPI_DATA_TYPE)reader.ReadUInt32() };
                            int count = reader.ReadInt32();
                            if (count < 0 || count > (reader.BaseStream.Length - reader.BaseStream.Position) / sizeof(float))
                            {
                                return false;
                            }
                            buffer.Data = new List<float>(count);
                            for (int j = 0; j < count; j++)
                            {
                                buffer.Data.Add(reader.ReadSingle());
                            }
                            dataBlock.Buffers.Add(buffer);
                        }
                    }

                    this.Command = command;
                    this.Error = error;
                    this.Parameters = parameters;
                    this.DataBlock = dataBlock;
                    return true;
                }
            }
            catch (EndOfStreamException)
            {
                return false;
            }
        }
    }
}
