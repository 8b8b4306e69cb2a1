using System.Collections.Generic;
using System.Linq;

using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using IPALCommon.ProtocolData;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Intended as "Part of Firmware Update"
    /// 
    /// Send firmware to target device in chunck of bytes
    /// Each chunck is smaller than the max supported by most devices (which is 64 bytes)
    /// 
    /// It involves multi encapsulated Commands and Operations
    /// by sending and receiving 1 command at a time.
    /// 
    /// ***THIS implementation***
    /// is intended as a "syncroneous flow"
    /// 
    /// Each Command/Operation is sent/received one at a time.
    /// </summary>
    public class FirmwareUpdateCommand : AggregatedCommand, INotifyInnerCommandResult, INotifyInnerCommandSucceded, INotifyInnerCommandFailed
    {
        #region CONST
        /// <summary>
        /// Bytes per block, kept below the 64-byte limit that most devices support.
        /// </summary>
        private const int CHUNK_BYTE_SIZE = 50;
        #endregion

        public event System.EventHandler<InnerCommandSuccededEventArgs> InnerCommandSucceded;
        public event System.EventHandler<InnerCommandFailedEventArgs> InnerCommandFailed;

        public int TotalChunks { get; private set; }
        /// <summary>
        /// Counts every successful inner command, the finalize step included, so it can end up
        /// higher than TotalChunks.
        /// </summary>
        public int CurrentChunk { get; set; }
        public string DestinationAddress { get; set; }

        /// <summary>
        /// Commands still waiting to be sent, taken out one at a time as each previous one
        /// succeeds.
        /// </summary>
        private readonly List<Command> m_Cmdlist = new List<Command>();

        /// <summary>
        /// Chunk 0, which holds bytes 0 to 49, is handed to the base as the first command. The list
        /// built next begins at chunk 1, so images shorter than 50 bytes throw here.
        /// </summary>
        public FirmwareUpdateCommand(byte[] fwdata, string address) : base(new FirmwareDSPTransferBlockCommand(0, CHUNK_BYTE_SIZE, 0, fwdata))
        {
            CreateSubCommandList(fwdata);

            CurrentChunk = 0;
            DestinationAddress = address;
        }

        private void CreateSubCommandList(byte[] bFirmware)
        {
            int n, i;
            // The chunk count is rounded up. For example, 120 bytes gives 2 full chunks plus 1, so
            // 3.
            int NrOfChunks = (bFirmware.Length / CHUNK_BYTE_SIZE);
            if ((bFirmware.Length % CHUNK_BYTE_SIZE) != 0)
                NrOfChunks++;

            TotalChunks = NrOfChunks;

            ushort FwCRC = 0;
            byte[] chunk;
            // The loop starts at 1 because chunk 0 was already passed to the base constructor.
            for (n = 1; n < NrOfChunks; n++)
            {
                if (n < (NrOfChunks - 1))
                {
                    chunk = new byte[CHUNK_BYTE_SIZE];
                }
                else
                {
                    // The last chunk takes the remainder, or a full 50 bytes when the length
                    // divides evenly. For example, 120 bytes leaves 20.
                    chunk = new byte[(bFirmware.Length % CHUNK_BYTE_SIZE) != 0 ? (bFirmware.Length % CHUNK_BYTE_SIZE) : CHUNK_BYTE_SIZE];
                }
                for (i = 0; i < chunk.Length; i++)
                {
                    chunk[i] = bFirmware[(n * CHUNK_BYTE_SIZE) + i];
                }
                lock (m_Cmdlist)
                {
                    // The block's address is its byte offset in the image. For example, chunk 2
                    // goes to address 100.
                    m_Cmdlist.Add(new FirmwareDSPTransferBlockCommand((uint)(n * CHUNK_BYTE_SIZE), (uint)chunk.Length, chunk));
                }

            }
            // The CRC covers the whole image, and the finalize command is always queued last.
            FwCRC = IPALFwCRC.ComputeFwCRC16(bFirmware);
            lock (m_Cmdlist)
            {
                m_Cmdlist.Add(new FirmwareDSPFinalizeCommand((uint)bFirmware.Length, FwCRC));
            }
        }

        /// <summary>
        /// This function add the firmware first command to be sent to device along with firmware crc command.
        /// </summary>
        /// <returns>True !</returns>
        private bool AddNextCmd()
        {
            // Moves the next queued command into the aggregate, so only one command is ever
            // pending.
            lock (m_Cmdlist)
            {
                if (m_Cmdlist.Count > 0)
                {
                    Command firstcmd = m_Cmdlist.First();
                    m_Cmdlist.RemoveAt(0);//delete first command
                    this.Add(firstcmd);

                    return true;
                }
            }
            return false;
        }

        protected override void OnInnerCommandSucceeded(Command command, DalroVio.Entities.Operation operation)
        {
            base.OnInnerCommandSucceeded(command, operation);
            // The counter advances on every success, before the error flag of the reply is
            // checked.
            CurrentChunk++;
            // When a reply reports an error, nothing more is queued and the step is reported as
            // failed.
            if (operation is Operations.DSPFirmwareTransferBlockOperation)
            {
                if (!((Operations.DSPFirmwareTransferBlockOperation)operation).GetError)
                {
                    AddNextCmd();
                }
                else
                {
                    OnInnerCommandFailed(command);
                    return;
                }
            }
            else if (operation is Operations.DSPFirmwareFinalizeOperation)
            {
                if (!((Operations.DSPFirmwareFinalizeOperation)operation).GetError)
                {
                    AddNextCmd();
                }
                else
                {
                    OnInnerCommandFailed(command);
                    return;
                }
            }

            if (InnerCommandSucceded != null)
            {
                InnerCommandSucceded(this, new InnerCommandSuccededEventArgs(command, operation));
            }
        }

        /// <summary>
        /// After a failure nothing else is queued; subscribers are told once the base handling has
        /// run.
        /// </summary>
        protected override void OnInnerCommandFailed(Command command)
        {
            base.OnInnerCommandFailed(command);
            if (InnerCommandFailed != null)
            {
                InnerCommandFailed(this, new InnerCommandFailedEventArgs(command));
            }
        }
    }
}
