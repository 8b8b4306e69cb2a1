/*
 * Implements the DSP4 entity's device-facing interfaces on top of component state that is read
 * remotely. It exposes output-voltage and headroom ranges, and builds history-monitor plots for
 * each module and channel. It pushes DSP-load limiting down the whole component tree and turns
 * temperature readings into states using thresholds. It also reports and applies network settings
 * for a single port protocol. Nested data and token classes carry group snapshots; the advanced
 * token later writes device filter results into a generated group's equalizer layers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Windows.Helpers;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.DSP4.Components.Details;
using DalroVio.CurvesOperations;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Graphics.Media;
using DalroVio.Network.Abstraction;

using DalroVio.Audio.Common.Wrappers;
namespace DalroVio.Audio.Models.DSP4
{
    public partial class DSP4 : SynchronizableEntity, IFeatureable,
        IPresetManageable, ISupportPresetLoad, ISupportPresetSave, ISupportPresetLock, ISupportPresetImport, ISupportPresetManagement,
        ISupportOutputVoltageLevel, IProvideGainReduction, IProvideMainsPresence, IProvideCurrentPresetInfo, ISupportPresetModified, ISupportInputProcessing, IBasicGroupWrappable,
        IAdvancedGroupWrappable, ISupportAuxPresetCommand, IProvideRoleInfo, IMonitorable, ISupportChannelAvailability, IProvideMainMute, IProvideWaysCount,IHaveDspLoadLimitations,
        ISupportBypassInputEq, IProvideWsMutes, IStatusAware, ILogMeasures, IProvideDelayOnLoadingPreset, IProvideNetworkConfig, IProvideNetworkApplying,
        ISupportTuneSystemTest, IProvideRbMute, IProvideTemperature, IProvideTemperatureThresholds
    {
        public double WayOutputVoltage => OutputVoltageLevel.RemoteState;
        /// <summary>
        /// Both range properties rely on StateDetails implementing
        /// IRangedStateDetails&lt;double&gt;; otherwise the as-cast yields null and reading Minimum
        /// or Maximum throws.
        /// </summary>
        public double WayOutputVoltageMinimum => (OutputVoltageLevel.StateDetails as IRangedStateDetails<double>).Minimum;
        public double WayOutputVoltageMaximum => (OutputVoltageLevel.StateDetails as IRangedStateDetails<double>).Maximum;

        #region IProvideGainReduction class implementation

        public double WayHeadroom
        {
            get
            {
                // A gain reduction larger than 0.01 in magnitude wins; otherwise global headroom
                // is shown negated. For example, GainReduction 0.005 with GlobalHeadroom 6 gives
                // -6, while GainReduction -3 gives -3.
                double headroom = Math.Abs(GainReduction.RemoteState) > 0.01 ? GainReduction.RemoteState : -GlobalHeadroom.RemoteState;
                // Clamps into the fixed [-48, 18] window below, so a raw -60 is reported as -48.
                return headroom.Clamp(WayHeadroomMinimum, WayHeadroomMaximum);
            }
        }

        public double WayHeadroomMaximum => 18;

        public double WayHeadroomMinimum => -48;

        public bool GainReductionLimiting => false;

        #endregion

        public bool ShowAlarmOnGroupOverview => false;

        public List<RemoteableComponent<bool>> MutableChannels => m_MutableChannels;

        public List<string> MutableChannelsDescription => m_MutableChannelsDescription;

        public string AdditionalDescription => m_AdditionalDescription;

        /// <summary>
        /// Only EditableState changes trigger an overall-mute recomputation; notifications for
        /// other properties on the same mute are ignored.
        /// </summary>
        private void Mute_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<bool>.EditableState))
                UpdateOverallMute();
        }

        public Common.HistoryMonitor.PlotGroup GenerateCommonPlotGroup()
        {
            return null;
        }

        /// <summary>
        /// Builds one wrapper per module. Each wrapper holds a shared, untitled temperature group,
        /// then one group per channel with voltage, current, derived power and load impedance. The
        /// wrapper title joins the channels' user-facing indexes with dashes, so channels 1 and 2
        /// give "CH 1-2".
        /// </summary>
        public IList<Common.HistoryMonitor.PlotWrapper> GeneratePlotWrappers()
        {
            List<Common.HistoryMonitor.PlotWrapper> contents = new List<Common.HistoryMonitor.PlotWrapper>();

            foreach (var module in Modules)
            {
                var plotWrap = new Common.HistoryMonitor.PlotWrapper($"CH {String.Join("-", module.Channels.Select(c => c.GlobalIndexForUser))}");

                var groupShared = new Common.HistoryMonitor.PlotGroup("", Color.White);
                groupShared.Add(new(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Temperature), module.Temperature, Color.FromRgb(222, 182, 0)));
                plotWrap.Add(groupShared);

                foreach (var ch in module.Channels)
                {
                    var group = new Common.HistoryMonitor.PlotGroup($"{LocalizationManager.GetResource<string>(AudioCommonTextKeys.Channel)} {ch.GlobalIndexForUser}", ChannelColors.GetPrimaryColorForChannel(ch.GlobalIndex));

                    var voltage = new Common.HistoryMonitor.PlotItem(LocalizationManager.GetResource<string>(AudioCommonTextKeys.OutputVoltage), ch.VoltageMeter, Color.CornflowerBlue);
                    group.Add(voltage);

                    group.Add(new(LocalizationManager.GetResource<string>(AudioCommonTextKeys.OutputCurrent), ch.CurrentMeter, Color.Magenta));

                    // Sets the power plot's upper bound from the voltage generator's maximum:
                    // divide by 1.41, square, halve, then divide by 1000 for kilowatts. A maximum
                    // of 200 gives 141.84, then 20119.7, then 10059.9, then 10.06, which rounds to
                    // 10.
                    double maxWatts = Math.Round(Math.Pow((voltage.Generator.Max / 1.41), 2) / 2 / 1000);
                    // Power is derived sample by sample as 0.5 × current × voltage / 1000 in
                    // kilowatts, plotted from 0 up to the bound computed above.
                    group.Add(new(LocalizationManager.GetResource<string>(AudioCommonTextKeys.OutputPower),
                        new Common.HistoryMonitor.AdvancedHistoryGenerator(ch.CurrentMeter, ch.VoltageMeter, (a, b) => 0.5 * a * b / 1000, 0, maxWatts, UnitMeasure.KiloWatt), Color.SteelBlue));

                    // Impedance is plotted on a fixed 0 to 25 scale.
                    group.Add(new(LocalizationManager.GetResource<string>(AudioCommonTextKeys.AvgLoadImpendance), new Common.HistoryMonitor.HistoryGenerator<double>(ch.LoadImpedance, 0, 25), Color.DarkCyan));

                    plotWrap.Add(group);
                }
                contents.Add(plotWrap);
            }

            return contents;
        }

        public IReadOnlyList<LineMutesComponentsWrapper> MainMutes => m_mainMutes.AsReadOnly();

        /// <summary>
        /// Setting the same value does nothing. A change is pushed to every descendant before this
        /// entity raises its own notification, so listeners see the children already updated.
        /// </summary>
        public bool LimitDspLoad
        {
            get { return m_limitDspLoad; }
            set
            {
                if (value == m_limitDspLoad) return;
                m_limitDspLoad = value;
                limitDspLoadForChildrens();
                OnPropertyChanged(nameof(LimitDspLoad));
            }
        }

        /// <summary>
        /// Visits the full tree, not just direct children, and copies this entity's flag onto each
        /// node that implements IHaveDspLoadLimitations.
        /// </summary>
        private void limitDspLoadForChildrens()
        {
            foreach (var item in GetAllChildrens().OfType<IHaveDspLoadLimitations>())
            {
                item.LimitDspLoad = LimitDspLoad;
            }
        }

        /// <summary>
        /// Walks the tree lazily, depth-first and pre-order. Each child is yielded before its own
        /// descendants, starting from GetChildren() and then following each container's Children.
        /// </summary>
        public IEnumerable<IComponentContainer> GetAllChildrens()
        {
            foreach (var child in GetChildren())
            {
                yield return child;
                foreach (var descendant in GetAllChildrens(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Same traversal as above but rooted at an arbitrary container; the root itself is not
        /// yielded.
        /// </summary>
        public IEnumerable<IComponentContainer> GetAllChildrens(IComponentContainer container)
        {
            foreach (var child in container.Children)
            {
                yield return child;
                foreach (var descendant in GetAllChildrens(child))
                {
                    yield return descendant;
                }
            }
        }

        #region Load managing

        private void DSPLoad_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to remote-state changes of the load component.
            if (e.PropertyName.Equals(nameof(DSPLoad.RemoteState)))
            {
                // Limiting switches on when the load is strictly above the alarm threshold and off
                // again at or below it. The cast through object throws if the details are not
                // DSP4LoadStateDetails.
                LimitDspLoad = DSPLoad.RemoteState > ((DSP4LoadStateDetails)(object)DSPLoad.StateDetails).AlarmThreshold;
            }
        }
        #endregion

        #region ISupportBypassInputEq

        public RemoteableComponent<bool> SupportBypassInputEq => InputEqualizer.Enable;

        /// <summary>
        /// Bypass is offered only while the entity is not in safe mode.
        /// </summary>
        public bool CanBypassInputEq
        {
            get
            {
                return !IsInSafeMode;
            }
        }
        #endregion

        #region IProvideWsMutes

        /// <summary>
        /// Explicit implementation, so it is visible only through IProvideWsMutes. Channels whose
        /// visibility is Lock are left out of the mute list.
        /// </summary>
        IEnumerable<ISupportWsMute> IProvideWsMutes.SupportedMutes
        {
            get
            {
                return m_availableChannels.Where(x => x.ChannelVisibility.EditableState != LockingType.Lock);
            }
        }

        #endregion

        #region IProvideMainMute

        ///<summary>
        /// Considering a three way amplifier with two line it will means 2 different mains mute for the line return true.
        /// If the RemoteableComponent<bool>  EditableState will set to false all the lines of the same line in the different modules will be affected. 
        ///</summary>
        public int MainMutesCount => m_mainMutes.Count;

        #endregion

        #region IProvideWaysCount

        /// <summary>
        /// Counts active channels across all modules; two modules with 3 and 2 active channels give
        /// 5.
        /// </summary>
        public int WayCount => Modules.Sum(x => x.Channels.Count(ch => ch.IsItemActive));

        #endregion

        #region IGroupable

        /// <summary>
        /// The entity is its own single groupable, which is why GroupablesCount is 1.
        /// </summary>
        public IEnumerable<IGroupable> Groupables
        {
            get { yield return this; }
        }

        public int GroupablesCount => 1;

        public int ArrayGroupPosition { get; set; }

        public bool IsGroupped { get; set; }

        public IGroup LinkedArrayGroup { get; set; }

        #endregion

        #region ISupportTuneSystemTest

        public IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes => m_tuneSystemTestMutes.AsReadOnly();

        public int TuneSystemTestMutesCount => m_tuneSystemTestMutes.Count;

        public void EnableSignalGenerator()
        {
            // not implemented
        }
        public void DisableSignalGenerator()
        {
            // not implemented
        }

        public void SetSignalGain(double value)
        {
            // not implemented
        }
        public bool SupportSignalGenerator => false;

        #endregion

        #region IProvideOverallMute

        public IEditableComponent<bool> ProvideMute => Mute;

        #endregion

        #region IProvideRbMute



        #endregion

        #region others

        public void RiseModulesPropertyChanged()
        {
            OnPropertyChanged(nameof(Modules));
        }
        #endregion

        #region IProvideTemperature

        public RemoteComponent<double> Temperature { get; private set; }

        public RemoteComponent<int> TemperaturePercentage { get; private set; }

        /// <summary>
        /// Protection is reported from the low threshold upward, inclusive.
        /// </summary>
        bool IProvideTemperature.TempProtection
        {
            get
            {
                return Temperature.RemoteState >= TemperatureLowThreshold;
            }
        }

        TemperatureState IProvideTemperature.TempState
        {
            get
            {
                // The high threshold is tested first so the more severe state wins. With a low
                // threshold of 70 and a high threshold of 80, a reading of 82 is HighTemperature,
                // 75 is LogicalSafeMode and 60 is Normal.
                if (Temperature.RemoteState >= TemperatureHighThreshold)
                    return TemperatureState.HighTemperature;


                if (Temperature.RemoteState >= TemperatureLowThreshold)
                    return TemperatureState.LogicalSafeMode;

                return TemperatureState.Normal;
            }
        }
        #endregion

        #region IProvideTemperatureThresholds
        /// <summary>
        /// The warning threshold is the high threshold, while the alarm threshold is fixed at 85.
        /// </summary>
        double IProvideTemperatureThresholds.TemperatureWarningThreshold => TemperatureHighThreshold;

        double IProvideTemperatureThresholds.TemperatureLowThreshold => TemperatureLowThreshold;

        double IProvideTemperatureThresholds.TemperatureAlarmThreshold => 85;
        #endregion
        public bool IsLoadingPreset { get; set; } = false;

        public IPAddress HypotheticalIP
        {
            get => m_hypotheticalIP;
            set
            {
                // The static Equals handles null on either side, so clearing or setting the
                // address raises a notification only on a real change.
                if (Equals(m_hypotheticalIP, value)) return;
                m_hypotheticalIP = value;

                OnPropertyChanged(nameof(HypotheticalIP));
            }
        }

        public bool IsApplyingNetwork
        {
            get => m_isApplyingNetwork;
            set
            {
                // Notification is raised only when the flag actually flips.
                if (m_isApplyingNetwork == value) return;
                m_isApplyingNetwork = value;

                OnPropertyChanged(nameof(IsApplyingNetwork));
            }
        }

        public IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> AvailablePortProtocols
        {
            get { return m_availablePortProtocols; }
            private set
            {
                // Dictionaries compare by reference here, so each new dictionary assigned by
                // UpdateAvailablePortProtocols raises a change even if its contents are identical.
                if (Equals(m_availablePortProtocols, value)) return;
                m_availablePortProtocols = value;

                OnPropertyChanged(nameof(AvailablePortProtocols));
            }
        }

        public bool UsesPortsInsteadOfProtocols => false;

        /// <summary>
        /// Blocks until the command completes; the resulting operation is discarded, so any
        /// refreshed values arrive through the entity's components.
        /// </summary>
        public void RefreshNetworkingInfos()
        {
            InvokeCommandSynchronous(new GetNetworkParameters(), out var operation);
        }



        public bool SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings)
        {
            // Only Channel1 is configurable; any other protocol returns false without touching
            // Network.
            if (protocol != PortProtocol.Channel1)
            {
                return false;
            }

            return Network.SetIPConfiguration(netInterfaceSettings);
        }

        /// <summary>
        /// Runs on a background task keyed by RecursiveInvokeContextKey. It rebuilds the single
        /// Channel1 entry from the current addressing mode and replaces the whole dictionary, which
        /// raises the property change.
        /// </summary>
        public void UpdateAvailablePortProtocols()
        {
            Task.Factory.StartNewRecursive(() =>
            {
                var addressingMode = DSP4Helper.ToNetworkRouting(Network.AddressingMode.RemoteState);
                IPAddress ipAddress;
                IPAddress subnetMask;
                IPAddress gateway;
                if (addressingMode == NetworkRouting.DHCP)
                {
                    // Under DHCP the address currently used to reach the device is reported if it
                    // is an IPAddress, otherwise Any; mask and gateway are always reported as Any.
                    ipAddress = CommunicationAddress?.Address as IPAddress ?? IPAddress.Any;
                    subnetMask = IPAddress.Any;
                    gateway = IPAddress.Any;
                }
                else
                {
                    // In static mode the three values come straight from the device's stored
                    // static settings.
                    ipAddress = Network.StaticIPAddress.RemoteState;
                    subnetMask = Network.StaticSubnetMask.RemoteState;
                    gateway = Network.StaticGateway.RemoteState;
                }
                AvailablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>
                {
                    [PortProtocol.Channel1] =
                        new PortProtocolFeatures(
                            new NetInterfaceSettings(addressingMode, ipAddress, subnetMask, gateway),
                            false,
                            true)
                };
            }, RecursiveInvokeContextKey);
        }

        #region RecursiveInvokeContext

        #endregion

        #region Augmutation methods

        /// <summary>
        /// A fixed 500 ms interval shared by all instances.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Immutable snapshot of a basic group: every property has a private setter and is assigned
        /// only in the constructor.
        /// </summary>
        protected class BasicGroupData : EntityData
        {
            public string Name { get; private set; }
            public bool IsMuted { get; private set; }
            public double OutputAttenuation { get; private set; }
            public DalroVio.Audio.ChannelIdentifier Channel { get; private set; }

            public BasicGroupData(Guid guid, string modelId, ChannelIdentifier channel, string name, bool isMuted, double outputAttenuation)
                : base(guid, modelId)
            {
                Channel = channel;
                Name = name;
                IsMuted = isMuted;
                OutputAttenuation = outputAttenuation;
            }
        }

        /// <summary>
        /// Common identity for group snapshots, holding the entity id and the model id it belongs
        /// to.
        /// </summary>
        protected abstract class EntityData
        {
            public Guid Id { get; private set; }

            public string ModelId { get; private set; }

            protected EntityData(Guid id, string modelId)
            {
                Id = id;
                ModelId = modelId;
            }
        }

        /// <summary>
        /// Pairs a generation entry with the snapshot it was created from. Subclasses decide how a
        /// completed device operation finishes building the entry's entity.
        /// </summary>
        protected abstract class GenerationToken
        {
            public EntityGenerationEntry Entry { get; private set; }

            public EntityData Data { get; private set; }

            protected GenerationToken(EntityGenerationEntry entry, EntityData data)
            {
                Entry = entry;
                Data = data;
            }

            public abstract bool TryCompleteGeneration(Operation operation);
        }

        protected class AdvancedGroupData : BasicGroupData
        {
            public float Gain { get; private set; }
            public float Delay { get; private set; }
            public IEnumerable<FilterData> Filters { get; private set; }

            public AdvancedGroupData(Guid id, string modelId, ChannelIdentifier channel, string name, bool isMuted, double outputAttenuation, float gain, float delay, IEnumerable<FilterData> filters)
                : base(id, modelId, channel, name, isMuted, outputAttenuation)
            {
                Gain = gain;
                Delay = delay;
                Filters = filters;
            }
        }

        protected class AdvancedGroupGenerationToken : GenerationToken
        {
            /// <summary>
            /// Hides the base Data with a typed view; the constructor accepts only
            /// AdvancedGroupData, so the cast matches what was stored.
            /// </summary>
            new private AdvancedGroupData Data => (AdvancedGroupData)base.Data;

            public UpdateGetDSP4GroupFilter[] FiltersOperations { get; set; }

            public AdvancedGroupGenerationToken(EntityGenerationEntry entry, AdvancedGroupData data)
                : base(entry, data) { }

            /// <summary>
            /// FiltersOperations must be assigned before this runs, since the loop enumerates it
            /// directly. For each operation, the code finds the snapshot filter with the same
            /// FilterId, locates the layer at its LayerId, and fetches the sub-item named
            /// "filters.{GroupFilterId}". It then writes the reported type, frequencies, gains,
            /// slopes and enable flag into that sub-item.
            /// </summary>
            public override bool TryCompleteGeneration(Operation operation)
            {
                var group = (IAdvancedGroup)Entry.Entity;

                foreach (var updateFilter in FiltersOperations)
                {
                    // Null slots in the operations array are skipped rather than aborting the
                    // remaining filters.
                    if (updateFilter is null) continue;

                    var filter = Data.Filters.FirstOrDefault(f => { return f is null ? false : updateFilter.FilterId.Equals(f.FilterId); });

                    if (filter is null) continue;

                    // An index past the end gives null, which the next check skips. A layer of a
                    // type other than DynamicLayer makes the cast throw.
                    var layer = (DynamicLayer)group.Equalizer.Layers.ElementAtOrDefault(filter.LayerId);
                    if (layer is null)
                        continue;

                    // The as-cast and the null-conditional call quietly skip sub-items that are
                    // missing or are not dual raised-cosine shelf filters.
                    DualRaisedCosineShelfFilter groupFilter = layer.GetDefaultSubItem($"filters.{filter.GroupFilterId}") as DualRaisedCosineShelfFilter;
                    // The operation's type is converted through int, so the numeric values of the
                    // two type enumerations must line up.
                    groupFilter?.SetFilterState((DualRaisedCosineShelfType)(int)updateFilter.Type, updateFilter.FrequencyA, updateFilter.FrequencyB, updateFilter.GainA, updateFilter.GainB, updateFilter.SlopeA, updateFilter.SlopeB, updateFilter.IsEnabled);
                }

                // The method reports success whether or not any filter was matched.
                return true;
            }
        }

        /// <summary>
        /// Links a group filter to its device filter id, the equalizer layer index it lives in, and
        /// a checksum value.
        /// </summary>
        public class FilterData
        {
            public uint GroupFilterId { get; private set; }
            public uint FilterId { get; private set; }
            public ushort LayerId { get; private set; }
            public ushort CRC { get; private set; }

            public FilterData(uint groupFilterId, uint filterId, ushort layerId, ushort crc)
            {
                GroupFilterId = groupFilterId;
                FilterId = filterId;
                LayerId = layerId;
                CRC = crc;
            }

            public override string ToString()
            {
                // For example, GroupFilterId 3, FilterId 17, CRC 4660 and LayerId 1 print as
                // "Filter 3 (17, 4660) @ Layer 1".
                return $"Filter {GroupFilterId} ({FilterId}, {CRC}) @ Layer {LayerId}";
            }
        }

        #endregion
    }
}
