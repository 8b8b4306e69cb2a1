using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Network.EventArguments;

namespace DalroVio.Audio.Common.Flexa.Commands.PbusFwUpdate
{
    /// <summary>
    /// Firmware upload over PBus as one aggregated command: the init command, one write per 1024-byte
    /// block (the last one padded with 0xFF to a multiple of 16), then the final command with the CRC16
    /// chained over every block sent and the total length.
    /// </summary>
    public class UpdateFirmwareCommand : AggregatedCommand, INotifyInnerCommandResult, INotifyInnerCommandSucceded, INotifyInnerCommandFailed
    {
        public event EventHandler<InnerCommandSuccededEventArgs> InnerCommandSucceded;
        public event EventHandler<InnerCommandFailedEventArgs> InnerCommandFailed;

        private const int BLOCK_SIZE = 1024;
        private const int MINBLOCK_SIZE = 16;
        private const byte PAD_BYTE = 0xff;

        /// <summary>Inner commands that succeeded so far.</summary>
        public int CurrentStep { get; private set; }

        /// <summary>Number of blocks written.</summary>
        public int TotalSteps { get; }

        public string DestinationIp { get; }

        public UpdateFirmwareCommand(byte[] firmwareStream, string destinationIp) : base(GenerateCommands(firmwareStream))
        {
            DestinationIp = destinationIp;
            TotalSteps = (firmwareStream.Length + BLOCK_SIZE - 1) / BLOCK_SIZE;
        }

        private static Command[] GenerateCommands(byte[] firmwareStream)
        {
            var commands = new List<Command> { new InitializeFirmwareUpdateCommand() };
            ushort crc = 0;
            uint length = 0;

            for (int offset = 0; offset < firmwareStream.Length; offset += BLOCK_SIZE)
            {
                int count = Math.Min(BLOCK_SIZE, firmwareStream.Length - offset);
                byte[] block = firmwareStream.ToSubArray(offset, count);
                if (count % MINBLOCK_SIZE != 0)
                {
                    int padded = (count / MINBLOCK_SIZE + 1) * MINBLOCK_SIZE;
                    Array.Resize(ref block, padded);
                    for (int i = count; i < padded; i++)
                    {
                        block[i] = PAD_BYTE;
                    }
                }

                commands.Add(new WriteFirmwareBlockCommand(offset, block));
                length += (uint)block.Length;
                crc = CRC16.Compute(crc, block);
            }

            commands.Add(new FinalizeFirmwareUpdateCommand(crc, length));
            return commands.ToArray();
        }

        protected override void OnInnerCommandSucceeded(Command command, Operation operation)
        {
            base.OnInnerCommandSucceeded(command, operation);

            CurrentStep++;
            // The device answers the init and final steps with a plain accept.
            if ((command is InitializeFirmwareUpdateCommand || command is FinalizeFirmwareUpdateCommand) && operation is ReportAccept)
            {
                operation.Result.Result = true;
            }

            InnerCommandSucceded?.Invoke(this, new InnerCommandSuccededEventArgs(command, operation));
        }

        protected override void OnInnerCommandFailed(Command command)
        {
            base.OnInnerCommandFailed(command);

            InnerCommandFailed?.Invoke(this, new InnerCommandFailedEventArgs(command));
        }
    }
}
