/*
 * Receives decoded device operations, casts each one to its concrete type, and copies the remote
 * values into the matching local components through UpdateRemoteState or UpdateRemoteLocking. The
 * locking handlers map flat per-channel fields onto a fixed layout of two modules with two
 * channels each. Group and filter handlers queue operations in GroupsOperations and
 * FiltersOperations rather than applying them at once. Custom FIR, damping and parametric filter
 * updates are forwarded either to every channel or to the pre-output equalizer.
 */
using System;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.DSP4.Operations.Group;
using DalroVio.Audio.Common.DSP4.Operations.Input;
using DalroVio.Audio.Common.DSP4.Operations.Locking;
using DalroVio.Audio.Common.DSP4.Operations.Output;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Audio.Models.DSP4.PreOutputEqualizer;
using DalroVio.CurvesOperations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Mathematics;
using DalroVio.Network;

// ReSharper disable SimplifyLinqExpression

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    ///     The Phoenix-C container
    /// </summary>
    public partial class DSP4 : SynchronizableEntity,
        IFeatureable,
        IPresetManageable
    {
        /// <summary>
        /// Copies the input-side lock flags and the source lock code from the remote snapshot into
        /// the local components, and returns false even after they are applied.
        /// </summary>
        private bool UpdateSourceLockingHandler(Operation operation)
        {
            // A direct cast throws on a mismatched type, so the null check below only skips a null
            // operation.
            var value = (UpdateSourceLocking) operation;
            if (value != null)
            {
                InputRouting.UpdateRemoteLocking(value.InputLocking);
                DigitalBackup.UpdateRemoteLocking(value.DigitalBackup);
                DigitalMode.UpdateRemoteLocking(value.DigitalMode);
                DigitalGainTrim.UpdateRemoteLocking(value.DigitalGainTrim);
                ARoutingMode.UpdateRemoteLocking(value.ARoutingMode);
                InputEqualizer.PhaseReverse.UpdateRemoteLocking(value.InputPhaseReverse);
                // The lock code is a plain state value, so it goes through UpdateRemoteState
                // rather than UpdateRemoteLocking.
                SourceLockCode.UpdateRemoteState(value.SourceLockerCode);
            }

            return false;
        }

        /// <summary>
        /// Applies the per-channel visibility lock flags and the channel lock code from the remote
        /// snapshot.
        /// </summary>
        private bool UpdateChannelLockingHandler(Operation operation)
        {
            var value = (UpdateChannelLocking) operation;
            if (value != null)
            {
                // Channel numbering is fixed: 1 and 2 are Modules[0].Channels[0] and [1], and 3
                // and 4 are Modules[1].Channels[0] and [1]. Fewer than two modules, or fewer than
                // two channels in a module, throws an index error here.
                Modules[0].Channels[0].ChannelVisibility.UpdateRemoteState(value.Channel1Locking);
                Modules[0].Channels[1].ChannelVisibility.UpdateRemoteState(value.Channel2Locking);
                Modules[1].Channels[0].ChannelVisibility.UpdateRemoteState(value.Channel3Locking);
                Modules[1].Channels[1].ChannelVisibility.UpdateRemoteState(value.Channel4Locking);
                ChannelLockCode.UpdateRemoteState(value.ChannelLockerCode);
            }

            return false;
        }

        /// <summary>
        /// Spreads one output-EQ locking snapshot over all four channels and the pre-output
        /// equalizer, covering gain, delay, polarity, crossovers, custom FIR, limiters, damping and
        /// every parametric filter. It returns true only when the snapshot was applied.
        /// </summary>
        private bool UpdateOutputEqLockingHandler(Operation operation)
        {
            var value = (UpdateOutputEqLocking) operation;
            if (value != null)
            {
                // Gain and Delay are cast through object to the command-carrying lockable type to
                // reach UpdateRemoteLocking. The double cast compiles for any static type, but it
                // throws InvalidCastException at run time if the object is not that type.
                var channel1Gain = (LockableRemoteableComponent.WithCommand<double>) (object) Modules[0].Channels[0].OutputEqualizer.Gain;
                var channel2Gain = (LockableRemoteableComponent.WithCommand<double>) (object) Modules[0].Channels[1].OutputEqualizer.Gain;
                var channel3Gain = (LockableRemoteableComponent.WithCommand<double>) (object) Modules[1].Channels[0].OutputEqualizer.Gain;
                var channel4Gain = (LockableRemoteableComponent.WithCommand<double>) (object) Modules[1].Channels[1].OutputEqualizer.Gain;
                var channel1Delay = (LockableRemoteableComponent.WithCommand<double>) (object) Modules[0].Channels[0].OutputEqualizer.Delay;
                var channel2Delay = (LockableRemoteableComponent.WithCommand<double>) (object) Modules[0].Channels[1].OutputEqualizer.Delay;
                var channel3Delay = (LockableRemoteableComponent.WithCommand<double>) (object) Modules[1].Channels[0].OutputEqualizer.Delay;
                var channel4Delay = (LockableRemoteableComponent.WithCommand<double>) (object) Modules[1].Channels[1].OutputEqualizer.Delay;

                channel1Gain.UpdateRemoteLocking(value.Channel1Gain);
                channel2Gain.UpdateRemoteLocking(value.Channel2Gain);
                channel3Gain.UpdateRemoteLocking(value.Channel3Gain);
                channel4Gain.UpdateRemoteLocking(value.Channel4Gain);

                channel1Delay.UpdateRemoteLocking(value.Channel1Delay);
                channel2Delay.UpdateRemoteLocking(value.Channel2Delay);
                channel3Delay.UpdateRemoteLocking(value.Channel3Delay);
                channel4Delay.UpdateRemoteLocking(value.Channel4Delay);

                Modules[0].Channels[0].OutputEqualizer.PhaseReverse.UpdateRemoteLocking(value.Channel1PhaseReverse);
                Modules[0].Channels[1].OutputEqualizer.PhaseReverse.UpdateRemoteLocking(value.Channel2PhaseReverse);
                Modules[1].Channels[0].OutputEqualizer.PhaseReverse.UpdateRemoteLocking(value.Channel3PhaseReverse);
                Modules[1].Channels[1].OutputEqualizer.PhaseReverse.UpdateRemoteLocking(value.Channel4PhaseReverse);

                // Crossover and custom FIR layers take their lock through a separate Locking
                // component, which is updated as state.
                Modules[0].Channels[0].OutputEqualizer.Layer.XOver1.Locking.UpdateRemoteState(value.Channel1XOver1);
                Modules[0].Channels[1].OutputEqualizer.Layer.XOver1.Locking.UpdateRemoteState(value.Channel2XOver1);
                Modules[1].Channels[0].OutputEqualizer.Layer.XOver1.Locking.UpdateRemoteState(value.Channel3XOver1);
                Modules[1].Channels[1].OutputEqualizer.Layer.XOver1.Locking.UpdateRemoteState(value.Channel4XOver1);

                Modules[0].Channels[0].OutputEqualizer.Layer.XOver2.Locking.UpdateRemoteState(value.Channel1XOver2);
                Modules[0].Channels[1].OutputEqualizer.Layer.XOver2.Locking.UpdateRemoteState(value.Channel2XOver2);
                Modules[1].Channels[0].OutputEqualizer.Layer.XOver2.Locking.UpdateRemoteState(value.Channel3XOver2);
                Modules[1].Channels[1].OutputEqualizer.Layer.XOver2.Locking.UpdateRemoteState(value.Channel4XOver2);

                Modules[0].Channels[0].OutputEqualizer.Layer.CustomFIR.Locking.UpdateRemoteState(value.Channel1CustomFir);
                Modules[0].Channels[1].OutputEqualizer.Layer.CustomFIR.Locking.UpdateRemoteState(value.Channel2CustomFir);
                Modules[1].Channels[0].OutputEqualizer.Layer.CustomFIR.Locking.UpdateRemoteState(value.Channel3CustomFir);
                Modules[1].Channels[1].OutputEqualizer.Layer.CustomFIR.Locking.UpdateRemoteState(value.Channel4CustomFir);

                // Damping, power limiter and peak limiter each hold their own locking component,
                // which is updated per channel like gain and delay.
                Modules[0].Channels[0].DampingController.DampingControllerLocking.UpdateRemoteLocking(
                    value.Channel1DampingControl);
                Modules[0].Channels[1].DampingController.DampingControllerLocking.UpdateRemoteLocking(
                    value.Channel2DampingControl);
                Modules[1].Channels[0].DampingController.DampingControllerLocking.UpdateRemoteLocking(
                    value.Channel3DampingControl);
                Modules[1].Channels[1].DampingController.DampingControllerLocking.UpdateRemoteLocking(
                    value.Channel4DampingControl);

                Modules[0].Channels[0].PowerLimiter.PowerLimiterLocking.UpdateRemoteLocking(
                    value.Channel1PowerLimiter);
                Modules[0].Channels[1].PowerLimiter.PowerLimiterLocking.UpdateRemoteLocking(
                    value.Channel2PowerLimiter);
                Modules[1].Channels[0].PowerLimiter.PowerLimiterLocking.UpdateRemoteLocking(
                    value.Channel3PowerLimiter);
                Modules[1].Channels[1].PowerLimiter.PowerLimiterLocking.UpdateRemoteLocking(
                    value.Channel4PowerLimiter);

                Modules[0].Channels[0].PeakLimiter.PeakLimiterLocking.UpdateRemoteLocking(value.Channel1PeakLimiter);
                Modules[0].Channels[1].PeakLimiter.PeakLimiterLocking.UpdateRemoteLocking(value.Channel2PeakLimiter);
                Modules[1].Channels[0].PeakLimiter.PeakLimiterLocking.UpdateRemoteLocking(value.Channel3PeakLimiter);
                Modules[1].Channels[1].PeakLimiter.PeakLimiterLocking.UpdateRemoteLocking(value.Channel4PeakLimiter);

                // The pre-output equalizer has one custom FIR lock, which is shared rather than
                // per channel.
                PreOutputEqualizer.Layer.CustomFIR.Locking.UpdateRemoteState(value.PreOutputEqCustomFir);

                // The flat table holds 16 slots per channel, indexed as filter.Id + channel.Index
                // * 16. For example, channel Index 2 with filter Id 5 reads slot 37. An Id of 16
                // or more would land in the next channel's block.
                var filtersLockingTable = value.ChannelParametricFilters;
                foreach (DSP4Module module in Modules)
                {
                    // The slot is chosen by the channel's own Index, not by its loop position, so
                    // the order of modules and channels does not change the mapping.
                    foreach (DSP4Channel channel in module.Channels)
                    {
                        foreach (ParametricFilter filter in channel.OutputEqualizer.Layer.ParametricFilters)
                        {
                            filter.Locking.UpdateRemoteState(
                                filtersLockingTable[filter.Id + channel.Index * 16]);
                        }
                    }
                }

                // Pre-output filters are not split per channel, so their table is indexed by
                // filter Id directly.
                var preOutFiltersLockingTable = value.PreOutputParametricFilters;
                foreach (PreOutputParametricFilter item in PreOutputEqualizer.Layer.ParametricFilters)
                {
                    item.Locking.UpdateRemoteState(preOutFiltersLockingTable[item.Id]);
                }

                OutputEqLockCode.UpdateRemoteState(value.OutputEqLockerCode);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Queues an enabled remote group for later processing. It returns true for any non-null
        /// group, including disabled ones, which are dropped.
        /// </summary>
        private bool UpdateGroupsDataHandler(Operation operation)
        {
            var remoteGroup = (UpdateGetGroupStruct) operation;
            if (remoteGroup != null)
            {
                if (remoteGroup.Enable)
                {
                    // The group is kept if a key in m_GroupsAssociationTable has an Id equal to
                    // the remote Guid, or if SynchronizeEditableFromRemote is set and true. A null
                    // SynchronizeEditableFromRemote counts as false.
                    if (m_GroupsAssociationTable.Where(kvp => kvp.Key.Id == remoteGroup.Guid).Any() ||
                        SynchronizeEditableFromRemote.HasValue && SynchronizeEditableFromRemote.Value)
                    {
                        // While a PAW import is in progress, qualifying groups are not queued.
                        if (!m_isImportingPaw)
                            GroupsOperations.Add(remoteGroup);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds one filter operation per index from parallel arrays, so every array must be at
        /// least as long as Id or the loop throws. Frequency, slope and gain for both A and B are
        /// narrowed to float.
        /// </summary>
        private bool UpdateGetGroupFilters(Operation operation)
        {
            var value = (UpdateGroupFilters) operation;
            for (var i = 0; i < value.Id.Length; i++)
            {
                var ope = new UpdateGetDSP4GroupFilter(0, value.Id[i],
                    value.Type[i], value.Layer[i], value.IsActive[i], value.Enable[i],
                    (float) value.FrequencyA[i], (float) value.SlopeA[i], (float) value.GainA[i],
                    (float) value.FrequencyB[i], (float) value.SlopeB[i], (float) value.GainB[i]);

                // Only active filters are queued, but every filter, active or not, is still
                // forwarded to the input equalizer below.
                if (ope.IsFilterActive)
                {
                    FiltersOperations.Add(ope);
                }

                InputEqualizer._UpdateInputEqualizerFilterOperationHandler(ope);
            }

            return true;
        }

        /// <summary>
        /// Queues a grouped filter only when FiltersOperations has no entry with the same GroupId,
        /// LayerId and FilterId, so repeated reports of one filter do not pile up. Ungrouped
        /// filters are ignored, and the handler returns true either way.
        /// </summary>
        private bool UpdateFilterGroup(Operation operation)
        {
            UpdateGetDSP4GroupFilter op = (UpdateGetDSP4GroupFilter)operation;
            
            if (op.IsGrouped)
            {
                 var systemFilters = FiltersOperations.Where(groupFilter =>
                     groupFilter.GroupId == op.GroupId && groupFilter.LayerId == op.LayerId &&
                     groupFilter.FilterId == op.FilterId);

                 if(systemFilters.Count() > 0)
                     systemFilters.First();
                else
                {
                    FiltersOperations.Add(op);
                }
            }
            return true;
        }

        /// <summary>
        /// Only the power LED setting is taken from the settings operation.
        /// </summary>
        private bool UpdateUpdateSettings(Operation operation)
        {
            var value = (UpdateSettings) operation;

            PowerLed.UpdateRemoteState(value.PowerLedOn);

            return true;
        }

        private bool UpdateFirmwareInfoOperationHandler(Operation operation)
        {
            // The operation must also carry a BaseCommand, otherwise the version is left unchanged
            // and false is returned.
            var firmwareInfo = (UpdateFirmwareInfo) operation;
            var command = (BaseCommand) operation.Command;
            if (firmwareInfo != null && command != null)
            {
                // The firmware string comes padded with NUL characters, which are stripped from
                // both ends. For example, "1.2\0\0" becomes "1.2".
                var vFirmwareInfo = firmwareInfo.FirmwareInfo.Trim('\0');
                UpdateFirmwareVersion(vFirmwareInfo);
                return true;
            }

            return false;
        }

        private bool UpdateSerialOperationHandler(Operation operation)
        {
            var value = (UpdateSerial) operation;

            return true;
        }

        private bool UpdateCurrentInputHandler(Operation operation)
        {
            var value = (UpdateInputPlaying) operation;

            // Unlike most handlers here, the result is whatever UpdateRemoteState reports for the
            // current input.
            return CurrentInputPlaying.UpdateRemoteState(value.CurrentInputChannel);
        }


        private bool UpdateInputEnableProcessingHandler(Operation operation)
        {
            var value = (UpdateInputEnableProcessing) operation;

            InputEqualizer.Enable.UpdateRemoteState(value.IsEnabled);
            return true;
        }

        private bool UpdateOutputChannelDampingValues(Operation operation)
        {
            var value = (UpdateOutputDampingValues) operation;

            // The same damping operation is passed to every channel's damping controller.
            foreach (DSP4Channel channel in GetChannels())
            {
                channel.DampingController.UpdateOutputDampingValuesOperationHandler(value);
            }

            return true;
        }

        private bool UpdatePreOutEqGain(Operation operation)
        {
            var value = (UpdatePreOutEqGain) operation;
            // The device reports gain as a linear factor, and it is stored in dB. For example, a
            // linear 1.0 becomes 0 dB.
            PreOutputEqualizer.Gain.UpdateRemoteState(ConversionHelper.LinearToDB(value.Gain));
            return true;
        }


        private bool UpdatePreOutEqDelay(Operation operation)
        {
            var value = (UpdatePreOutEqDelay) operation;
            // Delay is stored as received, without conversion.
            PreOutputEqualizer.Delay.UpdateRemoteState(value.Delay);
            return true;
        }

        private bool UpdatePreOutEqMuteAndPolarity(Operation operation)
        {
            var value = (UpdatePreOutEqMuteAndPolarity) operation;
            // Polarity is applied before mute, and both come from a single operation.
            PreOutputEqualizer.PhaseReverse.UpdateRemoteState(value.Polarity);
            PreOutputEqualizer.Mute.UpdateRemoteState(value.Mute);
            return true;
        }

        private bool UpdateOutputChannelCustomFilterTapsPortion(Operation operation)
        {
            var value = (UpdateCustomFilterTapsPortion) operation;
            // A null Channel addresses the pre-output equalizer's custom FIR, and that call's
            // result is returned. Otherwise the portion goes to every channel, and the handler
            // returns true.
            if (value.Channel == null)
            {
                return PreOutputEqualizer.Layer.CustomFIR._UpdateCustomFilterTapsPortion(value);
            }
            foreach (DSP4Channel channel in GetChannels())
            {
                channel.UpdateCustomFilterTapsPortion(value);
            }
            return true;
        }

        private bool UpdateOutputChannelCustomFilterParameters(Operation operation)
        {
            var value = (UpdateCustomFilterParameters) operation;
            // This uses the same routing as the taps portion: a null Channel goes to the
            // pre-output FIR, and any other value is passed to all channels.
            if (value.Channel == null)
            {
                return PreOutputEqualizer.Layer.CustomFIR._UpdateCustomFilterParameters(value);
            }
            foreach (DSP4Channel channel in GetChannels())
            {
                channel.UpdateCustomFilterParameters(value);
            }
            return true;
        }

        private bool UpdateInputChannelLayerModes(Operation operation)
        {
            var value = (UpdateLayersModes) operation;
            // Layer modes are handed to the input equalizer as they are.
            InputEqualizer._UpdateInputEqualizerLayersModesOperationHandler(value);

            return true;
        }

        private bool UpdateChannelParametricFilter(Operation operation)
        {
            var value = (UpdateParametricFilter) operation;

            // Every channel receives the same parametric filter operation.
            foreach (DSP4Channel channel in GetChannels())
            {
                channel.UpdateParametricFilters(value);
            }

            return true;
        }
    }
}
