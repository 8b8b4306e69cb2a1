/*
 * Collects the Dante device information that a GetDanteInfoCommand requested: discovery data,
 * firmware versions, channel counts, settings, PTP values, tapping and transmit labels. The owning
 * command's AskFor flags decide which fields must be filled before Succeded reports true. The
 * constructor sets Model and Name to empty strings and creates the collections, while the nullable
 * settings stay null until a reply fills them. A value counts as missing when it is empty, null or
 * FirmwareVersion.Empty, depending on its type.
 */
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Entities.Firmware;
using DalroVio.Wrapper.Audinate.Models;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetDanteInfoOperation : BaseOperation
    {
        public string Model { get; set; }

        public string Name { get; set; }
        public FirmwareVersion AudinateVersion { get; set; }
        public FirmwareVersion GarsalinVersion { get; set; }
        public int? NumTx { get; set; }
        public int? NumRx { get; set; }
        public Dictionary<int, string> AvailablePorts { get; set; }
        public int? CurrentPort { get; set; }
        /// <summary>
        /// Has a private setter, so callers add sample rates to this list instead of replacing it.
        /// </summary>
        public List<int> AvailableSampleRates { get; private set; }
        public int? CurrentSampleRate { get; set; }
        public bool? Aes67Status { get; set; }
        public bool? DisableTxStatus { get; set; }
        public int? Latency { get; set; }
        /// <summary>
        /// Gets whether the PTP Domain is active
        /// bit 0 = PTP Domain active (0 = not active, 1 = active)
        /// </summary>
        public int? PtpDomain { get; set; }

        /// <summary>
        /// Gets the clock priority 1 value
        /// bits 0 to 7 = Value field in 0.ptp.clock_priority1
        /// </summary>
        public int? PtpPriority1 { get; set; }

        /// <summary>
        /// Gets the clock priority 2 value
        /// bits 0 to 7 = Value field in 0.ptp.clock_priority2
        /// </summary>
        public int? PtpPriority2 { get; set; }

        /// <summary>
        /// Sets whether PTP slave mode is only accepted (default is to accept both)
        /// bit 0 = PTP slave mode only (0 = auto, 1 = slave only)
        /// </summary>
        public bool? PtpSlaveOnly { get; set; }

        /// <summary>
        /// Keyed by integer, and filled in place because the setter is private.
        /// </summary>
        public Dictionary<int, PatchingData> Tapping { get; private set; }

        public Dictionary<int, string> TxLabels { get; private set; }

        /// <summary>
        /// Returns false unless Command is a GetDanteInfoCommand. It then checks each requested
        /// flag in turn and returns false at the first requested value that is still missing. For
        /// example, if AskFor is Model | NumRx, Model is "X" and NumRx is null, the result is
        /// false. PTP values, DisableTxStatus, ports, tapping and labels are not checked.
        /// </summary>
        public bool Succeded
        {
            get
            {
                if (!(this.Command is GetDanteInfoCommand command))
                {
                    return false;
                }

                // HasFlag is true only when every bit of its argument is set in flags.
                DanteParams flags = command.AskFor;

                // Discover-based information validation
                if (flags.HasFlag(DanteParams.Model) && Model == string.Empty)
                {
                    // Model and Name count as missing only when they equal string.Empty, which is
                    // the value the constructor gives them.
                    return false;
                }

                if (flags.HasFlag(DanteParams.Name) && Name == string.Empty)
                {
                    return false;
                }

                // Firmware version-based information validation
                if (flags.HasFlag(DanteParams.AudinateVersion))
                {
                    // A version counts as missing when it is null or equal to
                    // FirmwareVersion.Empty.
                    if (AudinateVersion == null || AudinateVersion == FirmwareVersion.Empty)
                    {
                        return false;
                    }
                }

                if (flags.HasFlag(DanteParams.GarsalinVersion))
                {
                    if (GarsalinVersion == null || GarsalinVersion == FirmwareVersion.Empty)
                    {
                        return false;
                    }
                }

                // Chipset-based information validation
                if (flags.HasFlag(DanteParams.NumRx))
                {
                    // The nullable numbers and flags count as missing when they have no value; any
                    // value, including 0 or false, passes.
                    if (!NumRx.HasValue)
                    {
                        return false;
                    }
                }

                if (flags.HasFlag(DanteParams.NumTx))
                {
                    if (!NumTx.HasValue)
                    {
                        return false;
                    }
                }

                // Settings-based information validation
                if (flags.HasFlag(DanteParams.CurrentAes67))
                {
                    if (!Aes67Status.HasValue)
                    {
                        return false;
                    }
                }

                if (flags.HasFlag(DanteParams.CurrentLatency))
                {
                    if (!Latency.HasValue)
                    {
                        return false;
                    }
                }

                if (flags.HasFlag(DanteParams.CurrentPort))
                {
                    if (!CurrentPort.HasValue)
                    {
                        return false;
                    }
                }

                if (flags.HasFlag(DanteParams.CurrentSampleRate))
                {
                    if (!CurrentSampleRate.HasValue)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Seeds the empty values that Succeded treats as missing, and creates the collections that
        /// the private setters cannot replace.
        /// </summary>
        public GetDanteInfoOperation()
        {
            Model = string.Empty;
            Name = string.Empty;
            AvailableSampleRates = new List<int>();
            Tapping = new Dictionary<int, PatchingData>();
            TxLabels = new Dictionary<int, string>();
        }
    }
}
