/*
 * Pushes Dante audio-network settings and device network settings to a Flexa device. Each
 * requested value is compared with the state the device last reported, and only the values that
 * differ are sent. ApplyDanteSettings gathers the changed Dante fields into one info command and
 * runs any Dante firmware load as a second step. ApplyNetworkSettings sends either a single full
 * configuration command or an ordered series of commands, then polls the device until its reported
 * state matches. Both methods rely on WaitRebootDanteInfo, which blocks until the device answers a
 * Dante query after a reboot. GetHtChannel is a separate mapping from a Wi-Fi channel to an HT
 * channel width.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Helpers;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces.Network;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Extensions;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.Flexa.Helpers;

public static class NetworkApplyHelper
{
    /// <summary>
    /// A null field in settingsToApply means "leave unchanged", and a non-null field is sent only
    /// when it differs from the matching RemoteState. The two callbacks are passed through to
    /// WaitRebootDanteInfo.
    /// </summary>
    public static void ApplyDanteSettings( DanteConfiguration dante, DanteSettings settingsToApply,
        Action? rebootWaitBegin = null, Action? rebootWaitEnd = null )
    {
        // Turns a nullable into a flag plus a value, so each comparison below short-circuits when
        // that setting is absent. When it returns false the out value is default, and the && stops
        // before that value is read.
        bool LoadValid<T>( T? value, out T valid ) where T : struct
        {
            if( value.HasValue )
            {
                valid = value.Value;
                return true;
            }
            else
            {
                valid = default;
                return false;
            }
        }

        bool sampleRateDifferent = LoadValid( settingsToApply.SampleRate, out int sr )
                                   && sr != dante.CurrentSampleRate.RemoteState;
        bool latencyDifferent = LoadValid( settingsToApply.Latency, out int latency )
                                && latency != dante.Latency.RemoteState;
        bool aes67Different = LoadValid( settingsToApply.Aes67Enable, out bool aes67 )
                              && aes67 != dante.CurrentAes67Status.RemoteState;
        // A configuration change is dropped entirely while the available firmware action is
        // Restricted, so no firmware load happens in that case.
        bool configurationDifferent = LoadValid( settingsToApply.Configuration, out DanteConfig conf )
                                      && conf != dante.Configuration.RemoteState
                                      && !dante.GetAvailableFirmwareAction.Restricted;
        string? newName = settingsToApply.Name;
        // Name is a reference type, so null rather than HasValue marks it as absent.
        bool nameDifferent = newName != null && newName != dante.Name.RemoteState;
        bool ptpDomainDifferent = LoadValid( settingsToApply.PtpDomain, out int ptd )
                                  && ptd != dante.PtpDomain.RemoteState;
        bool ptpPriorityDifferent = LoadValid( settingsToApply.PtpPriority1, out int ptpP )
                                    && ptpP != dante.PtpPriority1.RemoteState;
        bool ptpPriority2Different = LoadValid( settingsToApply.PtpPriority2, out int ptpP2 )
                                     && ptpP2 != dante.PtpPriority2.RemoteState;
        bool ptpSlaveOnlyDifferent = LoadValid( settingsToApply.PtpSlaveOnly, out bool ptpSl )
                                     && ptpSl != dante.PtpSlaveOnly.RemoteState;
        bool disableTxDifferent = LoadValid( settingsToApply.DisableTx, out bool disableTx )
                                  && disableTx != dante.CurrentDisableTx.RemoteState;

        // The configuration change is left out of this test because the firmware load below
        // handles it on its own.
        if( sampleRateDifferent || latencyDifferent || aes67Different || nameDifferent || ptpDomainDifferent
            || ptpPriorityDifferent || ptpPriority2Different || ptpSlaveOnlyDifferent || disableTxDifferent )
        {
            SetDanteInfoCommand cmd = new SetDanteInfoCommand();

            // Only the PTP slave-only, DisableTx and AES67 changes raise this flag. The other
            // fields are applied without asking for a reboot.
            bool reboot = false;

            if( sampleRateDifferent )
                cmd.SampleRate = sr;

            if( latencyDifferent )
                cmd.Latency = latency;

            if( ptpDomainDifferent )
                cmd.PtpDomain = ptd;

            if( ptpPriorityDifferent )
                cmd.PtpPriority1 = ptpP;

            if( ptpPriority2Different )
                cmd.PtpPriority2 = ptpP2;

            if( ptpSlaveOnlyDifferent )
            {
                cmd.PtpSlaveOnly = ptpSl;
                reboot = true;
            }

            if( disableTxDifferent )
            {
                cmd.DisableTx = disableTx;
                reboot = true;
            }

            if( aes67Different )
            {
                cmd.Aes67Status = aes67;
                reboot = true;
            }

            if( nameDifferent )
                cmd.Name = newName;

            // When a firmware load will follow, this command asks for no reboot, because the load
            // is followed by its own reboot wait. Example: AES67 and configuration both change, so
            // Reboot stays false and the device is waited on only once, after the load.
            if( reboot && !configurationDifferent )
                cmd.Reboot = true;

            // The command runs synchronously with a 10000 ms timeout, and the flow goes on to the
            // reboot check whatever the result of the operation.
            dante.InvokeCommandSynchronous( cmd, out var op, 10000 );
            // This tests cmd.Reboot rather than the local flag, so no wait happens here when the
            // reboot was deferred to the firmware load.
            if( cmd.Reboot )
                WaitRebootDanteInfo( (Flexa)dante.RootEntity, rebootWaitBegin, rebootWaitEnd );
        }

        // The firmware load gets a longer timeout of 40000 ms and is always followed by a reboot
        // wait. The cast to Flexa throws if the root entity is not a Flexa.
        if( configurationDifferent )
        {
            dante.InvokeCommandSynchronous( new LoadDanteFirmwareCommand( conf ), out var op, 40000 );
            WaitRebootDanteInfo( (Flexa)dante.RootEntity, rebootWaitBegin, rebootWaitEnd );
        }
    }

    /// <summary>
    /// A null property means that setting is left untouched on the device.
    /// </summary>
    public record DanteSettings
    {
        public bool? Aes67Enable { get; init; }
        public DanteConfig? Configuration { get; init; }
        public bool? DisableTx { get; init; }
        public int? Latency { get; init; }
        public string? Name { get; init; }
        public int? PtpDomain { get; init; }
        public int? PtpPriority1 { get; init; }
        public int? PtpPriority2 { get; init; }
        public bool? PtpSlaveOnly { get; init; }
        public int? SampleRate { get; init; }
    }

    /// <summary>
    /// Null members are skipped both when the settings are sent and when they are validated
    /// afterwards.
    /// </summary>
    public class NetworkSettings
    {
        public int? PortMode { get; init; }
        public string? NTP { get; init; }
        public NetInterfaceSettings? Eth { get; init; }
        public NetInterfaceSettings? Dante0 { get; init; }
        public NetInterfaceSettings? Dante1 { get; init; }
    }

    /// <summary>
    /// Applies a network configuration to the device
    /// </summary>
    public static bool ApplyNetworkSettings( Flexa flexa, NetworkSettings settingsToApply,
        Action? rebootWaitBegin = null, Action? rebootWaitEnd = null )
    {
        // The lambda sends the commands and then returns the result of the validation poll, and
        // that result is what ApplyNetwork receives.
        return EntityNetworkHelper.ApplyNetwork( flexa, () =>
        {
            //In case it is mono-network, we can send the full configuration and then wait
            if(flexa.Model is ISupportSingleNetworkCommand { } singleNetworkModel
                && singleNetworkModel.SupportsSingleNetworkCommand( flexa.FirmwareVersion ) )
            {
                // A relink is always needed when Eth settings are supplied, because the device may
                // then be reachable at a different address.
                bool shouldRelink = settingsToApply.Eth != null;

                // On port-based models, a relink is also needed when new settings target the port
                // whose current IP is the address used to talk to the device. Example: the link
                // runs through the port in Dante mode and Dante0 is supplied, so shouldRelink
                // becomes true.
                if(flexa.UsesPortsInsteadOfProtocols)
                {
                    foreach( var (portMode, feature) in flexa.AvailablePortProtocols )
                    {
                        //Theoretically, we can remove this condition, and just check if portMode == settingsToApply.PortMode
                        //In practice we deemed this to be safer.
                        if( !object.Equals( feature.CurrentSettings.Ip, flexa.CommunicationAddress.Address ) )
                        {
                            // Ports whose IP is not the communication address do not carry the
                            // current link, so their changes cannot break it.
                            continue;
                        }

                        //Check if we should relink to reconnect on the new address
                        shouldRelink = shouldRelink | portMode switch
                        {
                            PortProtocol.RoutingDante => settingsToApply.Eth != null,
                            PortProtocol.Dante => settingsToApply.Dante0 != null,
                            PortProtocol.DanteSecondary => settingsToApply.Dante1 != null,
                            PortProtocol.AES67 => settingsToApply.Dante0 != null,
                            _ => throw new ArgumentOutOfRangeException()
                        };
                    }
                }

                //With dsp version 6.141 we can send the full network configuration with only a single command
                LogManager.WriteTrace( $"{flexa.GetLogInfos()} NETWORK APPLY: Sending full network configuration" );
                // The whole configuration goes out in one command, with three attempts and a 10000
                // ms timeout. A rejection or a missing report is only logged, and the validation
                // below decides the final result.
                LogManager.WriteTrace( flexa.InvokeCommandSynchronousWithRetries(
                    new SetFullNetworkConfigCommand( settingsToApply.PortMode, settingsToApply.Eth, settingsToApply.Dante0,
                        settingsToApply.Dante1,
                        settingsToApply.NTP ), 3, 10000 ).HasReportRejectOrNull( out string feedback )
                    ? $"{flexa.GetLogInfos()} NETWORK APPLY: Full Command failed with reason '{feedback}' but we will try to validate settings anyway"
                    : $"{flexa.GetLogInfos()} NETWORK APPLY: Full Command sent" );
                
                // Relinking takes care of reconnecting at the new address. Otherwise the same link
                // is kept, and the code only waits for the device to come back up.
                if(shouldRelink)
                    EntityRelinkHelper.RelinkEntity( flexa, rebootWaitBegin, rebootWaitEnd );
                else 
                //If we do not relink, we need to wait for the device to load all the settings and validate it
                    WaitRebootDanteInfo( flexa, rebootWaitBegin, rebootWaitEnd );
            }
            else
            {
                // In this path the order matters: port mode, then the audio cards, then NTP, each
                // followed by a reboot wait, and Eth last because it needs a relink.
                LogManager.WriteTrace( $"{flexa.GetLogInfos()} NETWORK APPLY: Full Command not supported send step by step" );

                // Port mode must be sent first, since it can change available networking interfaces.

                //In old, f-model, dante 1 might also have an IP, and the firmware will reject the port-mode with:
                //"Persist Error '4' (Device Address setting applied, command failed with error: 4 INVALID_PARAMS)"
                //Because it will detect it as if we are sending a configuration for 2 networks.

                if( settingsToApply.PortMode.HasValue )
                {
                    LogManager.WriteTrace( $"{flexa.GetLogInfos()} NETWORK APPLY: Sending port mode {settingsToApply.PortMode.Value}" );
                    // The port mode is sent with Reboot set, which is why WaitRebootDanteInfo
                    // follows straight away.
                    LogManager.WriteTrace( flexa.InvokeCommandSynchronousWithRetries( new SetDanteInfoCommand
                    {
                        Port = settingsToApply.PortMode.Value,
                        Reboot = true,
                    },3,10000).HasReportRejectOrNull(out string feedback) ?
                        $"{flexa.GetLogInfos()} NETWORK APPLY: port mode Command failed with reason '{feedback}' but we will try to validate settings anyway"
                        : $"{flexa.GetLogInfos()} NETWORK APPLY: port mode sent" );
                    WaitRebootDanteInfo( flexa, rebootWaitBegin, rebootWaitEnd );
                }

                // Audio cards must be sent next, since they can influence port config.

                if( settingsToApply.Dante0 != null || settingsToApply.Dante1 != null )
                {
                    LogManager.WriteTrace( $"{flexa.GetLogInfos()} NETWORK APPLY: sending dante0 and dante1 settings" );
                    // Both Dante interfaces go in one command, even when only one of them is
                    // supplied.
                    LogManager.WriteTrace( flexa.InvokeCommandSynchronousWithRetries(
                        new SetDanteNetworkConfigCommand( settingsToApply.Dante0, settingsToApply.Dante1 ),3,10000 )
                        .HasReportRejectOrNull( out string feedback )
                        ? $"{flexa.GetLogInfos()} NETWORK APPLY: dante0 and dante1 Command failed with reason '{feedback}' but we will try to validate settings anyway"
                        : $"{flexa.GetLogInfos()} NETWORK APPLY: dante0 and dante1 sent" );
                    WaitRebootDanteInfo( flexa, rebootWaitBegin, rebootWaitEnd );
                }
                if( settingsToApply.NTP != null )
                {
                    LogManager.WriteTrace(
                        $"{flexa.GetLogInfos()} NETWORK APPLY: sending ntp server '{settingsToApply.NTP}'" );
                    LogManager.WriteTrace( flexa.InvokeCommandSynchronousWithRetries(
                        new SetNtpCommand( settingsToApply.NTP ), 3,10000)
                        .HasReportRejectOrNull( out string feedback )
                        ? $"{flexa.GetLogInfos()} NETWORK APPLY: ntp server Command failed with reason '{feedback}' but we will try to validate settings anyway"
                        : $"{flexa.GetLogInfos()} NETWORK APPLY: ntp server sent" );
                    // The NTP change is also followed by a full reboot wait before the Eth step
                    // runs.
                    WaitRebootDanteInfo( flexa, rebootWaitBegin, rebootWaitEnd );
                }


                if( settingsToApply.Eth != null )
                {
                    LogManager.WriteTrace( $"{flexa.GetLogInfos()} NETWORK APPLY: Sending eth settings" );
                    LogManager.WriteTrace( flexa.InvokeCommandSynchronousWithRetries( new SetEthernetConfigCommand(
                        settingsToApply.Eth.AddressingConfiguration, settingsToApply.Eth.Ip, settingsToApply.Eth.SubnetMask,
                        settingsToApply.Eth.Gateway, settingsToApply.Eth.Gateway ),3,10000 )
                        .HasReportRejectOrNull( out string feedback )
                        ? $"{flexa.GetLogInfos()} NETWORK APPLY: ntp eth settings Command failed with reason '{feedback}' but we will try to validate settings anyway"
                        : $"{flexa.GetLogInfos()} NETWORK APPLY: eth settings server sent" );
                    // Eth is applied last because changing its address drops the current link, and
                    // RelinkEntity has to reconnect before validation can read the device.
                    EntityRelinkHelper.RelinkEntity( flexa, rebootWaitBegin, rebootWaitEnd );
                }
            }

            // The predicate returns false at the first field that does not match and logs it, so
            // each poll reports one mismatch at most. 60000 and the count are passed through to
            // the helper unchanged.
            return EntityNetworkHelper.WaitInitAndValidateNetworkSettings( flexa, () =>
            {
                // If the port configuration is null, the comparison is null against a value, which
                // counts as a mismatch.
                if( settingsToApply.PortMode.HasValue && flexa.CurrentPortConfiguration?.RemoteState !=
                    settingsToApply.PortMode.Value )
                {
                    LogManager.WriteTrace(
                        $"{flexa.GetLogInfos()} NETWORK APPLY: port mode do not match expected {settingsToApply.PortMode} found {flexa.CurrentPortConfiguration?.RemoteState}" );
                    return false;
                }

                if( settingsToApply.Eth != null && !ValidateInterface( flexa.Networking?.Eth0, settingsToApply.Eth ) )
                {
                    return false;
                }

                if( settingsToApply.Dante0 != null
                    && !ValidateInterface( flexa.Dante?.NetworkConfiguration?.Dante0, settingsToApply.Dante0 ) )
                {
                    return false;
                }

                if( settingsToApply.Dante1 != null
                    && !ValidateInterface( flexa.Dante?.NetworkConfiguration?.Dante1, settingsToApply.Dante1 ) )
                {
                    return false;
                }

                // An NTP mismatch fails validation only on models that implement
                // ISupportNTPChange. A null Networking makes the whole chain null, which also
                // counts as a mismatch.
                if( settingsToApply.NTP != null && flexa.Networking?.Eth0.EthernetNTP.RemoteState !=
                    settingsToApply.NTP && flexa.Model is ISupportNTPChange )
                {
                    LogManager.WriteTrace(
                        $"{flexa.GetLogInfos()} NETWORK APPLY: ntp server do not match expected {settingsToApply.NTP} found {flexa.Networking?.Eth0.EthernetNTP.RemoteState}" );
                    return false;
                }

                return true;
            }, 60000, 10 );
        } );

        // A missing interface fails. The addressing mode must match first. Under DHCP the static
        // fields are ignored, so validation stops there. The IP and mask comparisons use
        // object.Equals, so two nulls count as equal.
        bool ValidateInterface( INetworkInterface? netInterface, NetInterfaceSettings settings )
        {
            if( netInterface == null )
                return false;

            if( netInterface.AddressingMode.RemoteState != settings.AddressingConfiguration )
            {
                LogManager.WriteTrace(
                    $"{flexa.GetLogInfos()} NETWORK APPLY: {netInterface.InterfaceName} addressing mode do not match expected {settings.AddressingConfiguration} found {netInterface.AddressingMode.RemoteState}" );
                return false;
            }

            if( settings.AddressingConfiguration == NetworkRouting.Dhcp )
                return true;

            if( !object.Equals( netInterface.StaticIp.RemoteState, settings.Ip ) )
            {
                LogManager.WriteTrace(
                    $"{flexa.GetLogInfos()} NETWORK APPLY: {netInterface.InterfaceName} ip do not match expected {settings.Ip} found {netInterface.StaticIp.RemoteState}" );
                return false;
            }

            if( !object.Equals( netInterface.StaticNetMask.RemoteState, settings.SubnetMask ) )
            {
                LogManager.WriteTrace(
                    $"{flexa.GetLogInfos()} NETWORK APPLY: {netInterface.InterfaceName} subnet mask do not match expected {settings.SubnetMask} found {netInterface.StaticNetMask.RemoteState}" );
                return false;
            }

            // The gateway is checked only on interfaces that expose one, so interfaces without a
            // gateway pass on the IP and mask alone.
            if( netInterface is INetworkInterfaceWithGateway gatewayInterface
                && !object.Equals( gatewayInterface.StaticGateway.RemoteState, settings.Gateway ) )
            {
                LogManager.WriteTrace(
                    $"{flexa.GetLogInfos()} NETWORK APPLY: {netInterface.InterfaceName} gateway do not match expected {settings.Gateway} found {gatewayInterface.StaticGateway.RemoteState}" );
                return false;
            }

            // DNS is checked only when the interface exposes DNS, the model supports DNS changes,
            // and a DNS value was requested.
            if( netInterface is INetworkInterfaceWithDNS dnsInterface && flexa.Model is ISupportDNSChange
                && settings.Dns != null && !settings.Dns.Equals( dnsInterface.StaticDNS.RemoteState ) )
            {
                LogManager.WriteTrace(
                    $"{flexa.GetLogInfos()} NETWORK APPLY: {netInterface.InterfaceName} dns do not match expected {string.Join( '/', settings.Dns )} found {dnsInterface.StaticDNS.RemoteState}" );
                return false;
            }

            return true;
        }
    }
    /// <summary>
    /// On 2.4 GHz, channels below 8 use HT20 and channels 8 and above use HT40Minus. On any other
    /// frequency, only channels 40, 48, 56 and 64 use HT40Minus. Example: 2.4 GHz channel 11 gives
    /// HT40Minus, while channel 44 elsewhere gives HT20.
    /// </summary>
    public static WifiChannel GetHtChannel( WifiFrequency frequency, int channel )
    {
        return frequency switch
        {
            WifiFrequency.WifiFrequency2_4GHz
                => channel < 8 ? WifiChannel.WifiChannelHT20 : WifiChannel.WifiChannelHT40Minus,
            _ => channel.IsAny( 40, 48, 56, 64 ) ? WifiChannel.WifiChannelHT40Minus : WifiChannel.WifiChannelHT20
        };
    }

    /// <summary>
    /// Wait for the reboot of a flexa model
    /// </summary>
    public static void WaitRebootDanteInfo( Flexa flexa, Action? rebootWaitBegin = null, Action? rebootWaitEnd = null )
    {
        // The finally block makes sure rebootWaitEnd runs even if a sleep, the discovery or the
        // command throws.
        try
        {
            LogManager.WriteTrace(
                $"{flexa.GetLogInfos()} DANTE REBOOT: Waiting for dante reboot" );
            rebootWaitBegin?.Invoke();
            // The first wait uses the model's minimum offline time, or 7500 ms when the model does
            // not provide one, so the first query does not reach the device before it goes down.
            Thread.Sleep( ( flexa.Model as IProvideMinimumRebootOfflineTime )?.MinimumRebootOfflineTime ?? 7500 );
            // There are at most 16 queries, each costing a 2500 ms sleep plus up to 5000 ms for
            // the command. In the worst case that is about 120000 ms after the first sleep. If no
            // query succeeds, the method simply returns without throwing.
            for( int sendPing = 0; sendPing < 16; sendPing++ )
            {
                if( !flexa.IsLinkActive )
                {
                    // When the link is down, discovery is triggered so the device can be found
                    // again before the next query.
                    PIoC.Get<CommunicationManager>().Discovery();
                }

                Thread.Sleep( 2500 );
                flexa.InvokeCommandSynchronous( new GetDanteInfoCommand( DanteParams.Name ), out var op, 5000 );
                // Only a successful GetDanteInfoOperation ends the wait. Any other result keeps
                // the loop going.
                if( op is GetDanteInfoOperation { Succeded: true } )
                {
                    LogManager.WriteTrace( $"{flexa.GetLogInfos()} DANTE REBOOT: Dante response received, end waiting" );
                    break;
                }
            }
        }
        finally
        {
            rebootWaitEnd?.Invoke();
            LogManager.WriteTrace( $"{flexa.GetLogInfos()} DANTE REBOOT: wait ended" );
        }
    }
}
