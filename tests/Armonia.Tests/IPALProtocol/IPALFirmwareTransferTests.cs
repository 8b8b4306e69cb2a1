using System.Linq;
using DalroVio.Entities;
using IPALProtocol.Commands;
using IPALProtocol.Operations;
using Xunit;

namespace Armonia.Tests.IPALProtocol
{
    public class IPALFirmwareTransferTests
    {
        // Lets the test play the device: each call is one inner command answered.
        private sealed class Transfer : FirmwareUpdateCommand
        {
            public Transfer(byte[] image) : base(image, "127.0.0.1") { }
            public void Answer(Command c, Operation o) => OnInnerCommandSucceeded(c, o);
        }

        [Fact]
        public void Image_IsSentInFiftyByteBlocks_ThenFinalizedWithLengthAndCrc()
        {
            var image = Enumerable.Range(0, 120).Select(i => (byte)i).ToArray();
            var transfer = new Transfer(image);
            Assert.Equal(3, transfer.TotalChunks);

            var first = Assert.IsType<FirmwareDSPTransferBlockCommand>(Assert.Single(transfer.Commands));
            Assert.Equal((0u, 50u), (first.Address, first.Size));

            transfer.Answer(first, new DSPFirmwareTransferBlockOperation(false));
            var second = (FirmwareDSPTransferBlockCommand)transfer.Commands[1];
            Assert.Equal((50u, 50u, (byte)50), (second.Address, second.Size, second.Data[0]));

            transfer.Answer(second, new DSPFirmwareTransferBlockOperation(false));
            var last = (FirmwareDSPTransferBlockCommand)transfer.Commands[2];
            Assert.Equal((100u, 20u), (last.Address, last.Size));

            transfer.Answer(last, new DSPFirmwareTransferBlockOperation(false));
            var finalize = Assert.IsType<FirmwareDSPFinalizeCommand>(transfer.Commands[3]);
            Assert.Equal(120u, finalize.TotalSize);
            Assert.Equal(DalroVio.Mathematics.CRC16.Compute(0, image), finalize.FirmwareCKS);
            Assert.Equal(3, transfer.CurrentChunk);
        }

        [Fact]
        public void BlockErrorReply_StopsTheTransfer()
        {
            var transfer = new Transfer(new byte[120]);
            transfer.Answer(transfer.Commands[0], new DSPFirmwareTransferBlockOperation(true));
            Assert.Single(transfer.Commands);
        }

        [Fact]
        public void FinalizeErrorReply_ReportsTheUpdateFailed()
        {
            var transfer = new Transfer(new byte[50]);
            transfer.Answer(transfer.Commands[0], new DSPFirmwareTransferBlockOperation(false));
            Command failed = null;
            var succeeded = false;
            transfer.InnerCommandFailed += (s, e) => failed = e.Command;
            transfer.InnerCommandSucceded += (s, e) => succeeded = true;

            transfer.Answer(transfer.Commands[1], new DSPFirmwareFinalizeOperation(true));
            Assert.Same(transfer.Commands[1], failed);
            Assert.False(succeeded);
        }

        [Fact]
        public void EmptySpareArea_ZeroesAddresses0To1022_ThenWritesTheHeader()
        {
            var parts = new EmptySpareAreaCommand().Commands.Cast<BaseSetSpareAreaCommand>().ToList();
            Assert.Equal(12, parts.Count);
            Assert.Equal(1023, parts.Take(11).Sum(p => p.GetByteValue().Length));
            Assert.Equal((short)1000, parts[10].Address);
            Assert.IsType<SetSpareAreaValidationHeaderCommand>(parts[11]);
        }
    }
}
