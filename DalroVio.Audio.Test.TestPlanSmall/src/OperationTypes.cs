/*
 * Builds the catalogue of test-plan step operations. Constructing an OperationTypes fills the list
 * with 110 TestPlanStepOperation entries, each built from a key string, a display text, an integer
 * and an OperationType tag. GetByName then finds an entry by its Name with a linear,
 * case-sensitive scan in list order. When nothing matches it returns a fresh blank Generic entry,
 * so callers never get null from it. Because the class is itself a List, code holding an instance
 * can add or remove entries after construction, and GetByName sees those changes.
 */
using DalroVio.Audio.Test.TestPlanSmall;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Test.TestPlanSmall
{
    /// <summary>
    /// Inherits List&lt;TestPlanStepOperation&gt;, so the catalogue order is the order of the Add
    /// calls below, and every List member (indexing, Find, Remove) is open to callers.
    /// </summary>
    public class OperationTypes : List<TestPlanStepOperation>
    {
        public OperationTypes()
        {
            // The list is full as soon as construction ends, including for subclasses, whose
            // constructors run after this one.
            SetupOperationTypes();
        }

        /// <summary>
        /// Appends and never clears, so calling it again on the same instance would add a second
        /// copy of every entry, and GetByName would still return the first copy. Every
        /// OperationType member from Generic to EIGHTCHHGT is used by at least one entry, and the
        /// integer argument ranges from 0 to 30.
        /// </summary>
        protected void SetupOperationTypes()
        {
            // General steps: 29 entries mixing the Generic, AMP_Generic, AMP_M and AMP_K tags. The
            // tag is set per entry, so neighbouring keys can belong to different families; for
            // example, OP_MEASUREMENTS is Generic while OP_SET_LOAD above it is AMP_Generic.
            this.Add(new TestPlanStepOperation("OP_DELAY", "Delay", 0, OperationType.Generic));
            this.Add(new TestPlanStepOperation("OP_SET_POWER_SUPPLY", "Set Power Supply", 2, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_SET_MPS300", "Set MPS300 Power Supply", 2, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_REMOVE_POWER_SUPPLY", "Remove Power Supply", 2, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_SET_ETHERNET_ROUTING", "Set Ethernet Routing", 3, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_REMOVE_ETHERNET_ROUTING", "Remove Ethernet Routing", 3, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_START_COMMUNICATIONS", "Start Communications with device", 4, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_STOP_COMMUNICATIONS", "Stop Communications with device", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_DO_DISCOVERY", "Do Discovery", 3, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_SET_AUDIO_ROUTING", "Set Audio Routing", 4, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_START_STIMULUS", "Start Stimulus Signal", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_STOP_STIMULUS", "Stop Stimulus Signal", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_SET_LOAD", "Set LOAD (Matrix and PAL)", 2, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_REMOVE_LOAD", "Remove LOAD (Matrix and PAL)", 1, OperationType.AMP_Generic));
            // The only entry tagged AMP_M.
            this.Add(new TestPlanStepOperation("OP_SET_ACTIVE_PRESET", "Set Active Preset", 6, OperationType.AMP_M));
            this.Add(new TestPlanStepOperation("OP_FIRMWARE_OPERATIONS", "Program Firmware", 2, OperationType.AMP_K));
            this.Add(new TestPlanStepOperation("OP_MEASUREMENTS", "Measurements", 1, OperationType.Generic));
            this.Add(new TestPlanStepOperation("OP_MEAS_CALC", "Measurement Calc", 1, OperationType.Generic));
            this.Add(new TestPlanStepOperation("OP_PING_SINGLE_DUT", "Ping Device (Single DUT)", 8, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_VERIFY_FIRMWARE_VERSION", "Check Firmware version", 2, OperationType.AMP_K));
            this.Add(new TestPlanStepOperation("OP_SET_MAC_ADDRESS", "Program MAC ADDRESS", 2, OperationType.AMP_K));
            this.Add(new TestPlanStepOperation("OP_CHECK_MAC_ADDRESS", "Check MAC ADDRESS", 2, OperationType.AMP_K));
            this.Add(new TestPlanStepOperation("OP_MESSAGE", "Display Warning Message", 0, OperationType.Generic));
            this.Add(new TestPlanStepOperation("OP_CHECK_MODEL", "Check Model", 1, OperationType.AMP_K));
            this.Add(new TestPlanStepOperation("OP_SET_FAKE_TEMP", "Light UP Yellow Temperature LED", 1, OperationType.AMP_K));
            this.Add(new TestPlanStepOperation("OP_SET_MAINS_CAL", "Set Mains Calibration Voltage", 1, OperationType.AMP_K));
            this.Add(new TestPlanStepOperation("OP_SET_K_PARAMETERS", "Set K Parameters", 1, OperationType.AMP_K));
            this.Add(new TestPlanStepOperation("OP_SET_K_10K_FILTER", "Set K 10K filter ch1", 1, OperationType.AMP_K));
            this.Add(new TestPlanStepOperation("OP_REMOVE_K_10K_FILTER", "Remove K 10K filter ch1", 1, OperationType.AMP_K));

            // Ten more entries. The K10 PRIVOMEX calibration and voltage steps are tagged
            // AMP_Generic rather than AMP_K, so filtering by tag and filtering by a K in the key
            // give different sets.
            this.Add(new TestPlanStepOperation("OP_GPIO_SET_OUTPUT", "Set GPIO output", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_GPIO_CHECK_PATTERN", "Check GPIO output", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_SET_PAL_MEASURE_MODE", "Set PAL Measure Mode", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_DO_CALIBRATE_K10_PRIVOMEX", "Calibrate K10 PRIVOMEX Output Voltage", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_DO_SET_K10_PRIVOMEX_VOLTAGE", "Set K10 PRIVOMEX Output Voltage", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_DO_SET_K10_PRIVOMEX_VOLTAGE_OFF", "Reset K10 PRIVOMEX Output Voltage", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_CONFIGAUDIOIN", "Config AudioInput Device", 1, OperationType.Generic));
            this.Add(new TestPlanStepOperation("OP_CLEAR_DHCP_LEASE", "Clear all DHCP Leases", 1, OperationType.AMP_Generic));
            // These two carry 0 as their integer argument, like OP_DELAY and OP_MESSAGE.
            this.Add(new TestPlanStepOperation("OP_SUBPARTSINTRUMENTS", "Recover subparts instruments from PASS reports", 0, OperationType.Generic));
            this.Add(new TestPlanStepOperation("OP_SERIALPORT_CHECK", "Check Serial Port strin received", 0, OperationType.Generic));

            // Despite the X_ prefix these two are tagged AMP_Generic, not AMP_X; the prefix is
            // only part of the key and decides nothing about the family.
            this.Add(new TestPlanStepOperation("X_SET_GIGABIT_ROUTING", "Set Gigabit Routing", 2, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("X_REMOVE_GIGABIT_ROUTING", "Remove Gigabit Routing", 2, OperationType.AMP_Generic));

            // A single Generic entry whose display text is wrapped in angle brackets; it is found
            // only by its exact key.
            this.Add(new TestPlanStepOperation("OP_TEST_FUNCTION", "<<TEST FUNCTION>>", 0, OperationType.Generic));

            // 17 entries tagged AMP_X, keyed with X_, OP_X_ or plain OP_ prefixes. Their integer
            // arguments run from 30 for X_TIVA_PROG and X_FIRMWARE_UPDATE down to 0 for the last
            // five.
            this.Add(new TestPlanStepOperation("X_TIVA_PROG", "TIVA Programming", 30, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_SET_TIVA_CLOCK", "Set TIVA Clock", 10, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_CHECK_TIVA_CLOCK", "Check TIVA Clock", 5, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_CHECK_TIVA_FW", "Check TIVA Firmware", 5, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_SET_VALUE", "X Set Value", 5, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_CHECK_VALUE", "X Check Value", 5, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_CHECK_WIFI", "X Check Wifi", 5, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_FIRMWARE_UPDATE", "X Firmware Update", 30, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_POWER_DOWN", "X Power Down", 5, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_TIVA_EEPROM", "X TIVA EEProm prog.", 5, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_USB_TEST", "X USB Test", 3, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("X_SD_TEST", "X MicroSD Test", 3, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("OP_X_RESET", "X Reset", 0, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("OP_X_SOARESET", "X SOA Reset", 0, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("OP_DIPSWITCH", "4 DIP Switch Set", 0, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("OP_TTM_UNMUTE", "TTM Unmute outputs", 0, OperationType.AMP_X));
            this.Add(new TestPlanStepOperation("OP_SIGNAL_GEN", "General Signal Generator", 0, OperationType.AMP_X));

            // The only AMP_LOTO entry.
            this.Add(new TestPlanStepOperation("OP_LOTO_CONFIG", "LOTO Config", 3, OperationType.AMP_LOTO));

            // 14 entries tagged AMP_MEZZO, each with integer argument 0. OP_MZO_FAN_TEST and
            // OP_MZO_SET_IMP leave the MEZZO word out of their display text, so display text
            // cannot be relied on to select this family.
            this.Add(new TestPlanStepOperation("OP_MZO_SETVALUE", "MEZZO Set Value", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_CHECKVALUE", "MEZZO Check Value", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_JLINK_PROG", "MEZZO JLink First Program", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_SECURING", "MEZZO Micro Securing", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_FW_UPDATE", "MEZZO FW Update", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_NET_CONFIG", "MEZZO Network Config", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_NET_CHECK", "MEZZO Network Check", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_REBOOT", "MEZZO Reboot", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_RESET", "MEZZO Reset", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_FAN_TEST", "FAN TEST", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_SET_IMP", "SET IMPEDANCE", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_SELFBOARD", "MEZZO SelfTest Board Set", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_PROG_BOARD", "MEZZO Prog Board Set", 0, OperationType.AMP_MEZZO));
            this.Add(new TestPlanStepOperation("OP_MZO_DISCOVERY", "MEZZO Discovery", 0, OperationType.AMP_MEZZO));

            // 14 entries tagged AMP_WFS, all with integer argument 0.
            this.Add(new TestPlanStepOperation("OP_WFS_JLINK_PROG", "WFS JLink First Program", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_SERIAL_SET", "WFS Serial Set Command", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_FPGA_PROG", "WFS FPGA First Program", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_PSU_PROG", "WFS PSU First Program", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_SET_ALI", "WFS ALI Board Set", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_SECURING", "WFS Ampli Securing", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_FWPROG", "WFS Ampli FW Upgrade", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_SETVALUE", "WFS Set Value", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_CHECKVALUE", "WFS Check Value", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_AMP_DIRECT_UPD", "WFS AMP FW Direct UPD", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_PSU_DIRECT_UPD", "WFS PSU FW Direct UPD", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_FPGA_DIRECT_UPD", "WFS FPGA FW Direct UPD", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_SELF_TEST", "WFS SELF TEST", 0, OperationType.AMP_WFS));
            this.Add(new TestPlanStepOperation("OP_WFS_IVSENSOR", "WFS IV SENSOR TEST", 0, OperationType.AMP_WFS));

            // The two AMP_LITEMOD entries. OP_LITEMOD4Hx_PROG further down shares the LITEMOD word
            // in its key but is tagged AMP_Generic.
            this.Add(new TestPlanStepOperation("OP_LITEMOD_GPIO_SET_OUTPUT", "Set LITEMOD GPIO output", 1, OperationType.AMP_LITEMOD));
            this.Add(new TestPlanStepOperation("OP_LITEMOD_GPIO_POWER_OFF_DISCHARGE_ALL", "LITEMOD Power Off and Discharge ALL", 1, OperationType.AMP_LITEMOD));

            // Four PSU-tagged entries with integer argument 0, followed by seven AMP_Generic ones
            // whose integers run 5, 15, 10, 5, 1, 1, 1.
            this.Add(new TestPlanStepOperation("PSU_RESET", "PSU RESET", 0, OperationType.PSU));
            this.Add(new TestPlanStepOperation("PSU_SETUP", "PSU Setup", 0, OperationType.PSU));
            this.Add(new TestPlanStepOperation("PSU_SET_OUTPUT", "PSU Set Output", 0, OperationType.PSU));
            this.Add(new TestPlanStepOperation("PSU_SET_GEN_OUTPUT", "PSU Set Gen Output", 0, OperationType.PSU));
            this.Add(new TestPlanStepOperation("OP_DUT_LOADPAM", "Load PAM", 5, OperationType.AMP_Generic));
            // DANTE_PROG and DANTE_ROUTING have no OP_ prefix, so a lookup needs the key exactly
            // as written here.
            this.Add(new TestPlanStepOperation("DANTE_PROG", "Dante Programming", 15, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("DANTE_ROUTING", "Dante Routing", 10, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_DANTE_NAME", "Program Dante DUT Name", 5, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_DSPLE_PROG", "Program DSPLE DUT FW and MAC ADDRESS via JLink", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_LITEMOD4Hx_PROG", "Program LITEMOD4Hx DUT FW", 1, OperationType.AMP_Generic));
            this.Add(new TestPlanStepOperation("OP_TONEGENERATOR", "Tone Generator on DUT", 1, OperationType.AMP_Generic));

            // Both HV entries use 30, the largest integer argument in the catalogue, which they
            // share only with X_TIVA_PROG and X_FIRMWARE_UPDATE.
            this.Add(new TestPlanStepOperation("HV_ACW", "Test HV ACW", 30, OperationType.HV));
            this.Add(new TestPlanStepOperation("HV_GBON", "Test HV GBON", 30, OperationType.HV));

            // Three CC entries with mixed-case keys. Because the lookup is case-sensitive,
            // "create_cc" would not find Create_CC.
            this.Add(new TestPlanStepOperation("Create_CC", "Create Output CC", 1, OperationType.CC));
            this.Add(new TestPlanStepOperation("Remove_CC", "Remove Output CC", 1, OperationType.CC));
            this.Add(new TestPlanStepOperation("Remove_ALL_CC", "Remove ALL Output CC", 1, OperationType.CC));

            // Three APx500 entries and the single EIGHTCHHGT entry close the list, all with
            // integer argument 0.
            this.Add(new TestPlanStepOperation("OP_AP_PROJ", "Load APx500 Project", 0, OperationType.APx500));
            this.Add(new TestPlanStepOperation("OP_AP_SIG_PATH", "Select/Run APx500 Signal Path", 0, OperationType.APx500));
            this.Add(new TestPlanStepOperation("OP_AP_DO_MEAS", "Run APx500 Measurement", 0, OperationType.APx500));
            this.Add(new TestPlanStepOperation("OP_8CH_WRITE_EEPROM", "Write 8CHHGT EEProm", 0, OperationType.EIGHTCHHGT));
        }

        /// <summary>
        /// Returns the first entry whose Name equals the argument by ordinal, case-sensitive string
        /// equality. Because the scan stops at the first hit, a key added twice resolves to the
        /// earlier entry. The cost grows linearly with the list, which holds 110 entries after
        /// construction.
        /// </summary>
        public TestPlanStepOperation GetByName(string Name)
        {
            // If Name holds the first constructor argument, GetByName("OP_DELAY") stops at index
            // 0, while "op_delay" scans all 110 entries and falls through to the fallback.
            foreach (TestPlanStepOperation op in this)
                if (op.Name == Name)
                    return op;

            // The fallback is a new object on every call, with empty strings, 0 and Generic, so
            // two misses never return the same reference. A miss must be detected by its empty
            // contents; the Generic tag alone cannot signal it, because real entries such as
            // OP_DELAY use it too.
            return new TestPlanStepOperation("", "", 0, OperationType.Generic);
        }

    }
}
