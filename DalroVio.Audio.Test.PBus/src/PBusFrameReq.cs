using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// Request frame: the 3-character magic "QCA" followed by one or more request commands, each a
    /// 9-byte header (opcode, address, size) plus the payload of a write.
    /// </summary>
    public class PBusFrameReq : PBusFrame<PBusFrameReq>
    {
        /// <summary>
        /// Magic of every request frame.
        /// </summary>
        public const string REQUEST_MAGIC = "QCA";

        public PBusFrameReq() : base(REQUEST_MAGIC) { }

        protected override UInt32 readCmd(List<byte> data, out PBusCmd cmd) { PBusCmdReq req = new PBusCmdReq(); cmd = req; return req.inByteStream(data); }
    }
}
