/*
 * Holds the fields of an AES67 multicast flow and reads them from SDP text. TryParse searches the
 * text for the first occurrence of each marker in a fixed order: name, connection address, media
 * port, rtpmap and mediaclk. At the first failure it stops with Empty and a message. Parse wraps
 * TryParse and throws instead. ToRawPatchingData hands the values on, with the address turned into
 * text.
 */
using System.Net;
using DalroVio.Wrapper.Audinate.Enums;

namespace DalroVio.Wrapper.Audinate.Models
{
    /// <summary>
    /// Describes a standard SDP (Session Description Protocol) used for AES67 output
    /// </summary>
    public record struct SdpData
    {
        /// <summary>
        /// A name of up to 64 characters passes; for a 65-character name, end exceeds i + 64 and
        /// parsing fails.
        /// </summary>
        private const int AOIP_FLOW_NAME_MAX_LEN = 64;
        /// <summary>
        /// This limit is measured from just after "a=rtpmap", so it includes the colon and the
        /// payload number.
        /// </summary>
        private const int SDP_ATTRIBUTE_LINE_SZ = 40;

        /// <summary>
        /// Name of the multicast flow
        /// </summary>
        public string FlowName { get; set; }

        /// <summary>
        /// The multicast IP address
        /// </summary>
        public IPAddress MulticastIp { get; set; }

        /// <summary>
        /// The multicast port
        /// </summary>
        public uint MulticastPort { get; set; }

        /// <summary>
        /// The encoding format of the multicast flow
        /// </summary>
        public EncodingType Encoding { get; set; }

        /// <summary>
        /// The multicast sample rate
        /// </summary>
        public uint SampleRate { get; set; }

        /// <summary>
        /// The number of channels included in the multicast flow
        /// </summary>
        public uint NumChannels { get; set; }

        /// <summary>
        /// The media clock offset (aka RTP timestamp)
        /// </summary>
        public uint MediaClockOffset { get; set; }

        public SdpData(
            string FlowName,
            IPAddress MulticastIp,
            uint MulticastPort,
            EncodingType Encoding,
            uint SampleRate,
            uint NumChannels,
            uint MediaClockOffset) 
        {
            this.FlowName = FlowName;
            this.MulticastIp = MulticastIp;
            this.MulticastPort = MulticastPort;
            this.Encoding = Encoding;
            this.SampleRate = SampleRate;
            this.NumChannels = NumChannels;
            this.MediaClockOffset = MediaClockOffset;
        }

        public RawPatchingData ToRawPatchingData()
        {
            return new RawPatchingData(NumChannels, SampleRate, MulticastIp.ToString(), MulticastPort, MediaClockOffset,
                                       Encoding);
        }

        public static SdpData Parse(string raw)
        {
            if (!TryParse(raw, out SdpData data, out var error))
            {
                throw new ArgumentException(error, nameof(raw));
            }

            return data;
        }

        /// <summary>
        /// A null raw throws at Trim. On success, error is null.
        /// </summary>
        public static bool TryParse(string raw, out SdpData data, 
            [System.Diagnostics.CodeAnalysis.MaybeNullWhen(true)] out string? error)
        {
            // Trims the text, drops every CR, turns each LF into CRLF and appends a final CRLF, so
            // every line, including the last, ends in "\r\n" and the end-of-line searches below
            // always find a terminator. For example, "s=x\nc=y" becomes "s=x\r\nc=y\r\n".
            raw = raw.Trim().Replace("\r", "").Replace("\n", "\r\n") + "\r\n";
            
            int i = raw.IndexOf("s=", StringComparison.Ordinal);

            if (i < 0)
            {
                data = Empty;
                error =  "can't find name";
                return false;
            }
            
            i += "s=".Length;

            var end = raw.IndexOfAny(new[] { '\r', '\n' }, i);

            if (end < 0 || end > i + AOIP_FLOW_NAME_MAX_LEN)
            {
                data = Empty;
                error =  "can't find name end or name too long";
                return false;
            }

            string name = raw[i..end];

            i = raw.IndexOf("c=IN IP4 ", StringComparison.Ordinal);

            if (i < 0)
            {
                data = Empty;
                error = "can't find ip address";
                return false;
            }

            i += "c=IN IP4 ".Length;

            end = raw.IndexOf('/', i);
            
            if (end < 0 || !IPAddress.TryParse(raw[i..end], out var ipAddress))
            {
                data = Empty;
                error = "can't find ip address end or ip address invalid";
                return false;
            }

            i = raw.IndexOf("m=audio ", StringComparison.Ordinal);

            if (i < 0)
            {
                data = Empty;
                error = "can't find port";
                return false;
            }

            i += "m=audio ".Length;

            // In "m=audio 5004 RTP/AVP 96", the port 5004 ends at the following space.
            end = raw.IndexOfAny(new[] { '\r', '\n', ' ' }, i);

            if (end < 0 || !uint.TryParse(raw[i..end], out var port))
            {
                data = Empty;
                error = "can't find port end or port invalid";
                return false;
            }

            i = raw.IndexOf("a=rtpmap", StringComparison.Ordinal);

            if (i < 0)
            {
                data = Empty;
                error = "can't find rtpmap";
                return false;
            }

            i += "a=rtpmap".Length;

            end = raw.IndexOfAny(new[] { '\r', '\n' }, i);

            if (end < 0 || end > i + SDP_ATTRIBUTE_LINE_SZ)
            {
                data = Empty;
                error =  "can't find rtpmap end or rtpmap too long";
                return false;
            }
            
            // For "a=rtpmap:96 L24/48000/2", the slice is ":96 L24/48000/2", and splitting on
            // spaces gives ":96" and "L24/48000/2".
            var rtpmapVal = raw[i..end].Split(' ');

            if (rtpmapVal.Length < 2)
            {
                data = Empty;
                error =  "invalid rtpmap: " + raw[i..end];
                return false;
            }
            
            // Splitting "L24/48000/2" on '/' gives "L24", "48000" and "2".
            rtpmapVal = rtpmapVal[1].Split('/', StringSplitOptions.TrimEntries);

            if (rtpmapVal.Length < 2)
            {
                data = Empty;
                error =  "invalid rtpmap: " + raw[i..end];
                return false;
            }

            // The parse is case-sensitive, so "l24" fails. Numeric text such as "1" also parses.
            if (!Enum.TryParse<EncodingType>(rtpmapVal[0], out var encoding))
            {
                data = Empty;
                error =  "invalid encoding: " + raw[i..end];
                return false;
            }

            // Only 48000 is accepted; for example, "L24/44100" is rejected here.
            if (!uint.TryParse(rtpmapVal[1], out var sampleRate) || sampleRate != 48_000)
            {
                data = Empty;
                error =  "unsupported sample rate: " + raw[i..end];
                return false;
            }

            uint nChans;
            // "L16/48000" has no third part, so nChans is 1.
            if (rtpmapVal.Length < 3)
            {
                nChans = 1;
            }
            else if (!uint.TryParse(rtpmapVal[2], out nChans))
            {
                data = Empty;
                error =  "Invalid channels number: " + raw[i..end];
                return false;
            }

            // For "a=mediaclk:direct=0", the offset is 0. Any text after the number on that line,
            // such as a trailing parameter, makes the uint parse fail.
            i = raw.IndexOf("mediaclk:direct=", StringComparison.Ordinal);

            if (i < 0)
            {
                data = Empty;
                error =  "can't find media clock offset";
                return false;
            }

            i += "mediaclk:direct=".Length;

            end = raw.IndexOfAny(new[] { '\r', '\n' }, i);

            if (end < 0 || !uint.TryParse(raw[i..end], out var mediaClockOffset))
            {
                data = Empty;
                error =  "can't find media clock offset end or media clock offset invalid";
                return false;
            }

            data = new SdpData(name, ipAddress, port, encoding, sampleRate, nChans, mediaClockOffset);
            error = null;
            return true;
        }

        /// <summary>
        /// Yields the properties in declaration order, which lets a caller write var (name, ip,
        /// port, enc, rate, chans, offset) = sdp.
        /// </summary>
        public readonly void Deconstruct(
            out string FlowName,
            out IPAddress MulticastIp,
            out uint MulticastPort,
            out EncodingType Encoding,
            out uint SampleRate,
            out uint NumChannels,
            out uint MediaClockOffset)
        {
            FlowName = this.FlowName;
            MulticastIp = this.MulticastIp;
            MulticastPort = this.MulticastPort;
            Encoding = this.Encoding;
            SampleRate = this.SampleRate;
            NumChannels = this.NumChannels;
            MediaClockOffset = this.MediaClockOffset;
        }

        /// <summary>
        /// Every failed TryParse returns this value, so a caller never gets a null MulticastIp from
        /// a parse.
        /// </summary>
        public static readonly SdpData Empty = new SdpData(string.Empty, IPAddress.Any, 0, EncodingType.L24, 0, 0, 0);
    }
}
