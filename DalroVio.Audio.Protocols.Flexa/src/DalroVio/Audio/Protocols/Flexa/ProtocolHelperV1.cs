/*
 * Translates between two naming schemes for the same device parameters: lowercase dotted keys such
 * as flexa.ways.3.gain.gain, and slash-separated tree paths such as
 * /Device/Audio/Presets/Live/OutputProcess/Channels/Channel-3/Gain/Value. The static helper holds
 * one TranslationDictionary, built once by the static constructor. That constructor walks fixed
 * loops over channels, sources, matrix nodes, filters and groups, and stores each pair in two
 * dictionaries, one per direction. ToX8 lowercases a dotted key and looks up its path, while
 * ToArmonia looks up a path exactly as given; both return null when there is no entry. Because
 * insert rejects any repeat on either side, the mapping stays one-to-one, and a single duplicate
 * makes the type unusable from its first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace DalroVio.Audio.Protocols.Flexa
{
   /// <summary>
   /// Stateless facade over the shared lookup table. Every public member is static, and all lookups
   /// read the same dictionaries, which are filled in full before any lookup can run.
   /// </summary>
   public class ProtocolHelperV1
    {
        /// <summary>
        /// The only state of the helper, created by the static constructor and never replaced
        /// afterwards. Both lookup directions read from this one instance.
        /// </summary>
        private static readonly TranslationDictionary m_protocolConversionDictionary;

        /// <summary>
        /// Runs once, on the first access to any static member. Building the table calls insert
        /// many thousands of times; the input EQ and group loops alone add ten entries per filter.
        /// If any insert throws, the runtime wraps the exception in TypeInitializationException,
        /// and every later call to ToArmonia, ToX8 or Init fails with that same error.
        /// </summary>
        static ProtocolHelperV1()
        {
            m_protocolConversionDictionary = new TranslationDictionary();
        }

        /// <summary>
        /// Its body is empty, but calling it still triggers the static constructor if it has not
        /// run yet. The cost of building the table then falls on this call instead of the first
        /// lookup.
        /// </summary>
        public static void Init()
        {

        }

        /// <summary>
        /// Maps a slash path back to its dotted key. The match is ordinal and case-sensitive, so
        /// "/device/config/name" finds nothing, while "/Device/Config/Name" returns "flexa.name".
        /// An unknown path gives null, and a null argument makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public static string ToArmonia(string x8Path)
        {
            return m_protocolConversionDictionary.FindArmoniaPath(x8Path);
        }
        /// <summary>
        /// Maps a dotted key to its slash path. Every stored dotted key is lowercase, so input is
        /// lowered first: "Flexa.Ways.0.Gain.Gain" and "flexa.ways.0.gain.gain" both resolve to the
        /// Channel-0 gain path. An unknown key gives null.
        /// </summary>
        public static string ToX8(string armoniaPath)
        {
            // ToLower uses the current culture, and a null argument throws NullReferenceException
            // here, before the dictionary is reached.
            return m_protocolConversionDictionary.FindFlexaPath(armoniaPath.ToLower());
        }

        /// <summary>
        /// Bidirectional table of key pairs. The constructor is the only writer. After construction
        /// the two dictionaries are only read through FindArmoniaPath and FindFlexaPath, and they
        /// always hold the same pairs in mirrored form.
        /// </summary>
        private class TranslationDictionary
        {
            /// <summary>
            /// Count of processing channels. It drives the input process, speaker layout, ways,
            /// pre-output and group loops, so changing it grows or shrinks all of those sections
            /// together.
            /// </summary>
            const int CHANNELS = 8;
            const int GROUPS = 8;
            /// <summary>
            /// Filters per input EQ, split by getLayer and getFilterIndex into layers of 32. With
            /// 96 this gives three layers, numbered 0 to 2, each holding filters 0 to 31 on the
            /// dotted side. The slash side keeps the flat index 0 to 95.
            /// </summary>
            const int FILTERS = 96;
            /// <summary>
            /// Filters per category in the speaker EQ. getCategoryFilterIndex multiplies by a
            /// literal 12 rather than this constant, so the two must change together or categories
            /// will overlap in the flat Filter-n numbering.
            /// </summary>
            const int MEQ_FILTERS = 12;
            const int MEQ_CATEGORIES = 3;
            /// <summary>
            /// The input matrix is square, 16 by 16, and the matrix loop uses MATRIX_INPUT also for
            /// the per-input gain and mute entries.
            /// </summary>
            const int MATRIX_INPUT = 16;
            const int MATRIX_OUTPUT = 16;
            /// <summary>
            /// Number of source selector slots, 0 to 11. This is larger than CHANNELS, so the
            /// BackupStrategy and Dante routing indices run past the channel range.
            /// </summary>
            const int SOURCE = 12;
            const int GPIS = 8;
            const int PRIORITY = 4;
            /// <summary>
            /// Zone EQ filters and active-source EQ filters share one IIR-n numbering per channel:
            /// zone filters take IIR-0 to IIR-3 and source filters continue from IIR-4 to IIR-5,
            /// through the running counter in the constructor.
            /// </summary>
            const int ZONE_FILTERS = 4;
            const int SOURCE_FILTERS = 2;

            /// <summary>
            /// Keyed by the dotted name (insert's first argument) and read by FindFlexaPath. Uses
            /// the default ordinal string comparer.
            /// </summary>
            private readonly Dictionary<string, string> m_armoniaToFlexa;
            /// <summary>
            /// Mirror of the other dictionary, keyed by the slash path (insert's second argument)
            /// and read by FindArmoniaPath.
            /// </summary>
            private readonly Dictionary<string, string> m_flexaToArmonia;
            /// <summary>
            /// Fills both dictionaries in one pass. Order matters only for the IIR counters, which
            /// are advanced inside their loops. Every pair must be unique on both sides: adding a
            /// dotted key or a path that already exists, even from another section, makes insert
            /// throw and aborts the whole table.
            /// </summary>
            public TranslationDictionary()
            {
                m_armoniaToFlexa = new Dictionary<string, string>();
                m_flexaToArmonia = new Dictionary<string, string>();

                // Root entries map to paths with a trailing slash. That slash keeps
                // "/Device/Config/Hardware/" distinct from paths like
                // "/Device/Config/Hardware/Channels", which matters because lookup is by exact
                // string.
                insert("flexa", "/Device/Audio/Presets/Live/");
                insert("config", "/Device/Config/Hardware/");
                //
                // device configuration 
                //
                insert("flexa.name", "/Device/Config/Name");
                // Hardware identity values sit under /Device/Config/Hardware/Model, next to the
                // channel count, rather than under the live preset tree.
                insert("flexa.serialnumber", "/Device/Config/Hardware/Model/Serial");
                insert("flexa.numberofchannels", "/Device/Config/Hardware/Channels");
                insert("flexa.macaddress", "/Device/Config/Hardware/Model/Mac");
                // Preset slot state lives under a ReadOnly branch of the live preset. The dotted
                // side does not mark these entries as read-only; the branch name is the only sign
                // of it.
                insert("flexa.currentpresetnumber", "/Device/Audio/Presets/Live/ReadOnly/SnapshotSlotId/Current");
                insert("flexa.presetmodified", "/Device/Audio/Presets/Live/ReadOnly/SnapshotSlotId/Modified");
                insert("flexa.general.latencycompensationtype", "/Device/Audio/Presets/Live/Generals/LatencyCompensation/Type");
                insert("flexa.general.latencycompensationvalue", "/Device/Audio/Presets/Live/Generals/LatencyCompensation/Value");
                insert("flexa.general.silentmodeenable", "/Device/Audio/Presets/Live/Generals/SilentModeEnable/Value");
                insert("flexa.general.description", "/Device/Audio/Presets/Live/Description");
                insert("flexa.general.energysave.activationtime", "/Device/Audio/Presets/Live/Generals/EnergySave/Time/Value");
                insert("flexa.general.energysave.activationthreshold", "/Device/Audio/Presets/Live/Generals/EnergySave/Max/Value");
                insert("flexa.general.energysave.filterenable", "/Device/Audio/Presets/Live/Generals/EnergySave/FilterEnable/Value");
                insert("flexa.general.energysave.energysaveenable", "/Device/Audio/Presets/Live/Generals/EnergySave/Enable/Value");
                insert("flexa.general.energysave.filterfrequency", "/Device/Audio/Presets/Live/Generals/EnergySave/Freq/Value");
                insert("flexa.general.standby", "/Device/Audio/Presets/Live/Generals/Standby/Value");
                insert("flexa.general.maxcurrentdraw", "/Device/Audio/Presets/Live/InputProcess/Generals/MaxCurrentDraw/Value");
                insert("flexa.general.signalgenerator.enable", "/Device/Audio/Presets/Live/Generals/SignalGenerator/Enable/Value");
                insert("flexa.general.signalgenerator.gain", "/Device/Audio/Presets/Live/Generals/SignalGenerator/Gain/Value");

                //
                // networking
                //

                insert("flexa.networking", "/Device/Config/Networking/");
                // Ethernet and Wi-Fi settings mirror each other, except that Wi-Fi has a DHCP
                // from/to range where Ethernet has a DHCP enable flag. The root "flexa.networking"
                // ends in a slash to stay distinct from these leaf paths.
                insert("flexa.networking.ethernet.dhcp.enable", "/Device/Config/Networking/Ethernet/Dhcp/Enable");
                insert("flexa.networking.ethernet.ip", "/Device/Config/Networking/Ethernet/Ip");
                insert("flexa.networking.ethernet.netmask", "/Device/Config/Networking/Ethernet/Netmask");
                insert("flexa.networking.ethernet.gateway", "/Device/Config/Networking/Ethernet/Gateway");
                insert("flexa.networking.ethernet.dns", "/Device/Config/Networking/Ethernet/Dns");
                // The Wi-Fi DHCP range is split into separate From and To leaves, one dotted key
                // each.
                insert("flexa.networking.wifi.dhcp.from", "/Device/Config/Networking/Wifi/Dhcp/From");
                insert("flexa.networking.wifi.dhcp.to", "/Device/Config/Networking/Wifi/Dhcp/To");

                insert("flexa.networking.wifi.ip", "/Device/Config/Networking/Wifi/Ip");
                insert("flexa.networking.wifi.gateway", "/Device/Config/Networking/Wifi/Gateway");
                insert("flexa.networking.wifi.netmask", "/Device/Config/Networking/Wifi/Netmask");
                insert("flexa.networking.wifi.ssid", "/Device/Config/Networking/Wifi/Ssid");
                insert("flexa.networking.wifi.channel", "/Device/Config/Networking/Wifi/Channel");
                insert("flexa.networking.wifi.country", "/Device/Config/Networking/Wifi/Country");
                insert("flexa.networking.wifi.mode", "/Device/Config/Networking/Wifi/Mode");
                insert("flexa.networking.wifi.security.type", "/Device/Config/Networking/Wifi/Security/Type");
                insert("flexa.networking.wifi.security.passphrase", "/Device/Config/Networking/Wifi/Security/Passphrase");

                // The firmware version is the only entry under the Software branch of the
                // configuration tree.
                insert("flexa.firmware", "/Device/Config/Software/Firmware/Version");
                //
                // gpi configuration 
                //

                for (var g = 0; g < GPIS; ++g)
                    insert("flexa.gpi." + g.ToString() + ".mode", "/Device/Audio/Presets/Live/Generals/Gpi/Mode-" + g.ToString() + "/Value");

                //
                // source selector configuration
                //

                for (var c = 0; c < SOURCE; ++c)
                {
                    // For each of the SOURCE selectors, PRIORITY slots give three entries each.
                    // Selector 2, slot 1 maps ".priorities.1.sourceindex" to
                    // BackupStrategy-2/Priority-1 and ".sources.1.source" to
                    // RoutingChannel-2/Src-1.
                    for (var p = 0; p < PRIORITY; ++p)
                    {
                        // Priorities sit under BackupStrategy-c, while the source routing on the
                        // next line sits under a separate RoutingChannel-c branch. The same c and
                        // p index both.
                        insert("flexa.inputsource." + c.ToString() + ".sourceselector.priorities." + p.ToString() + ".sourceindex", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/Priority-" + p.ToString() + "/Value");
                        insert("flexa.inputsource." + c.ToString() + ".sourceselector.sources." + p.ToString() + ".source", "/Device/Audio/Presets/Live/SourceSelection/RoutingChannel-" + c.ToString() + "/Src-" + p.ToString() + "/Value");
                        // Per-source detection thresholds are nested under
                        // CustomThresholdSignalDetect, next to the Enable leaf that the
                        // selector-level key below switches.
                        insert("flexa.inputsource." + c.ToString() + ".sourceselector.sources." + p.ToString() + ".customthresholdsignaldetect", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/CustomThresholdSignalDetect/Src-" + p.ToString() + "/Value");
                    }

                    // Selector-level settings, one set per selector, outside the priority loop so
                    // each is inserted only once per c.
                    insert("flexa.inputsource." + c.ToString() + ".sourceselector.backupstrategyenable", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/Enable/Value");
                    insert("flexa.inputsource." + c.ToString() + ".sourceselector.manualsource", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/Manual/Value");
                    insert("flexa.inputsource." + c.ToString() + ".sourceselector.defaultpriority", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/DefaultPriority/Value");
                    insert("flexa.inputsource." + c.ToString() + ".sourceselector.customthresholdsignaldetectenable", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/CustomThresholdSignalDetect/Enable/Value");
                    // Pilot tone detection on the input side; the output ways have their own
                    // PilotTone entries under OutputProcess, so the paths differ and do not
                    // collide.
                    insert("flexa.inputsource." + c.ToString() + ".sourceselector.pilottone.enable", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/PilotTone/Enable/Value");
                    insert("flexa.inputsource." + c.ToString() + ".sourceselector.pilottone.frequency", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/PilotTone/Freq/Value");
                    insert("flexa.inputsource." + c.ToString() + ".sourceselector.pilottone.lowth", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/PilotTone/Low/Value");
                    insert("flexa.inputsource." + c.ToString() + ".sourceselector.pilottone.highth", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/PilotTone/High/Value");
                    insert("flexa.inputsource." + c.ToString() + ".sourceselector.pilottone.gpoenable", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/PilotTone/GpioEnable/Value");

                    // The selector index comes after "danterouting" here, unlike the selector keys
                    // above, and the ".dsptap" leaf maps to Position. Because this sits in the
                    // SOURCE loop, there are 12 routing entries, DigitalOutRouting-0 to -11.
                    insert("flexa.inputsource.danterouting." + c.ToString()+ ".channel", "/Device/Audio/Presets/Live/SourceSelection/Generals/DigitalOutRouting-" + c.ToString() + "/Channel/Value");
                    insert("flexa.inputsource.danterouting." + c.ToString() + ".dsptap", "/Device/Audio/Presets/Live/SourceSelection/Generals/DigitalOutRouting-" + c.ToString() + "/Position/Value");
                    insert("flexa.inputsource.danterouting." + c.ToString() + ".gain", "/Device/Audio/Presets/Live/SourceSelection/Generals/DigitalOutRouting-" + c.ToString() + "/Gain/Value");
                }


                // Bound to BackupStrategy-0 only; no other selector has an aux input entry.
                insert("flexa.inputsource.auxinputenable", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-0/AuxInput/Value");
                insert("flexa.inputsource.analogsignalsource.gain.gain", "/Device/Audio/Presets/Live/SourceSelection/AnalogInput/Gain/Value");
                insert("flexa.inputsource.analogsignalsource.delay.delay", "/Device/Audio/Presets/Live/SourceSelection/AnalogInput/Delay/Value");
                insert("flexa.inputsource.aes3signalsource.gain.gain", "/Device/Audio/Presets/Live/SourceSelection/AES3Input/Gain/Value");
                insert("flexa.inputsource.aes3signalsource.delay.delay", "/Device/Audio/Presets/Live/SourceSelection/AES3Input/Delay/Value");
                // Dotted numbering starts at 1 and path numbering at 0: digitalsignalsource1 maps
                // to NetStreamGroupGain0, and digitalsignalsource2 maps to NetStreamGroupGain1.
                insert("flexa.inputsource.digitalsignalsource1.gain.gain", "/Device/Audio/Presets/Live/SourceSelection/NetStreamGroupGain0/Gain/Value");
                insert("flexa.inputsource.digitalsignalsource1.delay.delay", "/Device/Audio/Presets/Live/SourceSelection/NetStreamGroupGain0/Delay/Value");
                insert("flexa.inputsource.digitalsignalsource2.gain.gain", "/Device/Audio/Presets/Live/SourceSelection/NetStreamGroupGain1/Gain/Value");
                insert("flexa.inputsource.digitalsignalsource2.delay.delay", "/Device/Audio/Presets/Live/SourceSelection/NetStreamGroupGain1/Delay/Value");

                //
                // inputprocess configuration
                //
                for (var c = 0; c < CHANNELS; ++c)
                {
                    // Per input channel entries. Each dotted leaf repeats its block name
                    // (gain.gain, delay.delay, mute.mute), while the path ends in a Value leaf.
                    insert("flexa.inputprocess.lines." + c.ToString() + ".gain.gain", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/Gain/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".shading.shading", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ShadingGain/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".polarity.polarity", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InPolarity/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".delay.delay", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InDelay/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".delay.enable", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InDelay/Enable/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".mute.mute", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/Mute/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".enable", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/Enable/Value");
                    // The bare ".eq" key maps to the InputEQ node itself, with no trailing slash.
                    // ".eq.enable" maps to its Enable/Value leaf.
                    insert("flexa.inputprocess.lines." + c.ToString() + ".eq", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".eq.enable", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Enable/Value");

                    // Splits the flat filter number f into a layer and an index within the layer.
                    // For f = 70, getLayer gives 2 and getFilterIndex gives 6, so
                    // "...eq.layers.2.filters.6.type" maps to
                    // "InputEQ/Filter/Filter-70/Type/Value".
                    for (var f = 0; f < FILTERS; ++f)
                    {
                        // The filter node path ends in a slash. That keeps it distinct from the
                        // Enable leaf, which has no Value suffix, unlike the other filter leaves.
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters."
                         + getFilterIndex(f).ToString(), "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters." + getFilterIndex(f).ToString() + ".enable",
                         "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/Enable");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters." + getFilterIndex(f).ToString() + ".type",
                         "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/Type/Value");
                        // Each filter carries two parameter sets: the "a" keys map to Freq1, Gain1
                        // and Slope1, and the "b" keys map to Freq2, Gain2 and Slope2.
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters." + getFilterIndex(f).ToString() + ".frequencya",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/Freq1/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters." + getFilterIndex(f).ToString() + ".gaina",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/Gain1/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters." + getFilterIndex(f).ToString() + ".slopea",
                         "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/Slope1/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters." + getFilterIndex(f).ToString() + ".frequencyb",
                         "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/Freq2/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters." + getFilterIndex(f).ToString() + ".gainb",
                         "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/Gain2/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters." + getFilterIndex(f).ToString() + ".slopeb",
                         "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/Slope2/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".eq.layers." + getLayer(f).ToString() + ".filters." + getFilterIndex(f).ToString() + ".flags",
                         "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/InputEQ/Filter/Filter-" + f.ToString() + "/Flags/Value");
                    }

                    

                    // Zone block settings of an input channel. SubZoneGain gets its own nested
                    // dotted key, "zone.subzone.gain.gain".
                    insert("flexa.inputprocess.lines." + c.ToString() + ".zone.mute.mute", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/Mute/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".zone.gain.gain", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/Gain/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".zone.subzone.gain.gain", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/SubZoneGain/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".zone.enable", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/Enable/Value");
                    insert("flexa.inputprocess.lines." + c.ToString() + ".zone.zoneid", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/ZoneId");
                    // Points into SourceSelection rather than InputProcess. The channel index c, 0
                    // to 7, reuses BackupStrategy-c for its SrcId leaf.
                    insert("flexa.inputprocess.lines." + c.ToString() + ".zone.activesourceid", "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + c.ToString() + "/SrcId");

                    // Running IIR index for the whole zone block. It is not reset between the zone
                    // EQ and active-source EQ loops, so channel 2's zone filter 1 is IIR-1 and its
                    // active-source filter 1 is IIR-5. Resetting it would repeat paths and make
                    // insert throw.
                    var netIndx = 0;
                    for (var i = 0; i < ZONE_FILTERS; ++i)
                    {
                        // Zone EQ has a single layer 0. Enable is a node path without Value, while
                        // frequency maps to Fc and the other leaves end in Value.
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.eq.layers.0.filters." + i.ToString() + ".enable", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Enable");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.eq.layers.0.filters." + i.ToString() + ".frequency", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Fc/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.eq.layers.0.filters." + i.ToString() + ".gain", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Gain/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.eq.layers.0.filters." + i.ToString() + ".q", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Q/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.eq.layers.0.filters." + i.ToString() + ".slope", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Slope/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.eq.layers.0.filters." + i.ToString() + ".type", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Type/Value");
                        netIndx = netIndx + 1;
                    }

                    // Continues netIndx from ZONE_FILTERS, so the SOURCE_FILTERS entries take the
                    // next IIR slots in the same channel's ZoneBlock.
                    for (var i = 0; i < SOURCE_FILTERS; ++i)
                    {
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.activesourceeq.layers.0.filters." + i.ToString() + ".enable", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Enable");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.activesourceeq.layers.0.filters." + i.ToString() + ".frequency", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Fc/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.activesourceeq.layers.0.filters." + i.ToString() + ".gain", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Gain/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.activesourceeq.layers.0.filters." + i.ToString() + ".q", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Q/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.activesourceeq.layers.0.filters." + i.ToString() + ".slope", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Slope/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".zone.activesourceeq.layers.0.filters." + i.ToString() + ".type", "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + c.ToString() + "/ZoneBlock/IIR/IIR-" + netIndx.ToString() + "/Type/Value");
                        netIndx = netIndx + 1;
                    }

                    
                }

                //
                // input matrix configuration
                //
                for (var i = 0; i < MATRIX_INPUT; ++i)
                {
                    // The dotted node is input-major, but the path is output-major.
                    // "matrixnode.3.5.gain" maps to "Channel-5/Gain-3/Value", so i names the
                    // Gain-/Mute- suffix and j names the channel.
                    for (var j = 0; j < MATRIX_OUTPUT; ++j)
                    {
                        insert("flexa.inputmatrix.matrixnode." + i.ToString() + "." + j.ToString() + ".gain", "/Device/Audio/Presets/Live/InputMatrix/Channels/Channel-" + j + "/Gain-" + i + "/Value");
                        insert("flexa.inputmatrix.matrixnode." + i.ToString() + "." + j.ToString() + ".mute", "/Device/Audio/Presets/Live/InputMatrix/Channels/Channel-" + j + "/Mute-" + i + "/Value");
                    }
                    // Per-input master gain and mute, outside the output loop, giving one pair per
                    // matrix input.
                    insert("flexa.inputmatrix.input." + i.ToString() + ".gain", "/Device/Audio/Presets/Live/InputMatrix/InGain-" + i + "/Value");
                    insert("flexa.inputmatrix.input." + i.ToString() + ".mute", "/Device/Audio/Presets/Live/InputMatrix/InMute-" + i + "/Value");
                }

                // A single flag for the whole matrix, stored under Generals/ExtraControl.
                insert("flexa.inputmatrix.advancedmodeenable", "/Device/Audio/Presets/Live/InputMatrix/Generals/ExtraControl/Enable/Value");

                //
                // speaker layout configuration
                //

                insert("flexa.internalrouting.configuration", "/Device/Audio/Presets/Live/SpeakerLayout/Connections");
            
            // Speaker layout per channel. Descriptive text fields map to leaves under
            // SpeakerLayout/Speaker-i, and the ".mask" key maps to the Speaker-i node itself.
            for (var i = 0; i < CHANNELS; ++i)
                {
                    //channels
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".mask", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i);
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".name", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i + "/Name");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".speakerdescription", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i + "/Description");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".brandname", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i + "/BrandName");
                    insert("flexa.internalrouting.speaker."+ i.ToString() + ".familyname", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i + "/FamilyName");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".modelname", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i + "/ModelName");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".applicationname", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i + "/Application");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".speakertype", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i + "/Type");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".presettype", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i + "/PresetType");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".speakernote", "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + i + "/Note");
                    // Although keyed under the speaker, this maps into PreOutputProcess Channel-i,
                    // the same channel space as the pre-output lines below.
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".ishizactive", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/IsHighZActive/Value");
                    // Each speaker has MEQ_CATEGORIES layers of MEQ_FILTERS filters. All layers
                    // share one flat Filter-n list on the path side.
                    for (var j = 0; j< MEQ_CATEGORIES; ++j)
                    {
                        // The active curve name is a leaf named FilterName plus the category
                        // letter, with no slash between them: layer 0 gives FilterNameA, layer 1
                        // FilterNameB and layer 2 FilterNameC.
                        insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".activecurve", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/FilterName" + getCategoryLetter(j));
                        for (var k = 0; k < MEQ_FILTERS; ++k)
                        {
                            // The path index is k + 12·j, so layer 1, filter 4 maps to Filter-16,
                            // and the three layers fill Filter-0 to Filter-35 without overlap.
                            // These paths use Filter-n directly under Channel-i, not a Filter/
                            // branch.
                            insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".filters." + k.ToString() + ".enable", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/Filter-" + getCategoryFilterIndex(k, j) + "/Enable");
                            insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".filters." + k.ToString() + ".type", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/Filter-" + getCategoryFilterIndex(k, j) + "/Type/Value");
                            insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".filters." + k.ToString() + ".frequencya", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/Filter-" + getCategoryFilterIndex(k, j) + "/Freq1/Value");
                            insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".filters." + k.ToString() + ".gaina", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/Filter-" + getCategoryFilterIndex(k, j) + "/Gain1/Value");
                            insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".filters." + k.ToString() + ".slopea", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/Filter-" + getCategoryFilterIndex(k, j) + "/Slope1/Value");
                            insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".filters." + k.ToString() + ".frequencyb", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/Filter-" + getCategoryFilterIndex(k, j) + "/Freq2/Value");
                            insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".filters." + k.ToString() + ".gainb", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/Filter-" + getCategoryFilterIndex(k, j) + "/Gain2/Value");
                            insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".filters." + k.ToString() + ".slopeb", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/Filter-" + getCategoryFilterIndex(k, j) + "/Slope2/Value");
                            insert("flexa.internalrouting.speaker." + i.ToString() + ".meq.layers." + j.ToString() + ".filters." + k.ToString() + ".flags", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/Filter-" + getCategoryFilterIndex(k, j) + "/Flags/Value");
                        }
                    }

                    // Dry, subharmonic and harmonic generator settings per speaker channel. Enable
                    // flags are node paths, while numeric settings end in Value.
                    // "lopass"/"highpass" in the key map to LowPassFc/HiPassFc.
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.dryoutenable", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/DryOutput/Enable");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.drygain", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/DryOutput/Gain/Value");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.subharmonicgen.enable", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/SubHarmonic/Enable");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.subharmonicgen.lopassslope", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/SubHarmonic/LowPassSlope/Value");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.subharmonicgen.gain", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/SubHarmonic/Gain/Value");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.subharmonicgen.hipassslope", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/SubHarmonic/HiPassSlope/Value");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.subharmonicgen.frequencylopass", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/SubHarmonic/LowPassFc/Value");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.subharmonicgen.frequencyhighpass", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/SubHarmonic/HiPassFc/Value");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.harmonicgen.enable", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/Harmonic/Enable");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.harmonicgen.lopassslope", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/Harmonic/LowPassSlope/Value");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.harmonicgen.gain", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/Harmonic/Gain/Value");
                    // The harmonic generator has a Mode leaf, without a Value suffix, that the
                    // subharmonic generator lacks.
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.harmonicgen.mode", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/Harmonic/Mode");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.harmonicgen.frequencylopass", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/Harmonic/LowPassFc/Value");
                    insert("flexa.internalrouting.speaker." + i.ToString() + ".harmonics.harmonicgen.frequencyhighpass", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + i.ToString() + "/HarmonicGenerator/Harmonic/HiPassFc/Value");
                }

                // The root for output ways maps to the OutputProcess Channels node without a
                // trailing slash, and each way below maps to its Channel-o node.
                insert("flexa.ways", "/Device/Audio/Presets/Live/OutputProcess/Channels");

                for (var o = 0; o < CHANNELS; ++o)
                {
                    // Per-way node and leaves. The ways' FIR, crossover and IIR filter keys are
                    // not added here: the pre-output loop adds them with the same index, and
                    // repeating them here would make insert throw.
                    insert("flexa.ways." + o.ToString(), "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o);

                    insert("flexa.ways." + o.ToString() + ".isbridgeenabled",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/Bridge/Value");
                    insert("flexa.ways." + o.ToString() + ".state",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/State/Value");

                    insert("flexa.ways." + o.ToString() + ".gain.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".polarity.polarity",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/OutPolarity/Value");
                    insert("flexa.ways." + o.ToString() + ".delay.delay",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/OutDelay/Value");
                    insert("flexa.ways." + o.ToString() + ".delay.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/OutDelay/Enable");
                    insert("flexa.ways." + o.ToString() + ".mute.mute",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/Mute/Value");
                    insert("flexa.ways." + o.ToString() + ".eq",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/IIR");
                    // The EQ enable maps to the channel-level Enable leaf, not to a leaf under the
                    // IIR node that ".eq" maps to.
                    insert("flexa.ways." + o.ToString() + ".eq.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/Enable");

                    // Aux gain and delay live under the Extra branch of the live preset, with
                    // AuxAttenuation as the path name for the gain.
                    insert("flexa.ways." + o.ToString() + ".auxgain.gain",
                        "/Device/Audio/Presets/Live/Extra/OutputProcess/Channels/Channel-" + o + "/AuxAttenuation/Value");
                    insert("flexa.ways." + o.ToString() + ".auxdelay.delay",
                        "/Device/Audio/Presets/Live/Extra/OutputProcess/Channels/Channel-" + o + "/AuxDelay/Value");
                    insert("flexa.ways." + o.ToString() + ".auxdelay.enable",
                        "/Device/Audio/Presets/Live/Extra/OutputProcess/Channels/Channel-" + o + "/AuxDelay/Enable");
            
                 
            
                    // Each limiter follows the same pattern: a base key mapped to its node, plus
                    // gain, enable, threshold, attack, release and hold. Hold maps to HoldTime,
                    // and enable is a node path without Value.
                    insert("flexa.ways." + o.ToString() + ".powerlimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/TruePowerLimiter");
                    insert("flexa.ways." + o.ToString() + ".powerlimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/TruePowerLimiter/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".powerlimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/TruePowerLimiter/Enable");
                    insert("flexa.ways." + o.ToString() + ".powerlimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/TruePowerLimiter/Threshold/Value");
                    insert("flexa.ways." + o.ToString() + ".powerlimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/TruePowerLimiter/AttackTime/Value");
                    insert("flexa.ways." + o.ToString() + ".powerlimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/TruePowerLimiter/ReleaseTime/Value");
                    insert("flexa.ways." + o.ToString() + ".powerlimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/TruePowerLimiter/HoldTime/Value");

                    // The current limiter's dotted name drops the RMS suffix that its path node,
                    // CurrentLimiterRMS, carries.
                    insert("flexa.ways." + o.ToString() + ".currentlimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentLimiterRMS");
                    insert("flexa.ways." + o.ToString() + ".currentlimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentLimiterRMS/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".currentlimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentLimiterRMS/Enable");
                    insert("flexa.ways." + o.ToString() + ".currentlimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentLimiterRMS/Threshold/Value");
                    insert("flexa.ways." + o.ToString() + ".currentlimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentLimiterRMS/AttackTime/Value");
                    insert("flexa.ways." + o.ToString() + ".currentlimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentLimiterRMS/ReleaseTime/Value");
                    insert("flexa.ways." + o.ToString() + ".currentlimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentLimiterRMS/HoldTime/Value");

                    insert("flexa.ways." + o.ToString() + ".currentclamp",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentClamp");
                    insert("flexa.ways." + o.ToString() + ".currentclamp.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentClamp/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".currentclamp.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentClamp/Enable");
                    insert("flexa.ways." + o.ToString() + ".currentclamp.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentClamp/Threshold/Value");
                    insert("flexa.ways." + o.ToString() + ".currentclamp.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentClamp/AttackTime/Value");
                    insert("flexa.ways." + o.ToString() + ".currentclamp.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentClamp/ReleaseTime/Value");
                    insert("flexa.ways." + o.ToString() + ".currentclamp.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/CurrentClamp/HoldTime/Value");

                    insert("flexa.ways." + o.ToString() + ".cliplimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ClipLimiter");
                    insert("flexa.ways." + o.ToString() + ".cliplimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ClipLimiter/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".cliplimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ClipLimiter/Enable");
                    insert("flexa.ways." + o.ToString() + ".cliplimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ClipLimiter/Threshold/Value");
                    insert("flexa.ways." + o.ToString() + ".cliplimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ClipLimiter/AttackTime/Value");
                    insert("flexa.ways." + o.ToString() + ".cliplimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ClipLimiter/ReleaseTime/Value");
                    insert("flexa.ways." + o.ToString() + ".cliplimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ClipLimiter/HoldTime/Value");

                    // The peak limiter adds soft-knee entries and a two-filter detector EQ to the
                    // standard limiter set.
                    insert("flexa.ways." + o.ToString() + ".peaklimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/Enable");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/Threshold/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/AttackTime/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/ReleaseTime/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/HoldTime/Value");

                    // softknee
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.softknee.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/SoftKnee/Enable");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.softknee.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/SoftKnee/Threshold/Value");

                    // peaklimiteqdetector
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.0.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-0/Enable");
                    // The detector EQ uses one layer with filters 0 and 1, mapped to IIR-0 and
                    // IIR-1 under PeakLimiter. Frequency maps to Fc.
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.0.type",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-0/Type/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.0.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-0/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.0.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-0/Fc/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.0.q",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-0/Q/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.0.slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-0/Slope/Value");

                    // The second detector filter repeats the first filter's leaf set, pointing at
                    // IIR-1.
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.1.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-1/Enable");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.1.type",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-1/Type/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.1.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-1/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.1.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-1/Fc/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.1.q",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-1/Q/Value");
                    insert("flexa.ways." + o.ToString() + ".peaklimiter.eq.layers.0.filters.1.slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PeakLimiter/IIR/IIR-1/Slope/Value");

                    // The voltage limiter mirrors the peak limiter: the standard set, soft knee,
                    // and a two-filter detector EQ, all under the VoltageLimiterRMS node.
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/Enable");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/Threshold/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/AttackTime/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/ReleaseTime/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/HoldTime/Value");

                    // softknee
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.softknee.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/SoftKnee/Enable");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.softknee.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/SoftKnee/Threshold/Value");

                    // voltageLimiter eqDetector
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.0.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-0/Enable");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.0.type",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-0/Type/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.0.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-0/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.0.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-0/Fc/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.0.q",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-0/Q/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.0.slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-0/Slope/Value");

                    // Second voltage detector filter, mapped to IIR-1 under VoltageLimiterRMS.
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.1.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-1/Enable");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.1.type",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-1/Type/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.1.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-1/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.1.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-1/Fc/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.1.q",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-1/Q/Value");
                    insert("flexa.ways." + o.ToString() + ".voltagelimiter.eq.layers.0.filters.1.slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/VoltageLimiterRMS/IIR/IIR-1/Slope/Value");

                    // The thermal limiter has only the standard limiter set, with no soft knee or
                    // detector EQ.
                    insert("flexa.ways." + o.ToString() + ".thermallimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ThermalLimiter");
                    insert("flexa.ways." + o.ToString() + ".thermallimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ThermalLimiter/Gain/Value");
                    insert("flexa.ways." + o.ToString() + ".thermallimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ThermalLimiter/Enable");
                    insert("flexa.ways." + o.ToString() + ".thermallimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ThermalLimiter/Threshold/Value");
                    insert("flexa.ways." + o.ToString() + ".thermallimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ThermalLimiter/AttackTime/Value");
                    insert("flexa.ways." + o.ToString() + ".thermallimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ThermalLimiter/ReleaseTime/Value");
                    insert("flexa.ways." + o.ToString() + ".thermallimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/ThermalLimiter/HoldTime/Value");

                    // damping control

                    insert("flexa.ways." + o.ToString() + ".dampingcontrol.dampingfactor",
                    "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/Feedloop/Value");
                    // Damping control maps onto the Feedloop node. Its damping factor is
                    // Feedloop/Value, and enable is Feedloop/Enable.
                    insert("flexa.ways." + o.ToString() + ".dampingcontrol.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/Feedloop/Enable");
                    insert("flexa.ways." + o.ToString() + ".dampingcontrol",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/Feedloop");
                    // The way name is a plain leaf under the channel node, with no Value suffix.
                    insert("flexa.ways." + o.ToString() + ".name",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/Name");
            
                    // pilot tone generator

                    insert("flexa.ways." + o.ToString() + ".pilottonegenerator.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PilotToneGenerator/Enable/Value");
                    // The output pilot tone generator and the pilot tone detection below use
                    // separate path nodes, PilotToneGenerator and PilotTone, under the same output
                    // channel.
                    insert("flexa.ways." + o.ToString() + ".pilottonegenerator.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PilotToneGenerator/Freq/Value");
                    insert("flexa.ways." + o.ToString() + ".pilottonegenerator.amplitude",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PilotToneGenerator/Amplitude/Value");

                    // pilot tone

                    insert("flexa.ways." + o.ToString() + ".pilottone.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PilotTone/Enable/Value");
                    insert("flexa.ways." + o.ToString() + ".pilottone.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PilotTone/Freq/Value");
                    insert("flexa.ways." + o.ToString() + ".pilottone.lowth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PilotTone/Low/Value");
                    insert("flexa.ways." + o.ToString() + ".pilottone.highth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/PilotTone/High/Value");

                    // load monitor

                    insert("flexa.ways." + o.ToString() + ".loadmonitor.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/LoadMonitor/Enable/Value");
                    // Load monitoring uses the same enable/frequency/low/high leaf shape as the
                    // pilot tone entries above.
                    insert("flexa.ways." + o.ToString() + ".loadmonitor.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/LoadMonitor/Freq/Value");
                    insert("flexa.ways." + o.ToString() + ".loadmonitor.lowth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/LoadMonitor/Low/Value");
                    insert("flexa.ways." + o.ToString() + ".loadmonitor.highth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/LoadMonitor/High/Value");

                    // nominal impedance

                    insert("flexa.ways." + o.ToString() + ".loaddetect.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/NominalImpedance/Enable/Value");
                    // "loaddetect" maps to the NominalImpedance node, with low and high thresholds
                    // but no frequency.
                    insert("flexa.ways." + o.ToString() + ".loaddetect.lowth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/NominalImpedance/Low/Value");
                    insert("flexa.ways." + o.ToString() + ".loaddetect.highth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/NominalImpedance/High/Value");

                    // dynamic eq

                    insert("flexa.ways." + o.ToString() + ".dynamiceq",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq");
                    // Three dynamic EQ bands per way, all in layer 0, mapped to DYNAMICEQ-0 to
                    // DYNAMICEQ-2. The count is a literal here rather than a constant.
                    for (var e = 0; e < 3; ++e)
                    {
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".enable",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/Enable");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".frequency",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/Fc/Value");
                        // Several leaves are renamed between the two schemes: type maps to
                        // FilterType, behavior to LimiterType and gain to MinGain.
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".type",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/FilterType/Value");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".behavior",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/LimiterType/Value");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".gain",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/MinGain/Value");
                        // "insertpoint" maps to Position, and "order" further down maps to
                        // Subposition.
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".insertpoint",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/Position/Value");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".q",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/Q/Value");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".ratio",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/Ratio/Value");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".attacktime",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/AttackTime/Value");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".releasetime",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/ReleaseTime/Value");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".slope",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/Slope/Value");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".order",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/Subposition/Value");
                        insert("flexa.ways." + o.ToString() + ".dynamiceq.layers.0.filters." + e + ".threshold",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + o + "/DynamicEq/DYNAMICEQ-" + e + "/Threshold/Value");
                    }
                }

                // The pre-output root maps to the Channels node, without a trailing slash, like
                // the ways root.
                insert("flexa.preoutputprocess.lines", "/Device/Audio/Presets/Live/PreOutputProcess/Channels");
                // This loop also adds the ways' filter chain and the input channel groups, all
                // indexed by the same channel c.
                for (var c = 0; c < CHANNELS; ++c)
                {
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".gain.gain", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/Gain/Value");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".delay.delay", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/Delay/Value");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".delay.enable", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/Delay/Enable");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".mute.mute", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/Mute/Value");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".polarity.polarity", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/Polarity/Value");

                    // Filter slots are laid out as: 0 FIR, 1 crossover XOver-0, 2 to 9 IIR-0 to
                    // IIR-7, and 10 crossover XOver-1. The ".eq" node maps to the IIR node, even
                    // though filters 0, 1 and 10 live under FIR and XOver.
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/IIR");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters.0.enable", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/FIR/Enable");
                    // "tapsnumber" maps to nTaps, and "taps" maps to the Taps leaf itself, with no
                    // Value suffix.
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters.0.taps", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/FIR/Taps");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters.0.tapsnumber", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/FIR/nTaps");
                    
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters.1.enable", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-0/Enable");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters.1.frequency", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-0/Fc/Value");
                    // The crossover "alignment" key maps to the Type leaf.
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters.1.alignment", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-0/Type/Value");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters.1.slope", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-0/Slope/Value");

                    // Tracks f − 2, so dotted filter 5 maps to IIR-3. It is reset for every
                    // channel, because each channel has its own IIR branch.
                    var iirIdx = 0;
                    for (var f = 2; f < 10; ++f)
                    {
                        insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".enable", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx.ToString() + "/Enable");
                        insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".type", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx.ToString() + "/Type/Value");
                        insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".frequency", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx.ToString() + "/Fc/Value");
                        insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".gain", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx.ToString() + "/Gain/Value");
                        insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".q", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx.ToString() + "/Q/Value");
                        insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".slope", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx.ToString() + "/Slope/Value");

                        iirIdx = iirIdx + 1;
                        
                    }

                    // The upper crossover takes dotted slot 10, right after the last IIR slot, 9.
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + 10 + ".enable", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-1/Enable");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + 10 + ".frequency", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-1/Fc/Value");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + 10 + ".alignment", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-1/Type/Value");
                    insert("flexa.preoutputprocess.lines." + c.ToString() + ".eq.layers.0.filters." + 10 + ".slope", "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-1/Slope/Value");

                    // The ways use the same FIR, XOver-0, IIR, XOver-1 layout as pre-output, but
                    // under OutputProcess and with more IIR slots.
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters.0.enable", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/FIR/Enable");
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters.0.taps", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/FIR/Taps");
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters.0.tapsnumber", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/FIR/nTaps");
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters.1.enable", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-0/Enable");
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters.1.frequency", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-0/Fc/Value");
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters.1.alignment", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-0/Type/Value");
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters.1.slope", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-0/Slope/Value");

                    var iirIdx1 = 0;
                    // Dotted slots 2 to 17 map to IIR-0 to IIR-15, so slot 17 becomes IIR-15.
                    for (var f = 2; f < 18; ++f)
                    {
                        insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".enable", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx1.ToString() + "/Enable");
                        insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".type", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx1.ToString() + "/Type/Value");
                        insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".frequency", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx1.ToString() + "/Fc/Value");
                        insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".gain", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx1.ToString() + "/Gain/Value");
                        insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".q", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx1.ToString() + "/Q/Value");
                        insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + f.ToString() + ".slope", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/IIR/IIR-" + iirIdx1.ToString() + "/Slope/Value");
                        iirIdx1 = iirIdx1 + 1;
                    }

                    // The upper output crossover takes dotted slot 18, following the sixteen IIR
                    // slots.
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + 18 + ".enable", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-1/Enable");
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + 18 + ".frequency", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-1/Fc/Value");
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + 18 + ".alignment", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-1/Type/Value");
                    insert("flexa.ways." + c.ToString() + ".eq.layers.0.filters." + 18 + ".slope", "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + c.ToString() + "/XOver/XOver-1/Slope/Value");


                    // Input channel groups live under the Extra branch. The loop variable f counts
                    // groups here, not filters; each group has its own name, type, guid, level
                    // controls and a full EQ.
                    for (var f = 0; f < GROUPS; ++f)
                    {
                        insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".enable", "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/Enable");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".name", "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/Name");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".type", "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/Type");
                        // The guid leaf maps to the Guid leaf under each group.
                        insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".guid", "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/Guid");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".mute.mute", "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/Mute/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".gain.gain", "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/Gain/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".delay.delay", "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InDelay/Value");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".delay.enable", "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InDelay/Enable");
                        insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".polarity.polarity", "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InPolarity/Value");

                        // A group EQ repeats the input EQ layout with 96 filters in layers of 32.
                        // Channel 1, group 2, filter 40 maps "...groups.2.eq.layers.1.filters.8"
                        // to "...Group-2/InputEQ/Filter/Filter-40/".
                        for (var t = 0; t < FILTERS; ++t)
                        {
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString(),
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/");
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString() + ".enable",
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/Enable");
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString() + ".type",
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/Type/Value");
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString() + ".frequencya",
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/Freq1/Value");
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString() + ".gaina",
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/Gain1/Value");
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString() + ".slopea",
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/Slope1/Value");
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString() + ".frequencyb",
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/Freq2/Value");
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString() + ".gainb",
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/Gain2/Value");
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString() + ".slopeb",
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/Slope2/Value");
                            insert("flexa.inputprocess.lines." + c.ToString() + ".groups." + f.ToString() + ".eq.layers." + getLayer(t).ToString() + ".filters." + getFilterIndex(t).ToString() + ".flags",
                                "/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-" + c.ToString() + "/Groups/Group-" + f.ToString() + "/InputEQ/Filter/Filter-" + t.ToString() + "/Flags/Value");
                        }
                    }
                }
            }

            /// <summary>
            /// Position within a 32-filter layer, computed as filter − floor(filter/32)·32 in
            /// double arithmetic. For 70: floor(2.1875) = 2, 70 − 64 = 6. The callers pass only 0
            /// to 95, so the result stays within 0 to 31.
            /// </summary>
            private int getFilterIndex(int filter)
            {
                return (int)(filter - Math.Floor(filter / 32d) * 32d);
            }
            /// <summary>
            /// Layer number, floor(filter/32): filters 0–31 give 0, 32–63 give 1 and 64–95 give 2.
            /// </summary>
            private int getLayer(int filter)
            {
                return (int)Math.Floor(filter / 32d);
            }

            /// <summary>
            /// Flattens a category filter into one index, twelve slots per category. Filter 11 of
            /// category 2 gives 35, the last slot used.
            /// </summary>
            private int getCategoryFilterIndex(int filter, int category)
            {
                return filter + category * 12;
            }

            /// <summary>
            /// Adds the category number to ASCII 65, 'A', so categories 0, 1 and 2 become "A", "B"
            /// and "C".
            /// </summary>
            private string getCategoryLetter(int layerIndex)
            {
                return ((char)(65+ layerIndex)).ToString();
            }

            /// <summary>
            /// Adds one pair in both directions. Both checks run before either Add, so a rejected
            /// pair leaves both dictionaries unchanged; during construction, though, the throw
            /// aborts the whole table.
            /// </summary>
            private void insert(string armoniaKey, string flexaKey)
            {
                // A dotted key may map to only one path. A second insert of the same key, even
                // with a different path, throws here.
                if (m_armoniaToFlexa.ContainsKey(armoniaKey))
                    throw new Exception(String.Format("The ArmoniaKey is already present in dictionary. Key={0}", armoniaKey));
                // A path may belong to only one dotted key. This check is what stops two sections
                // from claiming the same device node.
                if (m_flexaToArmonia.ContainsKey(flexaKey))
                    throw new Exception(String.Format("The FlexaKey is already present in dictionary. Key={0}", flexaKey));
                // Both Adds come after both checks, so they cannot hit a duplicate, and the two
                // dictionaries stay mirrored.
                m_armoniaToFlexa.Add(armoniaKey, flexaKey);
                m_flexaToArmonia.Add(flexaKey, armoniaKey);
            }

            /// <summary>
            /// Exact, case-sensitive lookup by slash path. On a miss, TryGetValue leaves result
            /// null, and that null is returned to the caller.
            /// </summary>
            public string FindArmoniaPath(string flexaPath)
            {
                string result;
                m_flexaToArmonia.TryGetValue(flexaPath, out result);
                return result;
            }
            /// <summary>
            /// Exact lookup by dotted key. The caller is expected to lowercase the key first, as
            /// ToX8 does; a miss returns null.
            /// </summary>
            public string FindFlexaPath(string armoniaPath)
            {
                string result;
                m_armoniaToFlexa.TryGetValue(armoniaPath, out result);
                return result;
            }
        }
    }
}
