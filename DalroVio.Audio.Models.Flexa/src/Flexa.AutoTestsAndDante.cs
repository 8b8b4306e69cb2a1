/*
 * Implements the Flexa device's automated test checks, Dante network control, tracked data, reset
 * handling and the collection of network settings that are kept out of synchronization. Auto tests
 * take a dictionary of component paths to values and either write them into the amplifier block or
 * compare them with each component's editable state, logging every problem through the auto test
 * logger. Dante changes are built as a DanteSettings object and handed to NetworkApplyHelper,
 * followed by a fixed four second wait and a synchronous GetDanteInfo command that reads the state
 * back. The Async variants run the same sequences on a separate task.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Extensions;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces.Network;
using DalroVio.DataMining.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Events.Interfaces;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.Audio.Models.Flexa
{
    public abstract partial class Flexa : SynchronizableEntity,
        IAuthenticatedDevice,
        IIsInErrorDevice,
        IProvideCommandRetries,
        IFirmwareVersionsAwareComponentContainer,
        IComponentContainer,
        IStatusAware,
        IViewModelable,
        IProvideViewModelGroupId,
        IProvideFirmwareVersions,
        IFeatureable,
        IReconfigurableEntity,
        IProvideInputSourceGroups,
        ISupportStandby,
        System.ComponentModel.INotifyPropertyChanged,
        IResetAware,
        ISupportLazyPiratePattern,
        INeedDetachTask,
        IProvideGPI,
        IEntityGeneratorQuerierHost,
        ICheckCanPaste,
        IGroupableEntity,
        IEntity,
        IProvideUniqueId,
        ISupportReset,
        IProvideName,
        ISupportEventDrivenCondition,
        IProvideEventSourceType,
        IProvideDeviceFamilyID,
        IProvideMainsLimit,
        IProvideUpdatingState,
        INeedCurrentSettingStatusModelId,
        IMainAutoTesets,
        ICanDoAutoTests,
        INeedRelinkGroup,
        IProvideVExtPresence,
        IProvideTemperature,
        IProvideTemperatureThresholds,
        IProvideMainsPresence,
        IProvideMacAddress,
        IProvideDspEnable,
        IHaveAudioProcessing,
        IProvideSystemListChannels,
        ISupportArmoniaRemoteAPI,
        IHaveSpeaker,
        IProvideTrackedData,
        IProvideDanteInfo,
        IRemoteableEntity,
        ICommandProducer,
        IProvideCommunicationAddress,
        IProvideDanteOuts,
        IHaveDynamicWifiSupport,
        ISupportUnitReplacement,
        IProvideSilentModeEnable,
        IProvideEcoMode,
        IProvidePtpDomain,
        IProvideDisplayModeEnable,
        IProvideActiveSourcesStatus,
        IInstSysDevice,
        IInstSysStatusAware<DalroVio.Audio.Common.InstallSys.Statuses.DeviceStatus>,
        IZoneableEntity,
        IRequireInternalZoneSceneUpdate,
        IRequireInternalSpeakerSceneUpdate,
        ICheckSupportForSources,
        IProvideNetworkConfig,
        IProvideNetworkApplying,
        IProvidePortConfig,
        IPresetManageableEx,
        IPresetManageable,
        ISupportPresetLoad,
        ISupportPresetSave,
        ISupportPresetLock,
        ISupportPresetImport,
        ISupportPresetManagement,
        IProvideCurrentPresetInfo,
        ISupportPresetModified,
        IMyPresetsAreSnapshots,
        IProvideMainOutputMeters,
        IProvideWaysCount,
        IProvideMainMute,
        IProvideMainInputMeters,
        ISupportSpeakerMatrix,
        IProvideMainPolarity,
        IProvideMainInputEqualizers,
        ISupportTuneSystemTest,
        IProvideMainImpedance,
        IProvideMainDampingControls,
        IProvideMainShadings,
        IProvideMainGains,
        IProvideMainDelays,
        ISupportWsMatch,
        IProvideGpiWrappers,
        ISupportConfigInput,
        IProvideWsMutes,
        ISupportWorkspaceMainsControl,
        IProvideMainsPhases,
        IProvideInputInfo,
        IProvideInputSourceLines,
        IBridgeableContainer
    {
        #region IAutoTests
        // Only Restore and Verify are handled; any other test type is logged as unsupported and
        // returns false.
        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            if (testType == AutoTestType.Restore || testType == AutoTestType.Verify)
            {
                // The parameter must be a Dictionary<string, object> keyed by component path;
                // anything else, including null, is logged and the call returns false.
                Dictionary<string, object> dict = parameter as Dictionary<string, object>;
                if (dict == null)
                {
                    PIoC.Get<IAutoTestLogger>().AddLog("ValuesDictionary is null", LogMessageType.Error);
                    return false;
                }
                // Despite its name this flag records a failure: it is set when a path is missing,
                // a component is not editable or a value does not match. The method returns its
                // negation, so one failure makes the whole test false, and an empty dictionary
                // returns true.
                bool executionSucceeded = false;

                foreach (var elem in dict)
                {
                    // Verify existence of component inside block
                    var toConvert = m_amplifierBlock.GetComponentFromPath(elem.Key);
                    // A missing path is logged and counted as a failure, and the loop moves on to
                    // the remaining entries.
                    if (toConvert == null)
                    {
                        PIoC.Get<IAutoTestLogger>().AddLog("Component " + elem.Key + " not exist!", LogMessageType.Error);
                        executionSucceeded = true;
                        continue;
                    }
                    // Execute command based on Tests capability
                    switch (testType)
                    {
                        case AutoTestType.Restore:
                            // After the first failure, Restore skips every later entry. For
                            // example, with paths A, missing B and C, only A is written. Verify
                            // keeps checking all entries.
                            if (executionSucceeded)
                            {
                                continue;
                            }
                            updateComponentEditableState(toConvert, elem.Value);

                            break;
                        case AutoTestType.Verify:
                            // Verify needs an editable component to compare against; any other
                            // component is logged and counts as a failure.
                            if (toConvert is not IEditableComponent toConvertEditable)
                            {
                                PIoC.Get<IAutoTestLogger>().AddLog("Component " + elem.Key + " isn't an editable component!", LogMessageType.Error);
                                executionSucceeded = true;
                                continue;
                            }
                            // A mismatch is reported only when the expected value converts to a
                            // valid component value and differs from EditableState by Equals. A
                            // value that cannot be converted is not counted as a failure here.
                            if (tryConvertObjectToValidComponentValue(toConvert, elem.Value, out object? convertedComponent)
                                && !toConvertEditable.EditableState!.Equals(convertedComponent))
                            {
                                executionSucceeded = true;
                                PIoC.Get<IAutoTestLogger>().AddLog($"Component {elem.Key} values not matching! EditableState: {toConvertEditable.EditableState}; Expected: {convertedComponent}", LogMessageType.Error);
                            }

                            break;
                    }
                }

                return !executionSucceeded;

            }
            else
            {
                PIoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Error);
                return false;
            }
        }

        #endregion

        #region IProvideDanteInfo
        // Returns without sending when Dante is absent, the device is still initializing or the
        // model does not support Dante settings. Otherwise GetDanteInfo runs synchronously and its
        // result and operation are discarded.
        public void RefreshDanteInfo()
        {
            if (Dante == null || IsInitializing || Model is not ISupportDanteSettings)
            {
                return;
            }

            _ = InvokeCommandSynchronous(new GetDanteInfoCommand(), out _);
        }

        public bool RefreshDanteName()
        {
            if (Dante == null || IsInitializing || Model is not ISupportDanteSettings)
            {
                return false;
            }

            // Requests only the name parameter. Success requires the returned operation to be a
            // GetDanteInfoOperation whose Name is non-empty and not "N/D".
            InvokeCommandSynchronous(new GetDanteInfoCommand(DanteParams.NAME), out Operation operation);
            if (operation == null)
            {
                return false;
            }

            return operation is GetDanteInfoOperation getDanteInfo && getDanteInfo.Name != "" && getDanteInfo.Name != "N/D";
        }

        public void ResetOtherDanteSettings()
        {
            // PTP values are included only when the model supports AES67 settings and the Dante
            // block allows changing the PTP domain; otherwise they stay null.
            bool isAes67 = Model is ISupportAES67Settings && Dante.CanChangePtpDomain;

            DanteConfig? configuration = default;
            // Models that can switch Dante configuration get one chosen by output count: four
            // output channels give THREE_CHANNELS and two give STEREO. Other models leave it null.
            if (Model is ICanSwitchDanteConfig)
            {
                configuration = (Model?.NumberOfOutputChannels > 2) ? DanteConfig.THREE_CHANNELS : DanteConfig.STEREO;
            }

            // PtpSlaveOnly and DisableTx are set to false only when their components report
            // Restricted exactly false. A restricted component or a missing Dante block leaves the
            // field null.
            var danteSettings = new NetworkApplyHelper.DanteSettings()
            {
                Latency = 2000,
                SampleRate = 48000,
                Aes67Enable = false,
                PtpDomain = isAes67 ? 0 : null,
                PtpPriority1 = isAes67 ? SETTING_STATUS_MULTICOMMAND_ACQUIRE_INTERVAL_MS : null,
                PtpPriority2 = isAes67 ? 100 : null,
                PtpSlaveOnly = Dante?.PtpSlaveOnly.Restricted == false ? false : null,
                DisableTx = Dante?.CurrentDisableTx.Restricted == false ? false : null,
                Configuration = configuration
            };
            // IsBusy is raised and cleared through the two callbacks passed to the helper. The
            // four second sleep then blocks the calling thread before the info is read back, so
            // callers that must not block use the Async variant.
            NetworkApplyHelper.ApplyDanteSettings(Dante, danteSettings, () => IsBusy = true, () => IsBusy = false);
            Thread.Sleep(4000);
            RefreshDanteInfo();
        }

        public void ResetOtherDanteSettingsAsync()
        {
            // Starts ResetOtherDanteSettings through the StartNewSingle task factory extension and
            // returns without waiting for it.
            Task.Factory.StartNewSingle(ResetOtherDanteSettings);
        }

        public void SetDanteName(string name)
        {
            // Only Name is set in the settings object, and no busy callbacks are passed, so IsBusy
            // is left unchanged. After the four second wait only the name is refreshed, and that
            // result is ignored.
            var danteSettings = new NetworkApplyHelper.DanteSettings()
            {
                Name = name
            };
            NetworkApplyHelper.ApplyDanteSettings(Dante, danteSettings, null, null);
            Thread.Sleep(4000);
            RefreshDanteName();
        }

        public void SetDanteNameAsync(string name)
        {
            Task.Factory.StartNewSingle(() => SetDanteName(name));
        }

        public void SetDanteSettings(string name, int? latency, int? sampleRate, bool? disableTx)
        {
            // With no name (null or empty) and no other value there is nothing to apply, so the
            // call returns without contacting the device.
            if (string.IsNullOrEmpty(name) && !latency.HasValue && !sampleRate.HasValue && !disableTx.HasValue)
            {
                return;
            }

            if (latency.HasValue)
            {
                // Latency is validated only when the supported list is non-null and non-empty. For
                // example, with supported values 1000 and 2000, a latency of 500 throws
                // InvalidOperationException listing "1000 2000".
                var latencies = getSupportedLatencies();
                if (latencies != null && latencies.Count > 0 && !latencies.Contains(latency.Value))
                {
                    throw new InvalidOperationException($"Unsupported latency '{latency.Value}', supported values are {string.Join(" ", latencies)}");
                }
            }

            if (sampleRate.HasValue)
            {
                // Sample rates are checked the same way against the Dante block's remote list.
                // With no Dante block or an empty list, any rate is accepted.
                var sampleRates = Dante?.AvailableSampleRates.RemoteState;
                if (sampleRates != null && sampleRates.Count > 0 && !sampleRates.Contains(sampleRate.Value))
                {
                    throw new InvalidOperationException($"Unsupported sample rate '{sampleRate.Value}', supported values are {string.Join(" ", sampleRates)}");
                }
            }

            // Values the caller left null are passed to the helper as null.
            var danteSettings = new NetworkApplyHelper.DanteSettings()
            {
                Name = name,
                Latency = latency,
                SampleRate = sampleRate,
                DisableTx = disableTx
            };
            NetworkApplyHelper.ApplyDanteSettings(Dante, danteSettings, () => IsBusy = true, () => IsBusy = false);
            Thread.Sleep(4000);
            RefreshDanteInfo();
        }

        #endregion

        /// <summary>
        /// Restituisce true se aggiornare il firmware Dante è consigliabile, falso altrimenti.
        /// </summary>
        /// <returns></returns>
        public bool ShouldUpdateDanteFw()
        {
            // Reads Dante once into a local so every check below uses the same block.
            var dante = Dante;
            // Advice is possible only when the firmware action is not restricted, the Dante
            // configuration is neither THREE_CHANNELS nor PARALLEL, and DanteOuts is a read-only
            // list of routes.
            if (dante != null
                && dante.GetAvailableFirmwareAction.Restricted == false
                && dante.Configuration.RemoteState is not DanteConfig.THREE_CHANNELS and not DanteConfig.PARALLEL
                && DanteOuts is IReadOnlyList<IDanteRoute> danteOuts)
            {
                // The weight of the linked sources is compared, through the CountLesserThan
                // extension, with the Dante outputs whose IsAvailable remote state is true. When
                // that check holds, an update is advised.
                int sharedSourcesWeight = getSharedSourcesWeight(findLinkedSources());
                if (danteOuts.CountLesserThan(sharedSourcesWeight, x => x.IsAvailable.RemoteState))
                {
                    return true;
                }
                if (InputProcessing?.ProcessingLines is ObservableCollection<ISignalProcessingLine> processingLines
                    && InputSource is InputSource inputSource)
                {
                    int zonesCount = processingLines.OfType<InputProcessingLine>().SelectMany(x => x.Zones).Distinct().Count();
                    int correctSourcesCount = inputSource.Sources.OfType<DigitalSignalSource>().Count(x => x.GetSourceAlarmSeverity() == DalroVio.Entities.AlarmSeverity.NoAlarm);
                    // Integer division halves the count of digital sources without alarm. With 3
                    // such sources the limit is 1, so 2 distinct zones across the input lines
                    // already advise an update.
                    if (zonesCount > (correctSourcesCount / 2))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #region TrackedData

        public int GetDeviceFamilyId()
        {
            return Model.DeviceFamily.ID;
        }

        // Virtual so derived devices can add entries. The base adds only MainsPhases, as the
        // remote state's text, for tri-phase models; otherwise it returns an empty dictionary.
        public virtual Dictionary<string, string> GetTrackedData()
        {
            var rv = new Dictionary<string, string>();

            if (Model is ISupportTriPhase)
            {
                rv["MainsPhases"] = MainsPhases.RemoteState.ToString();
            }

            return rv;
        }

        #endregion

        public void OnReset()
        {
            // Only with an active link, every digital source has its tapping command invoked with
            // its current decoded editable state, re-applying that value. Sources whose
            // InvokeCommand is null are skipped.
            if (IsLinkActive)
            {
                if (InputSource is InputSource inputSource)
                {
                    inputSource.Sources.OfType<DigitalSignalSource>().ForEach(source =>
                    {
                        source.Tapping.InvokeCommand?.Invoke(source.Tapping.DecodedEditableState);
                    });
                }
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// A function is provided to load Parameters should not be sent externally
        /// </summary>
        /// <returns>ValuesDictionary</returns>
        public Dictionary<string, object>? GetNonSynchronizableReplacementParams()
        {
            // Keys are component paths from GetComponentPath and values are each component's
            // State, so a repeated path overwrites the earlier entry. The dictionary is returned
            // even when empty, never null.
            var data = new Dictionary<string, object>();

            void Store(IComponent component)
            {
                data[component.GetComponentPath()] = component.State;
            }

            // Gateway and DNS are stored only for interfaces that implement those capabilities.
            // Addressing mode, static IP and netmask are stored for every interface passed in.
            void StoreInterface(INetworkInterface netInterface)
            {
                if (netInterface is INetworkInterfaceWithGateway netInterfaceWithGateway)
                {
                    Store(netInterfaceWithGateway.StaticGateway);
                }
                if (netInterface is INetworkInterfaceWithDNS netInterfaceWithDNS)
                {
                    Store(netInterfaceWithDNS.StaticDNS);
                }
                Store(netInterface.AddressingMode);
                Store(netInterface.StaticIp);
                Store(netInterface.StaticNetMask);
            }

            Blocks.DanteConfiguration? dante = Dante;
            if (dante != null)
            {
                var modelWithDanteSettings = Model as ISupportDanteSettings;
                var modelWithAes67Enable = Model as ISupportAES67Settings;

                Store(dante.NetworkConfiguration.CurrentPortConfiguration);
                StoreInterface(dante.NetworkConfiguration.Dante0);
                StoreInterface(dante.NetworkConfiguration.Dante1);
                // AES67 status is stored only when the model reports SupportsAes67Enable as true.
                // A model without Dante settings support skips it.
                if (modelWithDanteSettings?.SupportsAes67Enable == true)
                {
                    Store(dante.CurrentAes67Status);
                }

                // PTP values use the same condition as ResetOtherDanteSettings: AES67 model
                // support plus a changeable PTP domain.
                if (modelWithAes67Enable != null && dante.CanChangePtpDomain)
                {
                    Store(dante.PtpDomain);
                    Store(dante.PtpPriority1);
                    Store(dante.PtpPriority2);
                    Store(dante.PtpSlaveOnly);
                }
                Store(dante.CurrentSampleRate);
                Store(dante.Latency);
                Store(dante.Name);
                // Configuration and DisableTx are stored only for models that declare those
                // capabilities.
                if (Model is ICanSwitchDanteConfig)
                {
                    Store(dante.Configuration);
                }
                if (Model is ISupportDisableDanteTx)
                {
                    Store(dante.CurrentDisableTx);
                }
            }

            // Ethernet interface settings and NTP are stored whenever Networking is the concrete
            // Networking type. WiFi hotspot settings, including SSID and passphrase, are added
            // only for models that support WiFi.
            if (Networking is Networking networking)
            {
                StoreInterface(networking.Eth0);

                Store(networking.Eth0.EthernetNTP);

                if (Model is ISupportWifi)
                {
                    StoreInterface(networking.WiFiHotspot);
                    Store(networking.WiFiHotspot.WifiChannel);
                    Store(networking.WiFiHotspot.WifiCountry);
                    Store(networking.WiFiHotspot.WifiDhcpFrom);
                    Store(networking.WiFiHotspot.WifiDhcpTo);
                    Store(networking.WiFiHotspot.WifiSsid);
                    Store(networking.WiFiHotspot.WifiFrequency);
                    Store(networking.WiFiHotspot.WifiSecurityPassphrase);
                    Store(networking.WiFiHotspot.WifiSecurityType);
                }
            }

            return data;
        }
    }
}
