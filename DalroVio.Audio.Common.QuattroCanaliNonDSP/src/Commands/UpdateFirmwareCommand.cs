/*
 * Turns a raw firmware image into an ordered chain of inner commands, then tracks progress as that
 * chain runs. GenerateCommands builds the chain: an initialize command, one write per full
 * 1024-byte block, a final short block padded to a multiple of 16 with 0xFF, and last a
 * FirmwareUpdateCommand holding the running CRC16 and the padded length. The constructor passes
 * this array to AggregatedCommand and counts the write blocks in TotalSteps. As inner commands
 * succeed, OnInnerCommandSucceeded advances CurrentStep, marks accepted initialize and final
 * replies as successful, and raises InnerCommandSucceded. Failures are forwarded through
 * InnerCommandFailed.
 */
using DalroVio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Extensions;
using DalroVio.Network;


namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class UpdateFirmwareCommand : AggregatedCommand, INotifyInnerCommandResult, INotifyInnerCommandSucceded, INotifyInnerCommandFailed
    {
        public event EventHandler<DalroVio.Network.EventArguments.InnerCommandSuccededEventArgs> InnerCommandSucceded;
        public event EventHandler<DalroVio.Network.EventArguments.InnerCommandFailedEventArgs> InnerCommandFailed;

        /// <summary>
        /// Full write size in bytes; each full block is written at offset i * 1024.
        /// </summary>
        const int BLOCK_SIZE = 1024;
        /// <summary>
        /// The last partial block is rounded up to a multiple of this size.
        /// </summary>
        const int MINBLOCK_SIZE = 16;
        /// <summary>
        /// Filler byte for the padded tail; the padding is also included in the CRC and the total
        /// length.
        /// </summary>
        const int PAD_BYTE = 0xff;
        public byte[] FirmwareStream { get; set; }

        public int CurrentStep { get; set; }
        public int TotalSteps { get; set; }
        public string DestinationIp { get; private set; }

        /// <summary>
        /// Runs before the constructor body, from the base call, so a null stream throws here. An
        /// empty stream gives only the initialize and final commands, with CRC 0 and length 0.
        /// </summary>
        private static Command[] GenerateCommands(byte[] firmwareStream)
        {
            var commands = new List<Command>();
            var totalLength = 0;
            var totalCRC = (ushort)0;

            commands.Add(new InitializeFirmwareUpdateCommand());

            // Integer division counts the full blocks only; for a 2500-byte image nBlocks is 2,
            // covering offsets 0 and 1024.
            var nBlocks = firmwareStream.Length / BLOCK_SIZE;
            for (int i = 0; i < nBlocks; i++)
            {
                var currentPayload = firmwareStream.ToSubArray(i * BLOCK_SIZE, BLOCK_SIZE);
                commands.Add(new WriteFirmwareBlockCommand(i * BLOCK_SIZE, currentPayload));
                totalLength += BLOCK_SIZE;
                // The CRC is chained: each block's computation is seeded with the previous result,
                // starting from 0.
                totalCRC = DalroVio.Mathematics.CRC16.Compute(totalCRC, currentPayload);
            }

            // For 2500 bytes, remainingLength is 452; 452 % 16 is 4, so tmpLength becomes (28 + 1)
            // * 16 = 464, and 12 bytes of 0xFF are appended.
            if (firmwareStream.Length % BLOCK_SIZE > 0)
            {
                var remainingLength = firmwareStream.Length - (nBlocks * BLOCK_SIZE);
                var tmpLength = remainingLength;
                if ((remainingLength % MINBLOCK_SIZE) != 0)
                    tmpLength = ((remainingLength / MINBLOCK_SIZE) + 1) * MINBLOCK_SIZE;

                // Without a length, this takes everything from the tail offset to the end of the
                // stream.
                var currentPayload = firmwareStream.ToSubArray(nBlocks * BLOCK_SIZE);
                if (remainingLength != tmpLength)
                {
                    // Array.Resize allocates a new array and fills the extra slots with zeros, so
                    // the loop overwrites them with 0xFF; FirmwareStream itself is left as it was.
                    Array.Resize(ref currentPayload, tmpLength);
                    for (int i = remainingLength; i < tmpLength; i++)
                    {
                        currentPayload[i] = PAD_BYTE;
                    }
                }

                commands.Add(new WriteFirmwareBlockCommand(nBlocks * BLOCK_SIZE, currentPayload));
                totalLength += tmpLength;
                totalCRC = DalroVio.Mathematics.CRC16.Compute(totalCRC, currentPayload);
            }
            // The final command gets the padded length, which for 2500 bytes is 2048 + 464 = 2512,
            // and the CRC over exactly those bytes.
            commands.Add(new FirmwareUpdateCommand(totalCRC, (uint)totalLength));

            return commands.ToArray();
        }

        public UpdateFirmwareCommand(byte[] firmwareStream, string destinationIp) : base(GenerateCommands(firmwareStream))
        {
            FirmwareStream = firmwareStream;
            DestinationIp = destinationIp;
            // TotalSteps counts write blocks only; 2500 bytes gives 2 full blocks plus 1 partial,
            // so 3.
            TotalSteps = (firmwareStream.Length / BLOCK_SIZE);
            if (firmwareStream.Length % BLOCK_SIZE > 0)
                TotalSteps++;
            CurrentStep = 0;
        }

        protected override void OnInnerCommandSucceeded(Command command, Operation operation)
        {
            base.OnInnerCommandSucceeded(command, operation);

            // The step count goes up for every inner command that succeeds, whatever its type,
            // including the initialize and final commands.
            CurrentStep++;
            // Only the initialize and final commands have their accepted reply marked as a true
            // result; block writes keep the result they came with.
            if (command is InitializeFirmwareUpdateCommand)
            {
                if (operation is DalroVio.Audio.Common.Operations.ReportAccept)
                    operation.Result.Result = true;
            }
            else if (command is FirmwareUpdateCommand)
            {
                if (operation is DalroVio.Audio.Common.Operations.ReportAccept)
                    operation.Result.Result = true;
            }

            // The event is raised after the base handling, the step increment and the result
            // marking, so subscribers see the updated state.
            InnerCommandSucceded?.Invoke(this, new DalroVio.Network.EventArguments.InnerCommandSuccededEventArgs(command, operation));
        }

        protected override void OnInnerCommandFailed(Command command)
        {
            base.OnInnerCommandFailed(command);

            // The failure event is raised only after the base class has handled the failure.
            InnerCommandFailed?.Invoke(this, new DalroVio.Network.EventArguments.InnerCommandFailedEventArgs(command));
        }
    }
}
