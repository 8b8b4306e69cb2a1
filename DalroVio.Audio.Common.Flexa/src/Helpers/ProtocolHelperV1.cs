/*
 * Builds a fixed two-way table, once per process, that pairs lower-case dot-separated Armonia keys
 * with slash-separated Flexa device paths, and answers exact lookups in either direction. The
 * private TranslationDictionary constructor registers every pair through insert. Most pairs come
 * from nested loops that splice channel, source, group and filter numbers into both strings, with
 * helpers that turn flat filter numbers into layer and index pairs or category letters. The static
 * constructor of ProtocolHelperV1 owns the single instance, so the table is built on first use of
 * the class, or earlier if Init is called. After that, ToX8 lower-cases the key and returns the
 * path with its single-value flag. ToArmonia returns the key for an exact path, and the two key
 * getters expose the registered keys as read-only views.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Helpers
{
    /// <summary>
    /// Translates between flat Armonia keys (lower-case, dot-separated, such as
    /// "flexa.ways.3.gain.gain") and Flexa/X8 tree paths (such as
    /// "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-3/Gain/Value"). The whole table
    /// is built once per process and is only read afterwards.
    /// </summary>
    public class ProtocolHelperV1
    {
        /// <summary>
        /// Filled by the static constructor and never changed afterwards, so every public method
        /// only reads it.
        /// </summary>
        private static readonly TranslationDictionary m_protocolConversionDictionary;

        /// <summary>
        /// Builds the full table on first use of the type. If any key is inserted twice, the
        /// constructor throws. The type then fails to initialise, and every later call on
        /// ProtocolHelperV1 throws TypeInitializationException.
        /// </summary>
        static ProtocolHelperV1()
        {
            // The runtime runs a static constructor at most once and makes other threads wait
            // until it finishes, so concurrent first callers all see the complete table. This
            // assignment is the only write to the field, and it happens only after the
            // TranslationDictionary constructor returns, so no caller can observe a half-built
            // table.
            m_protocolConversionDictionary = new TranslationDictionary();
        }

        /// <summary>
        /// Returns a read-only live view of every Armonia key in the table. The table is not
        /// changed after construction, so the view's contents are fixed.
        /// </summary>
        public static IReadOnlyCollection<string> GetAllArmoniaKeys()
        {
            // Dictionary.Keys is a view over the dictionary, not a copy, so this returns without
            // allocating. Its enumeration order follows Dictionary internals and is not a
            // documented sort order, so a caller that needs sorted keys must sort them itself.
            return m_protocolConversionDictionary.ArmoniaKeys;
        }

        /// <summary>
        /// Returns every Flexa path in the table, including the container paths registered with
        /// single = false.
        /// </summary>
        public static IReadOnlyCollection<string> GetAllFlexaKeys()
        {
            // insert adds to both dictionaries or to neither, so this collection always has the
            // same count as GetAllArmoniaKeys, with one path per key. Paths with and without a
            // trailing slash are distinct strings here.
            return m_protocolConversionDictionary.FlexaKeys;
        }

        /// <summary>
        /// Does nothing itself. Calling any static member runs the static constructor, so calling
        /// this at start-up moves the cost of building the table, and any duplicate-key exception,
        /// to a point the caller chooses.
        /// </summary>
        public static void Init() { }

        /// <summary>
        /// Looks up the path exactly as given, with no case folding and no trailing-slash trimming.
        /// "/Device/Audio/Presets/Live/" and "/Device/Audio/Presets/Live" are different lookups.
        /// Returns null when the path is not in the table.
        /// </summary>
        public static string ToArmonia(string x8Path)
        {
            // Unlike ToX8, this lookup is case-sensitive, so a path with different casing, such as
            // "/device/config/name", is not found. A null path reaches Dictionary.TryGetValue,
            // which throws ArgumentNullException instead of returning null.
            return m_protocolConversionDictionary.FindArmoniaPath(x8Path);
        }

        /// <summary>
        /// The key is lower-cased before lookup because every Armonia key is registered in lower
        /// case, so "Flexa.Name" finds the same entry as "flexa.name". A null argument throws
        /// NullReferenceException from ToLower. An unknown key returns null with isSingle = false.
        /// </summary>
        public static string ToX8(string armoniaPath, out bool isSingle)
        {
            // For example, ToX8("Flexa.Ways.3.Gain.Gain", out s) lower-cases to
            // "flexa.ways.3.gain.gain", returns
            // "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-3/Gain/Value" and sets s
            // = true. "flexa.ways.3" returns the Channel-3 container path with s = false.
            return m_protocolConversionDictionary.FindFlexaPath(armoniaPath.ToLower(), out isSingle);
        }

        /// <summary>
        /// A two-way map that must stay one-to-one: each Armonia key has exactly one Flexa path and
        /// each Flexa path has exactly one Armonia key. insert enforces this in both directions.
        /// </summary>
        private class TranslationDictionary
        {
            /// <summary>
            /// The count constants set how many indexed entries each loop creates. Some derived
            /// indices also depend on them: getCategoryFilterIndex, the raised-cosine offset, and
            /// the crossover filter numbers (MEQ_FILTERS - 2 and MEQ_FILTERS + 6). Changing one of
            /// them can shift or collide paths.
            /// </summary>
            private const int CHANNELS = 8;
            /// <summary>
            /// Input EQ filters are numbered 0..95 in the Flexa path but split into layers of 32 on
            /// the Armonia side (see getLayer and getFilterIndex).
            /// </summary>
            private const int FILTERS = 96;
            /// <summary>
            /// GPIS bounds the GPI loop, which gives indices 0..7 and eight entries per index: 64
            /// indexed GPI pairs, followed by the two unindexed ones.
            /// </summary>
            private const int GPIS = 8;
            /// <summary>
            /// GPOS bounds the GPO loop. Gpo-0..Gpo-6 each get two entries, general and type, for
            /// 14 pairs in all.
            /// </summary>
            private const int GPOS = 7;
            /// <summary>
            /// GROUPS sets how many groups each input-process channel gets in the last channel
            /// loop. Each group adds nine settings plus 960 EQ entries (96 filters times 10), so
            /// this constant multiplies the largest part of the table.
            /// </summary>
            private const int GROUPS = 8;
            /// <summary>
            /// MATRIX_INPUT bounds the outer matrix loop. Each input index yields 2 * MATRIX_OUTPUT
            /// cross-point entries plus one input gain and one input mute.
            /// </summary>
            private const int MATRIX_INPUT = 16;
            /// <summary>
            /// MATRIX_OUTPUT bounds the inner matrix loop and becomes the Channel-N number in the
            /// path. With 16 by 16, the loops register 512 cross-point pairs and 32 per-input
            /// pairs.
            /// </summary>
            private const int MATRIX_OUTPUT = 16;
            /// <summary>
            /// Speaker MEQ has 3 categories, lettered A, B and C by getCategoryLetter, with 12
            /// filters each. Together they occupy Filter-0..35 of a pre-output channel.
            /// </summary>
            private const int MEQ_CATEGORIES = 3;
            /// <summary>
            /// MEQ_FILTERS is used beyond the MEQ loops. It also fixes the upper crossover slot
            /// numbers in the pre-output and way EQ layers, which are 10 and 18 with the current
            /// value.
            /// </summary>
            private const int MEQ_FILTERS = 12;
            /// <summary>
            /// Raised-cosine filters follow directly after the MEQ block, so they start at
            /// Filter-36 (3 * 12) and run to Filter-67.
            /// </summary>
            private const int SPK_RAISED_COSINE_FILTERS = 32;
            /// <summary>
            /// PRIORITY is also used as the number of source slots per source selector, because the
            /// same inner loop registers both the priorities and the sources.
            /// </summary>
            private const int PRIORITY = 4;
            /// <summary>
            /// SOURCE bounds the source loop, giving indices 0..11 for backup strategies, routing
            /// channels and DigitalOutRouting blocks. The zone.activesourceid entries use CHANNELS
            /// instead, so they reach only BackupStrategy-0..7.
            /// </summary>
            private const int SOURCE = 12;
            /// <summary>
            /// SOURCE_FILTERS counts the active-source EQ filters per input channel. Raising it
            /// would carry the shared IIR counter on to IIR-6 and beyond for every channel.
            /// </summary>
            private const int SOURCE_FILTERS = 2;
            /// <summary>
            /// ZONE_FILTERS counts the zone EQ filters per input channel. Because both zone loops
            /// share one counter, it also sets the IIR number where the active-source filters
            /// start.
            /// </summary>
            private const int ZONE_FILTERS = 4;

            /// <summary>
            /// Maps each Armonia key to its Flexa path plus a flag. The flag is true when the path
            /// holds one value and false when it is a container node whose children hold the
            /// values.
            /// </summary>
            private readonly Dictionary<string, ValueTuple<string, bool>> m_armoniaToFlexa;
            /// <summary>
            /// The reverse direction. It has no single flag, because ToArmonia does not report one.
            /// </summary>
            private readonly Dictionary<string, string> m_flexaToArmonia;

            /// <summary>
            /// Exposes the forward dictionary's key view for GetAllArmoniaKeys. It is internal, so
            /// only code in the same assembly can reach it.
            /// </summary>
            internal IReadOnlyCollection<string> ArmoniaKeys => m_armoniaToFlexa.Keys;

            /// <summary>
            /// Exposes the reverse dictionary's keys, which are the Flexa paths, for
            /// GetAllFlexaKeys.
            /// </summary>
            internal IReadOnlyCollection<string> FlexaKeys => m_flexaToArmonia.Keys;

            /// <summary>
            /// Registers every pair in a fixed sequence. Each insert checks for a duplicate before
            /// it adds, so the first clash aborts the rest of construction with an exception, and
            /// the static field in ProtocolHelperV1 is never assigned.
            /// </summary>
            public TranslationDictionary()
            {
                // Both dictionaries use the default string comparer, which is ordinal and
                // case-sensitive. That is why ToX8 lower-cases its argument and why ToArmonia
                // needs the path's exact casing.
                m_armoniaToFlexa = new Dictionary<string, ValueTuple<string, bool>>();
                // Both dictionaries must exist before the first insert, because insert reads each
                // of them before adding.
                m_flexaToArmonia = new Dictionary<string, string>();

                // The root Armonia key "flexa" maps to the live preset subtree. Its path keeps the
                // trailing slash, so it does not collide with any other path.
                insert("flexa", "/Device/Audio/Presets/Live/", false);
                // "config" is the only registered key without the "flexa" prefix. Its container
                // path ends with a slash and lookups are exact, so it does not resolve the leaf
                // paths below it, such as "/Device/Config/Hardware/Channels".
                insert("config", "/Device/Config/Hardware/", false);
                // Some "flexa." keys map into the device config tree rather than the live preset,
                // so the Armonia prefix says nothing about which Flexa subtree holds a value.
                // Config-tree leaves such as this one have no "/Value" suffix.
                insert("flexa.name", "/Device/Config/Name", true);
                // Serial and MAC sit under Hardware/Model, while the channel count sits directly
                // under Hardware, so key depth and path depth differ.
                insert("flexa.serialnumber", "/Device/Config/Hardware/Model/Serial", true);
                // The loops below size themselves with the CHANNELS constant, not with any value
                // read from this path.
                insert("flexa.numberofchannels", "/Device/Config/Hardware/Channels", true);
                // Armonia macaddress maps to the shorter node name Mac. This pair, like the
                // others, cannot be derived by text rules.
                insert("flexa.macaddress", "/Device/Config/Hardware/Model/Mac", true);
                // The current preset number and the modified flag live under
                // ReadOnly/SnapshotSlotId in the live preset. The key does not mark them as
                // read-only, and nothing in this table enforces that.
                insert("flexa.currentpresetnumber", "/Device/Audio/Presets/Live/ReadOnly/SnapshotSlotId/Current", true);
                insert("flexa.presetmodified", "/Device/Audio/Presets/Live/ReadOnly/SnapshotSlotId/Modified", true);
                // Latency compensation type and value are siblings under
                // Generals/LatencyCompensation. Each is a single leaf ending in /Value.
                insert(
                    "flexa.general.latencycompensationtype",
                    "/Device/Audio/Presets/Live/Generals/LatencyCompensation/Type",
                    true
                );
                // The key suffix latencycompensationvalue maps to the LatencyCompensation/Value
                // leaf, so here "value" in the key is the Flexa leaf name itself.
                insert(
                    "flexa.general.latencycompensationvalue",
                    "/Device/Audio/Presets/Live/Generals/LatencyCompensation/Value",
                    true
                );
                // silentmodeenable maps to the SilentModeEnable node's Value, which keeps the
                // enable wording on both sides.
                insert(
                    "flexa.general.silentmodeenable",
                    "/Device/Audio/Presets/Live/Generals/SilentModeEnable/Value",
                    true
                );
                // The key says display mode, but the path is the Lock flag under DisplayLocking,
                // so the names cannot be matched by text.
                insert(
                    "flexa.general.displaymodeenable",
                    "/Device/Audio/Presets/Live/Generals/DisplayLocking/Lock/Value",
                    true
                );
                // Armonia ecomodeenable maps to the Ecomode node's Value, with no Enable segment
                // in the path.
                insert("flexa.general.ecomodeenable", "/Device/Audio/Presets/Live/Generals/Ecomode/Value", true);
                // Although its key sits under "general", the preset description sits directly
                // under the live preset root, not under Generals.
                insert("flexa.general.description", "/Device/Audio/Presets/Live/Description", true);
                // The energy-save activation time maps to the Time node and the activation
                // threshold to Max, so the key suffixes and the path nodes differ in name.
                insert(
                    "flexa.general.energysave.activationtime",
                    "/Device/Audio/Presets/Live/Generals/EnergySave/Time/Value",
                    true
                );
                insert(
                    "flexa.general.energysave.activationthreshold",
                    "/Device/Audio/Presets/Live/Generals/EnergySave/Max/Value",
                    true
                );
                // filterenable keeps the FilterEnable node name, while energysaveenable below maps
                // to a plain Enable sibling.
                insert(
                    "flexa.general.energysave.filterenable",
                    "/Device/Audio/Presets/Live/Generals/EnergySave/FilterEnable/Value",
                    true
                );
                // The key repeats energysave, as energysave.energysaveenable, and maps to the
                // plain Enable node.
                insert(
                    "flexa.general.energysave.energysaveenable",
                    "/Device/Audio/Presets/Live/Generals/EnergySave/Enable/Value",
                    true
                );
                // frequency maps to the shortened Freq node, as it does in the pilot-tone entries.
                insert(
                    "flexa.general.energysave.filterfrequency",
                    "/Device/Audio/Presets/Live/Generals/EnergySave/Freq/Value",
                    true
                );
                // Generals/Standby is a different node from the GPI standby entry registered after
                // the GPI loop, which lives under Generals/Gpi/Standby.
                insert("flexa.general.standby", "/Device/Audio/Presets/Live/Generals/Standby/Value", true);
                // Although its key sits under "general", maxcurrentdraw maps into
                // InputProcess/Generals, not the preset-wide Generals node.
                insert(
                    "flexa.general.maxcurrentdraw",
                    "/Device/Audio/Presets/Live/InputProcess/Generals/MaxCurrentDraw/Value",
                    true
                );
                // Signal-generator enable and gain are separate single leaves under
                // Generals/SignalGenerator, each ending in /Value.
                insert(
                    "flexa.general.signalgenerator.enable",
                    "/Device/Audio/Presets/Live/Generals/SignalGenerator/Enable/Value",
                    true
                );
                insert(
                    "flexa.general.signalgenerator.gain",
                    "/Device/Audio/Presets/Live/Generals/SignalGenerator/Gain/Value",
                    true
                );
                // Like "config", this networking container keeps a trailing slash. It is the only
                // non-single entry in the networking block, and its path is a prefix of every
                // networking leaf but is never used for prefix matching.
                insert("flexa.networking", "/Device/Config/Networking/", false);
                // Ethernet DHCP has only an Enable leaf, while Wi-Fi DHCP below has a From and To
                // range and no enable, so the two interfaces are not symmetric in the table.
                insert(
                    "flexa.networking.ethernet.dhcp.enable",
                    "/Device/Config/Networking/Ethernet/Dhcp/Enable",
                    true
                );
                // The Ethernet address settings, ip, netmask, gateway and dns, map to same-named
                // nodes without a /Value suffix.
                insert("flexa.networking.ethernet.ip", "/Device/Config/Networking/Ethernet/Ip", true);
                insert(
                    "flexa.networking.ethernet.netmask",
                    "/Device/Config/Networking/Ethernet/Netmask",
                    true
                );
                insert(
                    "flexa.networking.ethernet.gateway",
                    "/Device/Config/Networking/Ethernet/Gateway",
                    true
                );
                insert("flexa.networking.ethernet.dns", "/Device/Config/Networking/Ethernet/Dns", true);
                // The Wi-Fi DHCP range is registered as two separate single leaves, From and To,
                // not as one container.
                insert(
                    "flexa.networking.wifi.dhcp.from",
                    "/Device/Config/Networking/Wifi/Dhcp/From",
                    true
                );
                insert("flexa.networking.wifi.dhcp.to", "/Device/Config/Networking/Wifi/Dhcp/To", true);
                insert("flexa.networking.wifi.ip", "/Device/Config/Networking/Wifi/Ip", true);
                insert("flexa.networking.wifi.gateway", "/Device/Config/Networking/Wifi/Gateway", true);
                insert("flexa.networking.wifi.netmask", "/Device/Config/Networking/Wifi/Netmask", true);
                // The Wi-Fi settings that follow, such as ssid, channel, country and mode, are
                // lower-cased copies of their node names.
                insert("flexa.networking.wifi.ssid", "/Device/Config/Networking/Wifi/Ssid", true);
                insert("flexa.networking.wifi.channel", "/Device/Config/Networking/Wifi/Channel", true);
                insert("flexa.networking.wifi.country", "/Device/Config/Networking/Wifi/Country", true);
                insert("flexa.networking.wifi.mode", "/Device/Config/Networking/Wifi/Mode", true);
                insert(
                    "flexa.networking.wifi.security.type",
                    "/Device/Config/Networking/Wifi/Security/Type",
                    true
                );
                // The table holds only names and paths, so this entry carries no value. It is a
                // plain single leaf like the other Wi-Fi settings.
                insert(
                    "flexa.networking.wifi.security.passphrase",
                    "/Device/Config/Networking/Wifi/Security/Passphrase",
                    true
                );
                // Uses the default single = true, as do all later inserts that give no third
                // argument.
                insert("flexa.firmware", "/Device/Config/Software/Firmware/Version");
                // Only GPIs 0..7 exist. Standby and Vca-Master are registered once each after the
                // loop, with no index.
                for (var gpi = 0; gpi < GPIS; gpi++)
                {
                    // Each GPI field appends the number to the node name with a hyphen, while the
                    // key appends it after a dot. So GPI 3's mode maps "flexa.gpis.mode.3" to
                    // ".../Gpi/Mode-3/Value".
                    insert("flexa.gpis.mode." + gpi, "/Device/Audio/Presets/Live/Generals/Gpi/Mode-" + gpi + "/Value");
                    insert("flexa.gpis.mute." + gpi, "/Device/Audio/Presets/Live/Generals/Gpi/Mute-" + gpi + "/Value");
                    insert(
                        "flexa.gpis.mutepolarity." + gpi,
                        "/Device/Audio/Presets/Live/Generals/Gpi/MutePolarity-" + gpi + "/Value"
                    );
                    // The per-GPI Vca-0..7 entries and the unindexed Vca-Master entry share a node
                    // prefix but differ in suffix, so they do not collide.
                    insert("flexa.gpis.vca." + gpi, "/Device/Audio/Presets/Live/Generals/Gpi/Vca-" + gpi + "/Value");
                    // The key segment is the lower-cased node name, with the GPI number appended
                    // in the same way as for the other fields.
                    insert(
                        "flexa.gpis.f4221." + gpi,
                        "/Device/Audio/Presets/Live/Generals/Gpi/F4221-" + gpi + "/Value"
                    );
                    // The three SSForce fields, force, priority and polarity, are separate sibling
                    // nodes per GPI, not children of one SSForce node.
                    insert(
                        "flexa.gpis.ssforce." + gpi,
                        "/Device/Audio/Presets/Live/Generals/Gpi/SSForce-" + gpi + "/Value"
                    );
                    insert(
                        "flexa.gpis.ssforcepriority." + gpi,
                        "/Device/Audio/Presets/Live/Generals/Gpi/SSForcePriority-" + gpi + "/Value"
                    );
                    insert(
                        "flexa.gpis.ssforcepolarity." + gpi,
                        "/Device/Audio/Presets/Live/Generals/Gpi/SSForcePolarity-" + gpi + "/Value"
                    );
                }

                // Added once after the loop, so there is a single standby GPI setting rather than
                // one per GPI.
                insert("flexa.gpis.standby", "/Device/Audio/Presets/Live/Generals/Gpi/Standby/Value");
                // The Armonia key drops the hyphen that the path uses in Vca-Master.
                insert("flexa.gpis.vcamaster", "/Device/Audio/Presets/Live/Generals/Gpi/Vca-Master/Value");
                // GPOs run 0..6 because GPOS is 7.
                for (var gpo = 0; gpo < GPOS; gpo++)
                {
                    // Unlike the GPI fields, each GPO has its own Gpo-N node with General and Type
                    // children, and the key puts the number before the field. For example,
                    // "flexa.gpos.gpo.2.type" maps to ".../Gpo/Gpo-2/Type/Value".
                    insert(
                        "flexa.gpos.gpo." + gpo + ".general",
                        "/Device/Audio/Presets/Live/Generals/Gpo/Gpo-" + gpo + "/General/Value"
                    );
                    insert("flexa.gpos.gpo." + gpo + ".type", "/Device/Audio/Presets/Live/Generals/Gpo/Gpo-" + gpo + "/Type/Value");
                }

                // Each of the 12 sources has a backup strategy, a routing channel and a
                // digital-out routing block. All of them share the same index in both key and
                // path.
                for (var source = 0; source < SOURCE; source++)
                {
                    // The priority index doubles as the source-slot index. So ".priorities.N" maps
                    // to Priority-N and ".sources.N" maps to Src-N, for N in 0..3.
                    for (var priority = 0; priority < PRIORITY; priority++)
                    {
                        // For source 5, priority 2, this gives
                        // "flexa.inputsource.5.sourceselector.priorities.2.sourceindex" and
                        // ".../BackupStrategy-5/Priority-2/Value". The Armonia leaf name
                        // sourceindex has no counterpart in the path.
                        insert(
                            "flexa.inputsource." + source + ".sourceselector.priorities." + priority + ".sourceindex",
                            "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                            "/Priority-" + priority + "/Value"
                        );
                        // Source slots live under RoutingChannel-N rather than BackupStrategy-N,
                        // so one Armonia source selector spans two Flexa subtrees.
                        insert(
                            "flexa.inputsource." + source + ".sourceselector.sources." + priority + ".source",
                            "/Device/Audio/Presets/Live/SourceSelection/RoutingChannel-" + source + "/Src-" +
                            priority + "/Value"
                        );
                        // The signal-detect threshold is kept per source slot inside that source's
                        // backup strategy, under CustomThresholdSignalDetect/Src-N.
                        insert(
                            "flexa.inputsource." + source + ".sourceselector.sources." + priority +
                            ".customthresholdsignaldetect",
                            "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                            "/CustomThresholdSignalDetect/Src-" + priority + "/Value"
                        );
                    }

                    // The remaining source-selector settings are registered once per source,
                    // directly under BackupStrategy-N, outside the priority loop.
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.backupstrategyenable",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/Enable/Value"
                    );
                    // manualsource maps to the Manual node, dropping the word source.
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.manualsource",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/Manual/Value"
                    );
                    // The Armonia name "manualsourcetomonomix" maps to the SecondaryManual node.
                    // The names differ, so the key cannot be derived from the path by text alone.
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.manualsourcetomonomix",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/SecondaryManual/Value"
                    );
                    // defaultpriority is a lower-cased copy of the DefaultPriority node name.
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.defaultpriority",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/DefaultPriority/Value"
                    );
                    // This enable flag is a sibling of the Src-0..3 thresholds registered in the
                    // priority loop, under the same CustomThresholdSignalDetect node.
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.customthresholdsignaldetectenable",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/CustomThresholdSignalDetect/Enable/Value"
                    );
                    // Source pilot-tone detection sits under the backup strategy. The way entries
                    // later register a PilotTone node of the same shape under OutputProcess, which
                    // is a different path, so the two never collide.
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.pilottone.enable",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/PilotTone/Enable/Value"
                    );
                    // frequency maps to Freq, the same shortening used in the energy-save and way
                    // pilot-tone entries.
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.pilottone.frequency",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/PilotTone/Freq/Value"
                    );
                    // Armonia lowth and highth map to the Low and High nodes.
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.pilottone.lowth",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/PilotTone/Low/Value"
                    );
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.pilottone.highth",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/PilotTone/High/Value"
                    );
                    // gpoenable maps to GpioEnable, so the key and node spellings differ.
                    insert(
                        "flexa.inputsource." + source + ".sourceselector.pilottone.gpoenable",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + source +
                        "/PilotTone/GpioEnable/Value"
                    );
                    // The Armonia key "dsptap" (registered below the channel entry) maps to the
                    // Position node, so the names again differ between the two schemes.
                    insert(
                        "flexa.inputsource.danterouting." + source + ".channel",
                        "/Device/Audio/Presets/Live/SourceSelection/Generals/DigitalOutRouting-" + source +
                        "/Channel/Value"
                    );
                    // monomixsecondsource is a lower-cased copy of the MonomixSecondSource node
                    // name.
                    insert(
                        "flexa.inputsource.danterouting." + source + ".monomixsecondsource",
                        "/Device/Audio/Presets/Live/SourceSelection/Generals/DigitalOutRouting-" + source +
                        "/MonomixSecondSource/Value"
                    );
                    insert(
                        "flexa.inputsource.danterouting." + source + ".dsptap",
                        "/Device/Audio/Presets/Live/SourceSelection/Generals/DigitalOutRouting-" + source +
                        "/Position/Value"
                    );
                    // Each DigitalOutRouting-N block gets four settings, all keyed by the same
                    // source index as the backup strategy.
                    insert(
                        "flexa.inputsource.danterouting." + source + ".gain",
                        "/Device/Audio/Presets/Live/SourceSelection/Generals/DigitalOutRouting-" + source +
                        "/Gain/Value"
                    );
                }

                // Registered once, against BackupStrategy-0 only, not per source.
                insert(
                    "flexa.inputsource.auxinputenable",
                    "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-0/AuxInput/Value"
                );
                // The input gain and delay keys repeat the leaf name, as "gain.gain" and
                // "delay.delay", a pattern used throughout the table for single-value blocks.
                insert(
                    "flexa.inputsource.analogsignalsource.gain.gain",
                    "/Device/Audio/Presets/Live/SourceSelection/AnalogInput/Gain/Value"
                );
                insert(
                    "flexa.inputsource.analogsignalsource.delay.delay",
                    "/Device/Audio/Presets/Live/SourceSelection/AnalogInput/Delay/Value"
                );
                // The AES3 input uses the same gain and delay layout as the analog input, under
                // its own AES3Input node.
                insert(
                    "flexa.inputsource.aes3signalsource.gain.gain",
                    "/Device/Audio/Presets/Live/SourceSelection/AES3Input/Gain/Value"
                );
                insert(
                    "flexa.inputsource.aes3signalsource.delay.delay",
                    "/Device/Audio/Presets/Live/SourceSelection/AES3Input/Delay/Value"
                );
                // digitalsignalsource1 and digitalsignalsource2 are numbered from 1 on the Armonia
                // side. They map to NetStreamGroupGain0 and NetStreamGroupGain1, which are
                // numbered from 0.
                insert(
                    "flexa.inputsource.digitalsignalsource1.gain.gain",
                    "/Device/Audio/Presets/Live/SourceSelection/NetStreamGroupGain0/Gain/Value"
                );
                insert(
                    "flexa.inputsource.digitalsignalsource1.delay.delay",
                    "/Device/Audio/Presets/Live/SourceSelection/NetStreamGroupGain0/Delay/Value"
                );
                insert(
                    "flexa.inputsource.digitalsignalsource2.gain.gain",
                    "/Device/Audio/Presets/Live/SourceSelection/NetStreamGroupGain1/Gain/Value"
                );
                insert(
                    "flexa.inputsource.digitalsignalsource2.delay.delay",
                    "/Device/Audio/Presets/Live/SourceSelection/NetStreamGroupGain1/Delay/Value"
                );
                // First input-process channel loop. For each of the 8 channels it registers the
                // line settings, the 96-filter input EQ, the zone block and the zone IIR filters.
                // Groups for the same channels are added in the last channel loop.
                for (var channel = 0; channel < CHANNELS; channel++)
                {
                    insert(
                        "flexa.inputprocess.lines." + channel + ".gain.gain",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/Gain/Value"
                    );
                    // shading maps to ShadingGain, a separate node from the line's Gain.
                    insert(
                        "flexa.inputprocess.lines." + channel + ".shading.shading",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/ShadingGain/Value"
                    );
                    // Input polarity and delay use the In-prefixed nodes InPolarity and InDelay.
                    // Pre-output uses Polarity and Delay, and the ways use OutPolarity and
                    // OutDelay.
                    insert(
                        "flexa.inputprocess.lines." + channel + ".polarity.polarity",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/InPolarity/Value"
                    );
                    insert(
                        "flexa.inputprocess.lines." + channel + ".delay.delay",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/InDelay/Value"
                    );
                    insert(
                        "flexa.inputprocess.lines." + channel + ".delay.enable",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/InDelay/Enable/Value"
                    );
                    // Mute keys follow the doubled pattern, "mute.mute", and map to a single
                    // Mute/Value leaf.
                    insert(
                        "flexa.inputprocess.lines." + channel + ".mute.mute",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/Mute/Value"
                    );
                    // The line-level enable is distinct from eq.enable and zone.enable. Each maps
                    // to a different Enable node under the same channel.
                    insert(
                        "flexa.inputprocess.lines." + channel + ".enable",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/Enable/Value"
                    );
                    // The bare ".eq" key maps to the InputEQ node itself. Its Enable child is
                    // registered separately under ".eq.enable".
                    insert(
                        "flexa.inputprocess.lines." + channel + ".eq",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/InputEQ"
                    );
                    insert(
                        "flexa.inputprocess.lines." + channel + ".eq.enable",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/InputEQ/Enable/Value"
                    );
                    // Flexa numbers the 96 filters flatly as Filter-0..95. Armonia splits them
                    // into layer filter/32 and index filter%32. For example, filter 70 becomes
                    // "eq.layers.2.filters.6" and maps to "/InputEQ/Filter/Filter-70/...".
                    for (var filter = 0; filter < FILTERS; filter++)
                    {
                        // This is the per-filter container. Its path ends with "/" and it is
                        // marked non-single, unlike the leaf entries below.
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter),
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/",
                            false
                        );
                        // Enable is the only filter leaf without a trailing "/Value". Callers must
                        // not assume every single path ends in Value.
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter) + ".enable",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/Enable"
                        );
                        // type and the six a/b parameters follow the same per-filter pattern, each
                        // ending in /Value.
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter) + ".type",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/Type/Value"
                        );
                        // Armonia's "a"/"b" suffixes map to Flexa's 1/2 suffixes: frequencya maps
                        // to Freq1, gainb maps to Gain2, and so on.
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter) + ".frequencya",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/Freq1/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter) + ".gaina",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/Gain1/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter) + ".slopea",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/Slope1/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter) + ".frequencyb",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/Freq2/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter) + ".gainb",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/Gain2/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter) + ".slopeb",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/Slope2/Value"
                        );
                        // flags closes the ten entries per filter, container included, so each
                        // channel adds 960 EQ entries and the 8 channels add 7680.
                        insert(
                            "flexa.inputprocess.lines." + channel + ".eq.layers." + getLayer(filter) + ".filters." +
                            getFilterIndex(filter) + ".flags",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/InputEQ/Filter/Filter-" + filter + "/Flags/Value"
                        );
                    }

                    // Zone mute and gain sit under the ZoneBlock node of the same input channel,
                    // not in a separate zone tree.
                    insert(
                        "flexa.inputprocess.lines." + channel + ".zone.mute.mute",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/ZoneBlock/Mute/Value"
                    );
                    insert(
                        "flexa.inputprocess.lines." + channel + ".zone.gain.gain",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/ZoneBlock/Gain/Value"
                    );
                    // The key nests subzone.gain.gain, but the path flattens it to one SubZoneGain
                    // node.
                    insert(
                        "flexa.inputprocess.lines." + channel + ".zone.subzone.gain.gain",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                        "/ZoneBlock/SubZoneGain/Value"
                    );
                    insert(
                        "flexa.inputprocess.lines." + channel + ".zone.enable",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/ZoneBlock/Enable/Value"
                    );
                    // ZoneId has no "/Value" suffix, unlike the sibling zone settings.
                    insert(
                        "flexa.inputprocess.lines." + channel + ".zone.zoneid",
                        "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel + "/ZoneBlock/ZoneId"
                    );
                    // Although this key sits under the input-process line, it maps into the
                    // source-selection tree, to BackupStrategy-<channel>/SrcId. Only channels 0..7
                    // get this key, even though 12 backup strategies exist.
                    insert(
                        "flexa.inputprocess.lines." + channel + ".zone.activesourceid",
                        "/Device/Audio/Presets/Live/SourceSelection/BackupStrategy/BackupStrategy-" + channel +
                        "/SrcId"
                    );
                    // One IIR counter is shared by two loops. The 4 zone EQ filters take IIR-0..3,
                    // and the 2 active-source EQ filters continue at IIR-4..5. Resetting
                    // filterIndex between the loops would map both sets to the same paths, and
                    // insert would throw.
                    var filterIndex = 0;
                    // Zone filters 0..3 map to IIR-0..3 in order. For example, zone filter 2
                    // becomes ".../ZoneBlock/IIR/IIR-2/..." because filterIndex has been
                    // incremented twice.
                    for (var zoneFilter = 0; zoneFilter < ZONE_FILTERS; zoneFilter++)
                    {
                        // Zone EQ has a single Armonia layer (0). Its filter index matches the IIR
                        // index only because the counter starts at 0.
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.eq.layers.0.filters." + zoneFilter +
                            ".enable",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Enable"
                        );
                        // Zone IIRs use Fc, Gain, Q and Slope with a single value each, unlike the
                        // input EQ filters, which have a/b parameter pairs.
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.eq.layers.0.filters." + zoneFilter +
                            ".frequency",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Fc/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.eq.layers.0.filters." + zoneFilter +
                            ".gain",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Gain/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.eq.layers.0.filters." + zoneFilter + ".q",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Q/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.eq.layers.0.filters." + zoneFilter +
                            ".slope",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Slope/Value"
                        );
                        // The six zone-filter fields, enable, frequency, gain, q, slope and type,
                        // are the same six used for the active-source filters below.
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.eq.layers.0.filters." + zoneFilter +
                            ".type",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Type/Value"
                        );
                        // This increment must run after all six inserts for the filter, so that
                        // every field of one filter shares one IIR number.
                        filterIndex++;
                    }

                    // Active-source EQ filters 0 and 1 map to ZoneBlock IIR-4 and IIR-5. The
                    // counter arrives at 4 from the loop above.
                    for (var sourceFilter = 0; sourceFilter < SOURCE_FILTERS; sourceFilter++)
                    {
                        // For channel 3, active-source filter 1 gives
                        // "flexa.inputprocess.lines.3.zone.activesourceeq.layers.0.filters.1.enable"
                        // and ".../Channel-3/ZoneBlock/IIR/IIR-5/Enable".
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.activesourceeq.layers.0.filters." +
                            sourceFilter + ".enable",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Enable"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.activesourceeq.layers.0.filters." +
                            sourceFilter + ".frequency",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Fc/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.activesourceeq.layers.0.filters." +
                            sourceFilter + ".gain",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Gain/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.activesourceeq.layers.0.filters." +
                            sourceFilter + ".q",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Q/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.activesourceeq.layers.0.filters." +
                            sourceFilter + ".slope",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Slope/Value"
                        );
                        insert(
                            "flexa.inputprocess.lines." + channel + ".zone.activesourceeq.layers.0.filters." +
                            sourceFilter + ".type",
                            "/Device/Audio/Presets/Live/InputProcess/Channels/Channel-" + channel +
                            "/ZoneBlock/IIR/IIR-" + filterIndex + "/Type/Value"
                        );
                        // Advances the shared counter after each active-source filter. The counter
                        // is declared inside the channel loop, so it starts at 0 again for the
                        // next channel.
                        filterIndex++;
                    }
                }

                // The matrix key lists input first ("matrixnode.<in>.<out>"), but the path groups
                // by output: Channel-<out>/Gain-<in>. For example,
                // "flexa.inputmatrix.matrixnode.3.5.gain" maps to
                // ".../InputMatrix/Channels/Channel-5/Gain-3/Value". Swapping the two indices
                // would pair the wrong cross-points.
                for (var inputIndex = 0; inputIndex < MATRIX_INPUT; inputIndex++)
                {
                    // The key keeps the two indices separated by a dot, so indices above 9 stay
                    // unambiguous, for example "matrixnode.1.12" and "matrixnode.11.2".
                    for (var outputIndex = 0; outputIndex < MATRIX_OUTPUT; outputIndex++)
                    {
                        insert(
                            "flexa.inputmatrix.matrixnode." + inputIndex + "." + outputIndex + ".gain",
                            "/Device/Audio/Presets/Live/InputMatrix/Channels/Channel-" + outputIndex + "/Gain-" +
                            inputIndex + "/Value"
                        );
                        // The mute cross-point mirrors the gain cross-point, with Mute-<in> in
                        // place of Gain-<in> under the same output channel.
                        insert(
                            "flexa.inputmatrix.matrixnode." + inputIndex + "." + outputIndex + ".mute",
                            "/Device/Audio/Presets/Live/InputMatrix/Channels/Channel-" + outputIndex + "/Mute-" +
                            inputIndex + "/Value"
                        );
                    }
                    // Per-input gain and mute are registered once per input, outside the output
                    // loop, so that each is added only once.
                    insert(
                        "flexa.inputmatrix.input." + inputIndex + ".gain",
                        "/Device/Audio/Presets/Live/InputMatrix/InGain-" + inputIndex + "/Value"
                    );
                    // Per-input gain and mute map to InGain-N and InMute-N directly under
                    // InputMatrix, beside the Channels node.
                    insert(
                        "flexa.inputmatrix.input." + inputIndex + ".mute",
                        "/Device/Audio/Presets/Live/InputMatrix/InMute-" + inputIndex + "/Value"
                    );
                }

                // The Armonia name advancedmodeenable maps to ExtraControl/Enable and is
                // registered once for the whole matrix.
                insert(
                    "flexa.inputmatrix.advancedmodeenable",
                    "/Device/Audio/Presets/Live/InputMatrix/Generals/ExtraControl/Enable/Value"
                );
                // This loop registers the pre-output gain, delay, mute and polarity. It also
                // registers the speaker MEQ, raised-cosine and harmonics keys, which live under
                // "internalrouting.speaker" on the Armonia side but under PreOutputProcess
                // channels on the Flexa side.
                for (var channel = 0; channel < CHANNELS; channel++)
                {
                    // Pre-output gain uses the plain Gain node, the same name as in the
                    // input-process and way channels. Only the PreOutputProcess segment keeps
                    // these paths apart.
                    insert(
                        "flexa.preoutputprocess.lines." + channel + ".gain.gain",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Gain/Value"
                    );
                    insert(
                        "flexa.preoutputprocess.lines." + channel + ".delay.delay",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Delay/Value"
                    );
                    // Delay Enable has no "/Value" suffix here, unlike the input-process delay
                    // enable.
                    insert(
                        "flexa.preoutputprocess.lines." + channel + ".delay.enable",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Delay/Enable"
                    );
                    // Pre-output mute uses the doubled key "mute.mute" like the other blocks.
                    insert(
                        "flexa.preoutputprocess.lines." + channel + ".mute.mute",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Mute/Value"
                    );
                    // Pre-output polarity uses the plain Polarity node, not InPolarity or
                    // OutPolarity.
                    insert(
                        "flexa.preoutputprocess.lines." + channel + ".polarity.polarity",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/Polarity/Value"
                    );
                    // MEQ category 0, 1 or 2 becomes letter A, B or C in the active-curve path:
                    // FilterNameA, FilterNameB or FilterNameC.
                    for (var meq = 0; meq < MEQ_CATEGORIES; meq++)
                    {
                        // For channel 0, layer 1, this gives
                        // "flexa.internalrouting.speaker.0.meq.layers.1.activecurve" and
                        // ".../Channel-0/FilterNameB". The active curve is a node directly under
                        // the channel, with no /Value suffix.
                        insert(
                            "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".activecurve",
                            "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                            "/FilterName" + getCategoryLetter(meq)
                        );

                        // Per-category filter numbers 0..11 are flattened into one channel-wide
                        // range. For example, category 2, filter 5 becomes Filter-29 (5 + 2 * 12).
                        for (var filter = 0; filter < MEQ_FILTERS; filter++)
                        {
                            // For channel 4, layer 1, filter 3, this gives
                            // ".../Channel-4/Filter-15/Enable", since 3 + 1 * 12 = 15. The Armonia
                            // key keeps the layer and the category-local filter number.
                            insert(
                                "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".filters." +
                                filter + ".enable",
                                "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Filter-" +
                                getCategoryFilterIndex(filter, meq) + "/Enable"
                            );
                            insert(
                                "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".filters." +
                                filter + ".type",
                                "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Filter-" +
                                getCategoryFilterIndex(filter, meq) + "/Type/Value"
                            );
                            // As in the input EQ, frequencya maps to Freq1, and the b fields
                            // further down map to the 2-suffixed nodes.
                            insert(
                                "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".filters." +
                                filter + ".frequencya",
                                "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Filter-" +
                                getCategoryFilterIndex(filter, meq) + "/Freq1/Value"
                            );
                            insert(
                                "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".filters." +
                                filter + ".gaina",
                                "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Filter-" +
                                getCategoryFilterIndex(filter, meq) + "/Gain1/Value"
                            );
                            insert(
                                "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".filters." +
                                filter + ".slopea",
                                "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Filter-" +
                                getCategoryFilterIndex(filter, meq) + "/Slope1/Value"
                            );
                            insert(
                                "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".filters." +
                                filter + ".frequencyb",
                                "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Filter-" +
                                getCategoryFilterIndex(filter, meq) + "/Freq2/Value"
                            );
                            insert(
                                "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".filters." +
                                filter + ".gainb",
                                "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Filter-" +
                                getCategoryFilterIndex(filter, meq) + "/Gain2/Value"
                            );
                            insert(
                                "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".filters." +
                                filter + ".slopeb",
                                "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Filter-" +
                                getCategoryFilterIndex(filter, meq) + "/Slope2/Value"
                            );
                            // There are nine entries per MEQ filter and no container entry, so
                            // each channel adds 3 * 12 * 9 = 324 MEQ pairs plus the 3 active-curve
                            // pairs.
                            insert(
                                "flexa.internalrouting.speaker." + channel + ".meq.layers." + meq + ".filters." +
                                filter + ".flags",
                                "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel + "/Filter-" +
                                getCategoryFilterIndex(filter, meq) + "/Flags/Value"
                            );
                        }
                    }

                    // The raised-cosine block begins right after the 36 MEQ filters. Raised-cosine
                    // filter 0 is Filter-36 and filter 31 is Filter-67. If this offset were
                    // smaller than MEQ_CATEGORIES * MEQ_FILTERS, the paths would collide with MEQ
                    // entries and insert would throw.
                    var rcFilterIndex = MEQ_CATEGORIES * MEQ_FILTERS;
                    // Raised-cosine filters use Armonia layer 0 only and keep their own 0..31
                    // index, while the path adds rcFilterIndex. For channel 2, filter 5, the path
                    // is ".../Channel-2/Filter-41/...".
                    for (var rcFilter = 0; rcFilter < SPK_RAISED_COSINE_FILTERS; rcFilter++)
                    {
                        // These entries use interpolated strings but produce the same key and path
                        // shapes as the MEQ entries above, with raisedcosineeq.layers.0 in place
                        // of meq.layers.N.
                        insert(
                            $"flexa.internalrouting.speaker.{channel}.raisedcosineeq.layers.0.filters.{rcFilter}.enable",
                            $"/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-{channel}/Filter-{rcFilter + rcFilterIndex}/Enable"
                        );
                        insert(
                            $"flexa.internalrouting.speaker.{channel}.raisedcosineeq.layers.0.filters.{rcFilter}.type",
                            $"/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-{channel}/Filter-{rcFilter + rcFilterIndex}/Type/Value"
                        );
                        insert(
                            $"flexa.internalrouting.speaker.{channel}.raisedcosineeq.layers.0.filters.{rcFilter}.frequencya",
                            $"/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-{channel}/Filter-{rcFilter + rcFilterIndex}/Freq1/Value"
                        );
                        insert(
                            $"flexa.internalrouting.speaker.{channel}.raisedcosineeq.layers.0.filters.{rcFilter}.gaina",
                            $"/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-{channel}/Filter-{rcFilter + rcFilterIndex}/Gain1/Value"
                        );
                        insert(
                            $"flexa.internalrouting.speaker.{channel}.raisedcosineeq.layers.0.filters.{rcFilter}.slopea",
                            $"/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-{channel}/Filter-{rcFilter + rcFilterIndex}/Slope1/Value"
                        );
                        insert(
                            $"flexa.internalrouting.speaker.{channel}.raisedcosineeq.layers.0.filters.{rcFilter}.frequencyb",
                            $"/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-{channel}/Filter-{rcFilter + rcFilterIndex}/Freq2/Value"
                        );
                        insert(
                            $"flexa.internalrouting.speaker.{channel}.raisedcosineeq.layers.0.filters.{rcFilter}.gainb",
                            $"/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-{channel}/Filter-{rcFilter + rcFilterIndex}/Gain2/Value"
                        );
                        insert(
                            $"flexa.internalrouting.speaker.{channel}.raisedcosineeq.layers.0.filters.{rcFilter}.slopeb",
                            $"/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-{channel}/Filter-{rcFilter + rcFilterIndex}/Slope2/Value"
                        );
                        // Like the MEQ filters, each raised-cosine filter has nine entries and no
                        // container, so the 32 filters add 288 pairs per channel.
                        insert(
                            $"flexa.internalrouting.speaker.{channel}.raisedcosineeq.layers.0.filters.{rcFilter}.flags",
                            $"/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-{channel}/Filter-{rcFilter + rcFilterIndex}/Flags/Value"
                        );
                    }

                    // Enable entries in the harmonic generator have no "/Value" suffix, and
                    // neither does harmonicgen.mode. All other harmonic values do.
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.dryoutenable",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/DryOutput/Enable"
                    );
                    // drygain maps to DryOutput/Gain/Value, the dry path's level beside its
                    // Enable.
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.drygain",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/DryOutput/Gain/Value"
                    );
                    // The sub-harmonic and harmonic generators have parallel leaves: enable, gain,
                    // and the low-pass and high-pass slopes and cutoffs. Only the harmonic
                    // generator adds mode.
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.subharmonicgen.enable",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/SubHarmonic/Enable"
                    );
                    // lopassslope maps to LowPassSlope and frequencylopass to LowPassFc, so the
                    // Armonia spelling lopass is not the node spelling.
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.subharmonicgen.lopassslope",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/SubHarmonic/LowPassSlope/Value"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.subharmonicgen.gain",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/SubHarmonic/Gain/Value"
                    );
                    // hipassslope maps to HiPassSlope, but the matching cutoff key below is
                    // spelled frequencyhighpass. Both Armonia spellings must be used exactly as
                    // registered.
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.subharmonicgen.hipassslope",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/SubHarmonic/HiPassSlope/Value"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.subharmonicgen.frequencylopass",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/SubHarmonic/LowPassFc/Value"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.subharmonicgen.frequencyhighpass",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/SubHarmonic/HiPassFc/Value"
                    );
                    // The harmonic generator's enable, like the sub-harmonic one, is a direct
                    // Enable leaf with no /Value.
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.harmonicgen.enable",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/Harmonic/Enable"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.harmonicgen.lopassslope",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/Harmonic/LowPassSlope/Value"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.harmonicgen.gain",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/Harmonic/Gain/Value"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.harmonicgen.mode",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/Harmonic/Mode"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.harmonicgen.frequencylopass",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/Harmonic/LowPassFc/Value"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + channel + ".harmonics.harmonicgen.frequencyhighpass",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + channel +
                        "/HarmonicGenerator/Harmonic/HiPassFc/Value"
                    );
                }

                // "flexa.ways" maps to the OutputProcess channel list, with no trailing slash. It
                // is a container, so it is marked non-single.
                insert("flexa.ways", "/Device/Audio/Presets/Live/OutputProcess/Channels", false);
                // Third channel loop: each way's output settings, limiters, monitors and dynamic
                // EQ. A way's FIR, crossover and IIR filters are added in the last channel loop.
                for (var channel = 0; channel < CHANNELS; channel++)
                {
                    // Each way is itself registered as a container path. This is distinct from the
                    // many leaf paths beneath it, which all continue with "/".
                    insert(
                        "flexa.ways." + channel,
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel,
                        false
                    );
                    // isbridgeenabled maps to Bridge/Value, a node name without the enabled
                    // wording.
                    insert(
                        "flexa.ways." + channel + ".isbridgeenabled",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/Bridge/Value"
                    );
                    // state maps to State/Value, a single leaf directly under the way's channel
                    // node.
                    insert(
                        "flexa.ways." + channel + ".state",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/State/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".gain.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/Gain/Value"
                    );
                    // Way polarity and delay use the Out-prefixed nodes OutPolarity and OutDelay.
                    insert(
                        "flexa.ways." + channel + ".polarity.polarity",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/OutPolarity/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".delay.delay",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/OutDelay/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".delay.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/OutDelay/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".mute.mute",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/Mute/Value"
                    );
                    // ".eq" for a way is the IIR container. ".eq.enable" below maps to the
                    // channel-level Enable node, not to a node under IIR.
                    insert(
                        "flexa.ways." + channel + ".eq",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/IIR",
                        false
                    );
                    // For channel 0, this pairs "flexa.ways.0.eq.enable" with
                    // ".../Channel-0/Enable", an Enable directly under the way's channel node
                    // rather than under IIR.
                    insert(
                        "flexa.ways." + channel + ".eq.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/Enable"
                    );
                    // Aux gain and aux delay live under a separate "Extra" subtree of the live
                    // preset, not under OutputProcess directly.
                    insert(
                        "flexa.ways." + channel + ".auxgain.gain",
                        "/Device/Audio/Presets/Live/Extra/OutputProcess/Channels/Channel-" + channel +
                        "/AuxAttenuation/Value"
                    );
                    // auxdelay has its own enable under the Extra subtree, while auxgain has only
                    // the attenuation value.
                    insert(
                        "flexa.ways." + channel + ".auxdelay.delay",
                        "/Device/Audio/Presets/Live/Extra/OutputProcess/Channels/Channel-" + channel +
                        "/AuxDelay/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".auxdelay.enable",
                        "/Device/Audio/Presets/Live/Extra/OutputProcess/Channels/Channel-" + channel +
                        "/AuxDelay/Enable"
                    );
                    // Each limiter is registered twice over: once as a non-single container, and
                    // once per leaf. The Armonia limiter name is not always the Flexa node name.
                    // powerlimiter maps to TruePowerLimiter, and currentlimiter maps to
                    // CurrentLimiterRMS.
                    insert(
                        "flexa.ways." + channel + ".powerlimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/TruePowerLimiter",
                        false
                    );
                    // Each limiter's leaves share a common set of six: gain, enable, threshold,
                    // attacktime, releasetime and hold. Some limiters add further leaves.
                    insert(
                        "flexa.ways." + channel + ".powerlimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/TruePowerLimiter/Gain/Value"
                    );
                    // The limiters' enable leaves have no /Value suffix, while their numeric
                    // leaves do.
                    insert(
                        "flexa.ways." + channel + ".powerlimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/TruePowerLimiter/Enable"
                    );
                    // For way 2, this pairs "flexa.ways.2.powerlimiter.threshold" with
                    // ".../Channel-2/TruePowerLimiter/Threshold/Value".
                    insert(
                        "flexa.ways." + channel + ".powerlimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/TruePowerLimiter/Threshold/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".powerlimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/TruePowerLimiter/AttackTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".powerlimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/TruePowerLimiter/ReleaseTime/Value"
                    );
                    // Armonia ".hold" maps to Flexa HoldTime for every limiter.
                    insert(
                        "flexa.ways." + channel + ".powerlimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/TruePowerLimiter/HoldTime/Value"
                    );
                    // Container for the RMS current limiter. The Armonia name has no rms suffix.
                    insert(
                        "flexa.ways." + channel + ".currentlimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/CurrentLimiterRMS",
                        false
                    );
                    insert(
                        "flexa.ways." + channel + ".currentlimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentLimiterRMS/Gain/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentlimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentLimiterRMS/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentlimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentLimiterRMS/Threshold/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentlimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentLimiterRMS/AttackTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentlimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentLimiterRMS/ReleaseTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentlimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentLimiterRMS/HoldTime/Value"
                    );
                    // currentclamp keeps the node name CurrentClamp and, like the current limiter,
                    // has exactly the six common leaves.
                    insert(
                        "flexa.ways." + channel + ".currentclamp",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/CurrentClamp",
                        false
                    );
                    insert(
                        "flexa.ways." + channel + ".currentclamp.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentClamp/Gain/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentclamp.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentClamp/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentclamp.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentClamp/Threshold/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentclamp.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentClamp/AttackTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentclamp.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentClamp/ReleaseTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".currentclamp.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/CurrentClamp/HoldTime/Value"
                    );
                    // The clip limiter is the only limiter in this loop with a flags leaf.
                    insert(
                        "flexa.ways." + channel + ".cliplimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/ClipLimiter",
                        false
                    );
                    insert(
                        "flexa.ways." + channel + ".cliplimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ClipLimiter/Gain/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".cliplimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ClipLimiter/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".cliplimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ClipLimiter/Threshold/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".cliplimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ClipLimiter/AttackTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".cliplimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ClipLimiter/ReleaseTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".cliplimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ClipLimiter/HoldTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".cliplimiter.flags",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ClipLimiter/Flags/Value"
                    );
                    // The peak limiter adds a soft knee and two IIR filters to the six common
                    // leaves.
                    insert(
                        "flexa.ways." + channel + ".peaklimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/PeakLimiter",
                        false
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/Gain/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/Threshold/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/AttackTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/ReleaseTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/HoldTime/Value"
                    );
                    // Soft-knee enable and threshold sit under a SoftKnee child node. The enable
                    // has no /Value, the threshold does.
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.softknee.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/SoftKnee/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.softknee.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/SoftKnee/Threshold/Value"
                    );
                    // The peak limiter has two fixed IIR filters, 0 and 1. They are written out
                    // individually rather than in a loop.
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.0.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-0/Enable"
                    );
                    // Peak-limiter IIR filters keep the same number on both sides, all in layer 0:
                    // Armonia filter 0 is IIR-0 and filter 1 is IIR-1.
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.0.type",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-0/Type/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.0.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-0/Gain/Value"
                    );
                    // frequency maps to Fc here, as in the zone IIRs.
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.0.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-0/Fc/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.0.q",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-0/Q/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.0.slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-0/Slope/Value"
                    );
                    // Filter 1 repeats filter 0's six fields with IIR-1 in the path.
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.1.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-1/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.1.type",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-1/Type/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.1.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-1/Gain/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.1.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-1/Fc/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.1.q",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-1/Q/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".peaklimiter.eq.layers.0.filters.1.slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PeakLimiter/IIR/IIR-1/Slope/Value"
                    );
                    // The Armonia "constrainedpredictivelimiter" maps to the Flexa "refGovLimiter"
                    // node. Its parameter names are lower-cased copies of the node names, except
                    // attacktimesec and releasetimesec, which map to AttackTime and ReleaseTime.
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/refGovLimiter",
                        false
                    );
                    // Unlike the other limiter nodes, refGovLimiter starts with a lower-case
                    // letter. Path lookups are case-sensitive, so ToArmonia must receive it
                    // exactly as written.
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/Enable"
                    );
                    // Mixed-case node names such as xMax, iMax and uSpkMax become all lower case
                    // in the Armonia key.
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.xmax",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/xMax/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.imax",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/iMax/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.uspkmax",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/uSpkMax/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.fcdrg",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/fcDrg/Value"
                    );
                    // MultiBandEnable and PkLimEnable are flags without /Value. The key
                    // enablepklim reverses the word order of PkLimEnable.
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.multibandenable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/MultiBandEnable"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.enablepklim",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/PkLimEnable"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.attacktimesec",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/AttackTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.releasetimesec",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/ReleaseTime/Value"
                    );
                    // THor, like the model parameters below it, maps through a plain lower-cased
                    // key, so thor pairs with THor/Value.
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.thor",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/THor/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.urefmax",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/uRefMax/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.re",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/Re/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.le",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/Le/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.r2",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/R2/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.l2",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/L2/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.bl",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/Bl/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.mms",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/MMs/Value"
                    );
                    // The key rms here is a parameter of this limiter, RMs, not the RMS suffix in
                    // CurrentLimiterRMS or VoltageLimiterRMS. Lower-casing makes the two look
                    // alike.
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.rms",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/RMs/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.cms",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/CMs/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.cbox",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/CBox/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.mp",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/Mp/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.cp",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/Cp/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.rp",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/Rp/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.ch",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/Ch/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.fchp",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/fcHp/Value"
                    );
                    // KFb and Description have no "/Value" suffix, unlike the other refGovLimiter
                    // parameters.
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.kfb",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/KFb"
                    );
                    insert(
                        "flexa.ways." + channel + ".constrainedpredictivelimiter.description",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/refGovLimiter/Description"
                    );
                    // Armonia "voltagelimiter" maps to Flexa VoltageLimiterRMS. Like the peak
                    // limiter, it has a soft knee and two fixed IIR filters.
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/VoltageLimiterRMS",
                        false
                    );
                    // The voltage limiter has the six common leaves, a soft knee and IIR-0/IIR-1,
                    // the same layout as the peak limiter, with VoltageLimiterRMS in the path.
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/Gain/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/Threshold/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/AttackTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/ReleaseTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/HoldTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.softknee.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/SoftKnee/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.softknee.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/SoftKnee/Threshold/Value"
                    );
                    // As with the peak limiter, voltage-limiter IIR numbers match the Armonia
                    // filter numbers, so ".voltagelimiter.eq.layers.0.filters.1.q" maps to
                    // ".../VoltageLimiterRMS/IIR/IIR-1/Q/Value".
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.0.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-0/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.0.type",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-0/Type/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.0.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-0/Gain/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.0.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-0/Fc/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.0.q",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-0/Q/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.0.slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-0/Slope/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.1.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-1/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.1.type",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-1/Type/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.1.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-1/Gain/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.1.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-1/Fc/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.1.q",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-1/Q/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".voltagelimiter.eq.layers.0.filters.1.slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/VoltageLimiterRMS/IIR/IIR-1/Slope/Value"
                    );
                    // The thermal limiter has only its container and the six common leaves.
                    insert(
                        "flexa.ways." + channel + ".thermallimiter",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/ThermalLimiter",
                        false
                    );
                    insert(
                        "flexa.ways." + channel + ".thermallimiter.gain",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ThermalLimiter/Gain/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".thermallimiter.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ThermalLimiter/Enable"
                    );
                    insert(
                        "flexa.ways." + channel + ".thermallimiter.threshold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ThermalLimiter/Threshold/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".thermallimiter.attacktime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ThermalLimiter/AttackTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".thermallimiter.releasetime",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ThermalLimiter/ReleaseTime/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".thermallimiter.hold",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/ThermalLimiter/HoldTime/Value"
                    );
                    // Damping control maps to the Feedloop node. The factor is Feedloop/Value, so
                    // the container, registered below, has the same path prefix without "/Value".
                    insert(
                        "flexa.ways." + channel + ".dampingcontrol.dampingfactor",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/Feedloop/Value"
                    );
                    // The damping enable is a sibling of the Feedloop Value leaf, under the same
                    // Feedloop node.
                    insert(
                        "flexa.ways." + channel + ".dampingcontrol.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/Feedloop/Enable"
                    );
                    // Registering the container after its two leaves gives the same table as
                    // registering it first, since insert checks only for an existing key or path.
                    insert(
                        "flexa.ways." + channel + ".dampingcontrol",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/Feedloop",
                        false
                    );
                    // The way name maps to a Name node without /Value, like the speaker-layout
                    // names.
                    insert(
                        "flexa.ways." + channel + ".name",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/Name"
                    );
                    // "pilottonegenerator" (output tone generation) and "pilottone" (tone
                    // detection thresholds) are separate Flexa nodes with similar names.
                    insert(
                        "flexa.ways." + channel + ".pilottonegenerator.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PilotToneGenerator/Enable/Value"
                    );
                    // The generator's frequency and amplitude map to the Freq and Amplitude nodes.
                    insert(
                        "flexa.ways." + channel + ".pilottonegenerator.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PilotToneGenerator/Freq/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".pilottonegenerator.amplitude",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PilotToneGenerator/Amplitude/Value"
                    );
                    // The way's pilot-tone detection block has four leaves, enable, frequency,
                    // lowth and highth: the same shape as the source pilot-tone block, minus
                    // gpoenable.
                    insert(
                        "flexa.ways." + channel + ".pilottone.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PilotTone/Enable/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".pilottone.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PilotTone/Freq/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".pilottone.lowth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PilotTone/Low/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".pilottone.highth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/PilotTone/High/Value"
                    );
                    // The load monitor uses the same four-leaf shape as the pilot-tone detector,
                    // under LoadMonitor.
                    insert(
                        "flexa.ways." + channel + ".loadmonitor.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/LoadMonitor/Enable/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".loadmonitor.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/LoadMonitor/Freq/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".loadmonitor.lowth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/LoadMonitor/Low/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".loadmonitor.highth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/LoadMonitor/High/Value"
                    );
                    // Armonia "loaddetect" maps to the NominalImpedance node.
                    insert(
                        "flexa.ways." + channel + ".loaddetect.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/NominalImpedance/Enable/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".loaddetect.lowth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/NominalImpedance/Low/Value"
                    );
                    insert(
                        "flexa.ways." + channel + ".loaddetect.highth",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                        "/NominalImpedance/High/Value"
                    );
                    // The dynamic EQ container, without a trailing slash, holds the DYNAMICEQ-0..2
                    // bands registered below.
                    insert(
                        "flexa.ways." + channel + ".dynamiceq",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel + "/DynamicEq",
                        false
                    );
                    // Each way has exactly 3 dynamic EQ bands, 0..2. This is a literal count, not
                    // one of the class constants.
                    for (int dynamiceq = 0; dynamiceq < 3; dynamiceq++)
                    {
                        // For way 1, band 2, this gives
                        // "flexa.ways.1.dynamiceq.layers.0.filters.2.enable" and
                        // ".../Channel-1/DynamicEq/DYNAMICEQ-2/Enable". The band number is the
                        // same on both sides, and the node prefix is upper case.
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".enable",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/Enable"
                        );
                        // Here frequency maps to Fc and type to FilterType, whereas in the IIR
                        // entries type maps to Type.
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".frequency",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/Fc/Value"
                        );
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".type",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/FilterType/Value"
                        );
                        // Armonia names differ from Flexa names here: behavior maps to
                        // LimiterType, gain to MinGain, insertpoint to Position, and order to
                        // Subposition.
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".behavior",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/LimiterType/Value"
                        );
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".gain",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/MinGain/Value"
                        );
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".insertpoint",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/Position/Value"
                        );
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".q",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/Q/Value"
                        );
                        // ratio, attacktime, releasetime, slope and threshold are lower-cased
                        // copies of their node names. Only the four renamed fields need the
                        // mapping noted above.
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".ratio",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/Ratio/Value"
                        );
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".attacktime",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/AttackTime/Value"
                        );
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".releasetime",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/ReleaseTime/Value"
                        );
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".slope",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/Slope/Value"
                        );
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".order",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/Subposition/Value"
                        );
                        // Thirteen leaves per band plus the container give 40 dynamic-EQ pairs per
                        // way.
                        insert(
                            "flexa.ways." + channel + ".dynamiceq.layers.0.filters." + dynamiceq + ".threshold",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + channel +
                            "/DynamicEq/DYNAMICEQ-" + dynamiceq + "/Threshold/Value"
                        );
                    }
                }

                // The whole speaker-to-way connection layout is registered as one single value.
                insert(
                    "flexa.internalrouting.configuration",
                    "/Device/Audio/Presets/Live/SpeakerLayout/Connections",
                    true
                );
                // Speaker index runs over CHANNELS, so it covers the same 0..7 as the pre-output
                // channels that "internalrouting.speaker" keys map into.
                for (var speaker = 0; speaker < CHANNELS; speaker++)
                {
                    // The per-speaker ".mask" key maps to the Speaker-N container, so it is
                    // registered as non-single.
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".mask",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker,
                        false
                    );
                    // Speaker-layout fields are plain nodes without /Value. For example,
                    // "flexa.internalrouting.speaker.5.name" maps to
                    // ".../SpeakerLayout/Speaker-5/Name".
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".name",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/Name"
                    );
                    // speakerdescription maps to Description and speakernote to Note. The Armonia
                    // keys add a speaker prefix that the nodes omit.
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".speakerdescription",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/Description"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".brandname",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/BrandName"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".familyname",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/FamilyName"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".modelname",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/ModelName"
                    );
                    // applicationname maps to Application, dropping the name suffix.
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".applicationname",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/Application"
                    );
                    // speakertype maps to Type, while presettype keeps its full name as
                    // PresetType.
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".speakertype",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/Type"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".presettype",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/PresetType"
                    );
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".speakernote",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/Note"
                    );
                    // The user name and the OEM fields are kept under separate SpeakerName-N and
                    // SpeakerOemFields-N nodes, not under Speaker-N.
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".speakernameuser",
                        "/Device/Audio/Presets/Live/SpeakerLayout/SpeakerName-" + speaker + "/Name"
                    );
                    // Registered in the speaker loop, but it points into the PreOutputProcess
                    // channel tree.
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".ishizactive",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + speaker + "/IsHighZActive/Value"
                    );
                    // presetoriginalwayscount maps to the upper-case NWAYS node.
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".presetoriginalwayscount",
                        "/Device/Audio/Presets/Live/SpeakerLayout/Speaker-" + speaker + "/NWAYS"
                    );
                    // The OEM fields are addressed by the Name child of SpeakerOemFields-N, the
                    // same child name used by SpeakerName-N.
                    insert(
                        "flexa.internalrouting.speaker." + speaker + ".presetoemfields",
                        "/Device/Audio/Presets/Live/SpeakerLayout/SpeakerOemFields-" + speaker + "/Name"
                    );
                }

                // The pre-output channel list container is registered here, after the first
                // pre-output loop. The order matters only in that no key or path may repeat.
                insert("flexa.preoutputprocess.lines", "/Device/Audio/Presets/Live/PreOutputProcess/Channels", false);
                // This loop lays out the pre-output and way EQ chains and the input-process groups
                // for each channel.
                for (var inputChannel = 0; inputChannel < CHANNELS; inputChannel++)
                {
                    // Pre-output EQ, layer 0, uses these filter slots: 0 = FIR, 1 = XOver-0, 2..9
                    // = IIR-0..7, 10 = XOver-1. The ".eq" container maps to the IIR node, even
                    // though the FIR and XOver slots live beside it.
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel + "/IIR",
                        false
                    );
                    // Filter slot 0 is the FIR, with three leaves: enable, taps and tapsnumber.
                    // tapsnumber maps to nTaps.
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters.0.enable",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel + "/FIR/Enable"
                    );
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters.0.taps",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel + "/FIR/Taps"
                    );
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters.0.tapsnumber",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel + "/FIR/nTaps"
                    );
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters.1.enable",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-0/Enable"
                    );
                    // Crossover slots use alignment for the Type node and have no gain or q
                    // leaves.
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters.1.frequency",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-0/Fc/Value"
                    );
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters.1.alignment",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-0/Type/Value"
                    );
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters.1.slope",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-0/Slope/Value"
                    );
                    // Starts at 0 so that Armonia filter N (2..9) maps to IIR-(N-2). For example,
                    // filter 2 maps to IIR-0 and filter 9 maps to IIR-7.
                    var filterIndex = 0;
                    // The loop variable is the Armonia filter number and runs 2..9, eight IIRs.
                    // filterIndex runs alongside it and always equals highIirFilter - 2.
                    for (var highIirFilter = 2; highIirFilter < 10; highIirFilter++)
                    {
                        // For channel 6, filter 4, this gives
                        // "flexa.preoutputprocess.lines.6.eq.layers.0.filters.4.enable" and
                        // ".../PreOutputProcess/Channels/Channel-6/IIR/IIR-2/Enable".
                        insert(
                            "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + highIirFilter +
                            ".enable",
                            "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Enable"
                        );
                        insert(
                            "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + highIirFilter +
                            ".type",
                            "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Type/Value"
                        );
                        insert(
                            "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + highIirFilter +
                            ".frequency",
                            "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Fc/Value"
                        );
                        insert(
                            "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + highIirFilter +
                            ".gain",
                            "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Gain/Value"
                        );
                        insert(
                            "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + highIirFilter +
                            ".q",
                            "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Q/Value"
                        );
                        insert(
                            "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + highIirFilter +
                            ".slope",
                            "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Slope/Value"
                        );
                        // Incremented after the six inserts, so every field of one filter maps to
                        // the same IIR.
                        filterIndex++;
                    }

                    // The upper crossover takes Armonia filter MEQ_FILTERS - 2 = 10, the slot
                    // right after the last IIR (9). If MEQ_FILTERS changes, this slot moves and
                    // can overlap the IIR range.
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + (MEQ_FILTERS - 2) +
                        ".enable",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-1/Enable"
                    );
                    // MEQ_FILTERS - 2 evaluates to 10 with the current constants, so the key reads
                    // ".eq.layers.0.filters.10.frequency".
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + (MEQ_FILTERS - 2) +
                        ".frequency",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-1/Fc/Value"
                    );
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + (MEQ_FILTERS - 2) +
                        ".alignment",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-1/Type/Value"
                    );
                    insert(
                        "flexa.preoutputprocess.lines." + inputChannel + ".eq.layers.0.filters." + (MEQ_FILTERS - 2) +
                        ".slope",
                        "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-1/Slope/Value"
                    );

                    // Way
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters.0.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel + "/FIR/Enable"
                    );
                    // A way's EQ uses the same scheme as pre-output EQ but with 16 IIRs: 0 = FIR,
                    // 1 = XOver-0, 2..17 = IIR-0..15, 18 = XOver-1.
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters.0.taps",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel + "/FIR/Taps"
                    );
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters.0.tapsnumber",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel + "/FIR/nTaps"
                    );
                    // A way's lower crossover is Armonia filter 1, as in the pre-output layout.
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters.1.enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-0/Enable"
                    );
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters.1.frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-0/Fc/Value"
                    );
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters.1.alignment",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-0/Type/Value"
                    );
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters.1.slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-0/Slope/Value"
                    );
                    // The counter is reset because the way IIRs have their own numbering from
                    // IIR-0. Their paths are under OutputProcess, so they cannot clash with the
                    // pre-output IIRs above.
                    filterIndex = 0;
                    // Sixteen iterations, mapping Armonia filters 2..17 to IIR-0..15. filterIndex
                    // again stays equal to highIirFilter - 2.
                    for (var highIirFilter = 2; highIirFilter < 18; highIirFilter++)
                    {
                        // For way 7, filter 17, the path is
                        // ".../OutputProcess/Channels/Channel-7/IIR/IIR-15/Enable".
                        insert(
                            "flexa.ways." + inputChannel + ".eq.layers.0.filters." + highIirFilter + ".enable",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Enable"
                        );
                        insert(
                            "flexa.ways." + inputChannel + ".eq.layers.0.filters." + highIirFilter + ".type",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Type/Value"
                        );
                        insert(
                            "flexa.ways." + inputChannel + ".eq.layers.0.filters." + highIirFilter + ".frequency",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Fc/Value"
                        );
                        insert(
                            "flexa.ways." + inputChannel + ".eq.layers.0.filters." + highIirFilter + ".gain",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Gain/Value"
                        );
                        insert(
                            "flexa.ways." + inputChannel + ".eq.layers.0.filters." + highIirFilter + ".q",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Q/Value"
                        );
                        insert(
                            "flexa.ways." + inputChannel + ".eq.layers.0.filters." + highIirFilter + ".slope",
                            "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                            "/IIR/IIR-" + filterIndex + "/Slope/Value"
                        );
                        filterIndex++;
                    }

                    // The upper crossover takes Armonia filter MEQ_FILTERS + 6 = 18, the slot
                    // right after IIR filter 17. This ties it to MEQ_FILTERS even though the way
                    // IIR count is the literal 16.
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters." + (MEQ_FILTERS + 6) + ".enable",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-1/Enable"
                    );
                    // MEQ_FILTERS + 6 evaluates to 18, so the upper way crossover keys read
                    // ".eq.layers.0.filters.18.*".
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters." + (MEQ_FILTERS + 6) + ".frequency",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-1/Fc/Value"
                    );
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters." + (MEQ_FILTERS + 6) + ".alignment",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-1/Type/Value"
                    );
                    insert(
                        "flexa.ways." + inputChannel + ".eq.layers.0.filters." + (MEQ_FILTERS + 6) + ".slope",
                        "/Device/Audio/Presets/Live/OutputProcess/Channels/Channel-" + inputChannel +
                        "/XOver/XOver-1/Slope/Value"
                    );

                    // Line
                     for (var group = 0; group < GROUPS; group++)
                    {
                        // Group settings live under the "Extra" input-process subtree. Each
                        // channel has 8 groups, and each group has its own copy of the 96-filter
                        // input EQ.
                        insert(
                            $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.enable",
                            $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}/Enable"
                        );
                        // Group name, type and guid are plain nodes without /Value. Mute, gain,
                        // delay and polarity end in /Value, except the delay enable.
                        insert(
                            $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.name",
                            $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}/Name"
                        );
                        insert(
                            $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.type",
                            $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}/Type"
                        );
                        insert(
                            $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.guid",
                            $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}/Guid"
                        );
                       insert(
                           $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.mute.mute",
                           $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}/Mute/Value"
                       );
                       insert(
                           $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.gain.gain",
                           $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}/Gain/Value"
                       );
                       // Group delay maps to InDelay, the same node name as the channel-level
                       // input delay.
                       insert(
                           $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.delay.delay",
                           $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}/InDelay/Value"
                       );
                       insert(
                           $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.delay.enable",
                           $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}/InDelay/Enable"
                       );
                       insert(
                           $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.polarity.polarity",
                           $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}/InPolarity/Value"
                       );
                       // Each group repeats the full 96-filter EQ with ten entries per filter, so
                       // one channel's 8 groups add 7680 pairs and all 8 channels add 61440.
                       for (var filter = 0; filter < FILTERS; filter++)
                       {
                           // This uses the same layer/index split as the channel input EQ. For
                           // example, filter 33 becomes "layers.1.filters.1" and maps to
                           // Filter-33. The container path ends with "/" and is non-single.
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter),
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}/Groups/Group-{group}"
                               + $"/InputEQ/Filter/Filter-{filter}/",
                               false
                           );
                           // For channel 1, group 4, filter 65, the key is
                           // "flexa.inputprocess.lines.1.groups.4.eq.layers.2.filters.1.enable",
                           // and the path ends ".../Group-4/InputEQ/Filter/Filter-65/Enable".
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter) + ".enable",
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}"
                               + $"/Groups/Group-{group}/InputEQ/Filter/Filter-{filter}/Enable"
                           );
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter) + ".type",
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}"
                               + $"/Groups/Group-{group}/InputEQ/Filter/Filter-{filter}/Type/Value"
                           );
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter) + ".frequencya",
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}"
                               + $"/Groups/Group-{group}/InputEQ/Filter/Filter-{filter}/Freq1/Value"
                           );
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter) + ".gaina",
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}"
                               + $"/Groups/Group-{group}/InputEQ/Filter/Filter-{filter}/Gain1/Value"
                           );
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter) + ".slopea",
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}"
                               + $"/Groups/Group-{group}/InputEQ/Filter/Filter-{filter}/Slope1/Value"
                           );
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter) + ".frequencyb",
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}"
                               + $"/Groups/Group-{group}/InputEQ/Filter/Filter-{filter}/Freq2/Value"
                           );
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter) + ".gainb",
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}"
                               + $"/Groups/Group-{group}/InputEQ/Filter/Filter-{filter}/Gain2/Value"
                           );
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter) + ".slopeb",
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}"
                               + $"/Groups/Group-{group}/InputEQ/Filter/Filter-{filter}/Slope2/Value"
                           );
                           insert(
                               $"flexa.inputprocess.lines.{inputChannel}.groups.{group}.eq.layers.{getLayer(filter)}.filters." +
                               getFilterIndex(filter) + ".flags",
                               $"/Device/Audio/Presets/Live/Extra/InputProcess/Channels/Channel-{inputChannel}"
                               + $"/Groups/Group-{group}/InputEQ/Filter/Filter-{filter}/Flags/Value"
                           );
                       }
                    }
                }
            }

            /// <summary>
            /// Flattens a category-local filter number into the channel-wide MEQ range: filter +
            /// category * 12. For example, (filter 0, category 1) gives 12. Filter values of 12 or
            /// more would overlap the next category.
            /// </summary>
            private int getCategoryFilterIndex(int filter, int category)
            {
                // For filter 11, category 2, this returns 35, the last MEQ slot, just below the
                // raised-cosine start at 36.
                return filter + category * MEQ_FILTERS;
            }

            /// <summary>
            /// Turns category 0, 1, 2 into "A", "B", "C" by offsetting from 'A'. Index 26 and above
            /// would give characters past "Z".
            /// </summary>
            private string getCategoryLetter(int layerIndex)
            {
                // 'A' + 1 is the character code of 'B', so layerIndex 1 returns "B". The char cast
                // is needed because 'A' plus an int gives an int.
                return ((char)('A' + layerIndex)).ToString();
            }

            /// <summary>
            /// Returns filter mod 32, the position inside a 32-filter layer. For example, 95 gives
            /// 31 and 64 gives 0. It uses decimal floor, so for non-negative input it matches
            /// filter % 32.
            /// </summary>
            private int getFilterIndex(int filter)
            {
                // The decimal cast makes the division exact rather than integer division. For
                // filter 70, 70 / 32 = 2.1875, and Floor gives 2.
                var fl = Math.Floor((decimal)filter / 32);
                // Subtracting the layer start leaves the offset: 70 - 2 * 32 = 6, so filter 70
                // sits at index 6 of its layer.
                return filter - (int)(fl * 32);
            }

            /// <summary>
            /// Returns filter / 32, the layer number. For example, 31 gives 0, 32 gives 1 and 95
            /// gives 2.
            /// </summary>
            private int getLayer(int filter)
            {
                // Uses the same floor as getFilterIndex, so getLayer(f) * 32 + getFilterIndex(f)
                // always equals f. For filter 64, the floored quotient is 2.
                var fl = Math.Floor((decimal)filter / 32);
                // The int cast loses nothing, because the floored value is a whole number.
                return (int)fl;
            }

            /// <summary>
            /// Adds one pair in both directions. Both checks run before either Add, so a rejected
            /// pair leaves both dictionaries unchanged and they stay one-to-one. Keys are compared
            /// case-sensitively, and single defaults to true.
            /// </summary>
            private void insert(string armoniaKey, string flexaKey, bool single = true)
            {
                // The Armonia key is checked first, so when both sides are duplicates the message
                // names the key, not the path.
                if (m_armoniaToFlexa.ContainsKey(armoniaKey))
                {
                    // The plain Exception carries the duplicate key in its message. It propagates
                    // out of the constructor and surfaces as the inner exception of
                    // TypeInitializationException.
                    throw new Exception(
                        String.Format("The ArmoniaKey is already present in dictionary. Key={0}", armoniaKey));
                }

                // This check stops two keys from mapping to one path, which the forward dictionary
                // alone would allow.
                if (m_flexaToArmonia.ContainsKey(flexaKey))
                {
                    // Reached when a new key would map to a path that is already registered. The
                    // message names the path.
                    throw new Exception(
                        String.Format("The FlexaKey is already present in dictionary. Key={0}", flexaKey));
                }

                // The tuple stores the path with its single flag, so FindFlexaPath can return both
                // from one lookup.
                m_armoniaToFlexa.Add(armoniaKey, new ValueTuple<string, bool>(flexaKey, single));
                // Runs only after both checks have passed, so this Add cannot fail on a duplicate.
                m_flexaToArmonia.Add(flexaKey, armoniaKey);
            }

            /// <summary>
            /// Returns null for an unknown path, because TryGetValue leaves the out value at its
            /// default.
            /// </summary>
            public string FindArmoniaPath(string flexaPath)
            {
                // The bool result of TryGetValue is discarded, and the default null left in ret is
                // the only miss signal.
                m_flexaToArmonia.TryGetValue(flexaPath, out var ret);
                // For a registered path, this returns its one key. Paths are unique too, so there
                // is never a choice among several keys.
                return ret;
            }

            /// <summary>
            /// On a miss, ret is the default tuple, so the method returns null with isSingle =
            /// false. Callers should test the returned path for null rather than rely on isSingle.
            /// </summary>
            public string FindFlexaPath(string armoniaPath, out bool isSingle)
            {
                // From ToX8 a null key fails earlier, in ToLower. A direct call here with null
                // would make TryGetValue throw ArgumentNullException.
                m_armoniaToFlexa.TryGetValue(armoniaPath, out var ret);
                // isSingle is assigned on every path through the method, as an out parameter
                // requires, including misses.
                isSingle = ret.Item2;
                // Returns the stored path as registered, including the trailing slash on container
                // entries that have one.
                return ret.Item1;
            }
        }
    }
}
