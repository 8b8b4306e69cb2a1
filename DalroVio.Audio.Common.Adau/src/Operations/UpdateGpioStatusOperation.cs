/*
 * Keeps a GPIO capture for one channel and derives ReadBack from the first three bytes of that
 * capture.
 */
using System;

using DalroVio.Audio;

namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateGpioStatusOperation : BaseOperation
    {
        public byte[] DataCaptured { get; private set; }

        public int ReadBack { get; private set; }

        public ChannelIdentifier ChannelId { get; private set; }

        public UpdateGpioStatusOperation(uint moduleId, ChannelIdentifier channelIdentifier, byte[] dataCaptured)
            : base(moduleId)
        {
            this.ChannelId = channelIdentifier;
            this.DataCaptured = dataCaptured;
            this.ReadBack = this.DataCaptured2Int(this.DataCaptured);
        }

        private int DataCaptured2Int(byte[] dataCaptured)
        {
            byte[] i24 = new byte[4];
            // On a little-endian host the first three bytes are read as a big-endian unsigned
            // 24-bit value, which is then multiplied by 16. For example, 01 02 03 gives 66051,
            // then 1056816. Fewer than three bytes makes Array.Copy throw.
            Array.Copy(dataCaptured, 0, i24, 1, 3);

            var output = new byte[] { i24[3], i24[2], i24[1], i24[0] };
            int ret = BitConverter.ToInt32(output, 0);

            ret = ret * 16;
            return ret;
        }
    }
}
