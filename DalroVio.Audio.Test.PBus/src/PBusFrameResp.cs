using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// Response frame: the device's 3-character magic ("QCA", "MZO", "WFS") followed by the reply to
    /// each request command: the 9-byte header plus the data of a read (2 bytes for a CRC).
    /// </summary>
    public class PBusFrameResp : PBusFrame<PBusFrameResp>
    {
        /// <summary>
        /// Magic written when this side sends responses.
        /// </summary>
        public const string RESPONSE_MAGIC = "QCA";

        public PBusFrameResp() : base(RESPONSE_MAGIC) { }

        protected override UInt32 readCmd(List<byte> data, out PBusCmd cmd) { PBusCmdResp resp = new PBusCmdResp(); cmd = resp; return resp.inByteStream(data); }
    }
}
