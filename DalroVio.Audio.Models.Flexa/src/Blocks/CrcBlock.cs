/*
 * Tracks per-block checksums reported by the device and turns changes into follow-up commands. The
 * constructor takes the checksum read command from the supplied IUseCrcForUpdates object, exposes
 * it as the init command, and creates one remote ushort component for each block id that command
 * targets. When a read-checksum result arrives, each changed value is stored. The keys that
 * changed are split into locking keys, which become one lock-config command, and other keys, which
 * become one sub-area read. When both exist, they are sent together as an aggregated command.
 */
using DalroVio.Entities;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Entities.Components.Base;
using System.Linq;
using System;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class CrcBlock : BlockBase, IProvideInitCommand
    {
        public Command InitCommand { get; }

        private readonly IReadOnlyList<IRemoteComponent<ushort>> m_crcComponents;
        private readonly IUseCrcForUpdates m_useCrcForUpdates;

        public CrcBlock(string blockId, IComponentContainer parent, IUseCrcForUpdates useCrcForUpdates)
            : base(blockId, parent)
        {
            m_useCrcForUpdates = useCrcForUpdates;
            var readCrcCommand = useCrcForUpdates.CrcCommand;
            InitCommand = readCrcCommand;

            var list = new List<IRemoteComponent<ushort>>();
            // A single StateDetails instance is shared by every remote checksum component.
            var stateDetails = new StateDetails<ushort>(0);
            foreach (var targetId in readCrcCommand.BlockIds)
            {
                list.Add(new RemoteComponent<ushort>(this, stateDetails, targetId));
            }
            m_crcComponents = list.AsReadOnly();
        }

        public void HandleCrcOperation(ReadCrcOperation o)
        {
            // Results are ignored while the root device pauses command sending, and also within
            // 2000 ms after LastStopPauseCommand. For example, a result arriving 1500 ms after it
            // is dropped without updating any stored checksum. RootEntity must be a Flexa for
            // these casts to succeed.
            if (((Flexa)RootEntity).PauseCommandSend)
                return;
            if ((DateTime.UtcNow - ((Flexa)RootEntity).LastStopPauseCommand).TotalMilliseconds <= 2000)
                return;

            // The two lists have similar names: this one collects non-locking keys to re-read, and
            // the next one collects locking keys.
            var localPropertiesToReset = new List<string>();
            var localPropertyToReset = new List<string>();

            foreach (var crcComponent in m_crcComponents)
            {
                ushort crc;
                // Names absent from the result are skipped and keep their stored checksum.
                if (o.Crc.TryGetValue(crcComponent.Name, out crc))
                {
                    // during an initialization, all the crc component should be updated
                    if (IsInitializing())
                    {
                        crcComponent.UpdateRemoteState(crc);
                        continue;
                    }

                    // Outside initialization, only a checksum that differs from the stored one
                    // triggers a command.
                    if (crcComponent.RemoteState != crc)
                    {
                        crcComponent.UpdateRemoteState(crc);
                        if (m_useCrcForUpdates.IsLockingCrc(crcComponent.Name))
                        {
                            localPropertyToReset.Add(crcComponent.Name);
                        }
                        else
                        {
                            localPropertiesToReset.Add(crcComponent.Name);
                        }
                    }
                }
            }

            SetLockConfigCommand setLockConfigCommand = null;
            if (localPropertyToReset.Count > 0)
            {
                foreach (var lol in localPropertyToReset)
                {
                    if (setLockConfigCommand == null)
                    {
                        // The first locking key creates the command and later keys are appended to
                        // its DeviceKeys, so three changed locking keys yield one command with
                        // three keys.
                        setLockConfigCommand = new SetLockConfigCommand(LockingOperation.Locking, lol, null, null, null, null, false);
                    }
                    else
                    {
                        setLockConfigCommand.DeviceKeys.Add(lol);
                    }
                }
            }

            ReadSubAreasValuesCommand readCommands = null;
            if (localPropertiesToReset.Count > 0)
            {
                readCommands = new ReadSubAreasValuesCommand(localPropertiesToReset.ToArray());
            }

            Command command;
            if (setLockConfigCommand != null && readCommands != null)
            {
                command = new AggregatedCommand(setLockConfigCommand, readCommands);
            }
            else if (setLockConfigCommand != null)
            {
                command = setLockConfigCommand;
            }
            else if (readCommands != null)
            {
                command = readCommands;
            }
            else
            {
                // No checksum changed, so nothing is sent.
                return;
            }

            InvokeCommand(command);
        }
    }
}
