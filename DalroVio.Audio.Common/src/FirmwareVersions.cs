/*
 * Holds the latest firmware version known for each board code, with a flag saying how strictly a
 * board must match it, and compares versions reported per board against that table.
 * GetLastAvailable is the lookup the other methods build on. BoardFwVersionsUpToDate checks a
 * whole set of boards and gathers the outdated ones, while IsFirmwareOutOfDate checks one board.
 * Boards reporting "NA" are skipped, and KDSP is compared on its full version rather than with the
 * truncated comparisons used for the other boards.
 */
using DalroVio.Extensions;
using DalroVio.Windows.Globalization;
using System.Collections.Generic;
using System;

namespace DalroVio.Audio.Common
{
    public static class FirmwareVersions
    {
        /// <summary>
        /// One version string serves all four K-family boards in the table below.
        /// </summary>
        private const string m_KLastVersion  = "5.3.8-3041";
        private const string m_DspCLastVersion = "1.2.0";
        private const string m_DspDLastVersion = "1.0.0";
        private const string m_DspLLastVersion = "1.0.0";
        private const string m_DSP4uCLastVersion = "1.5.7";
        private const string m_DSP4sHLastVersion = "1.5.7";
        private const string m_XSeriesLastVersion = "1.7";

        /// <summary>
        /// Each wrapper keeps the version unparsed; GetLastAvailable parses it again on every
        /// lookup.
        /// </summary>
        private static readonly Dictionary<string, FirmwareVersionWrapper> m_Last = new Dictionary<string, FirmwareVersionWrapper>
        {
            { BoardCodes.KDSP, new FirmwareVersionWrapper(BoardCodes.KDSP, m_KLastVersion, enVersionRequired.FwVersionControlNotRequired)},
            { BoardCodes.KFRNT, new FirmwareVersionWrapper(BoardCodes.KFRNT, m_KLastVersion, enVersionRequired.FwVersionControlNotRequired)},
            { BoardCodes.KCTRL, new FirmwareVersionWrapper(BoardCodes.KCTRL, m_KLastVersion, enVersionRequired.FwVersionControlNotRequired)},
            { BoardCodes.KAESOP, new FirmwareVersionWrapper(BoardCodes.KAESOP, m_KLastVersion, enVersionRequired.FwVersionControlNotRequired)},
            { BoardCodes.DSPC, new FirmwareVersionWrapper(BoardCodes.DSPC, m_DspCLastVersion, enVersionRequired.FwVersionControlNotRequired)},
            { BoardCodes.DSPD, new FirmwareVersionWrapper(BoardCodes.DSPD, m_DspDLastVersion, enVersionRequired.FwVersionControlNotRequired)},
            { BoardCodes.DSPL, new FirmwareVersionWrapper(BoardCodes.DSPL, m_DspLLastVersion, enVersionRequired.FwVersionControlNotRequired)},
            { BoardCodes.DSP4uC, new FirmwareVersionWrapper(BoardCodes.DSP4uC, m_DSP4uCLastVersion, enVersionRequired.FwVersionGreaterOrEqualRequired)},
            { BoardCodes.DSP4sH, new FirmwareVersionWrapper(BoardCodes.DSP4sH, m_DSP4sHLastVersion, enVersionRequired.FwVersionGreaterOrEqualRequired)},
            { BoardCodes.XuC, new FirmwareVersionWrapper(BoardCodes.XuC, m_XSeriesLastVersion, enVersionRequired.FwVersionSpecificRequired)},
        };

        /// <summary>
        /// checks if version control is required
        /// </summary>
        /// <param name="boardCode"></param>
        /// <param name="isRequired"></param>
        /// <returns></returns>
        public static Version GetLastAvailable(string boardCode, out enVersionRequired isRequired)
        {
            // A code missing from the table returns null with NotRequired; a null code makes
            // TryGetValue throw.
            isRequired = enVersionRequired.FwVersionControlNotRequired;
            FirmwareVersionWrapper ver;
            if (m_Last.TryGetValue(boardCode, out ver))
            {
                string lastAvailVersion = ver.Version;
                isRequired = ver.IsRequired;
                return Utilities.ParseVersionNumber(lastAvailVersion);
            }
            return null;
        }

        /// <summary>
        /// checks on board a specific board's firmware version is updated (e.g. "NA" means the firmware is not updated)
        /// </summary>
        /// <param name="boardVersions"></param>
        /// <param name="boardsOutOfDate"></param>
        /// <param name="fwIsRequired"></param>
        /// <returns></returns>
        public static bool BoardFwVersionsUpToDate(Dictionary<string, string> boardVersions, out List<FirmwareVersionWrapper> boardsOutOfDate, out enVersionRequired fwIsRequired)
        {
            fwIsRequired = enVersionRequired.FwVersionControlNotRequired;
            boardsOutOfDate = new List<FirmwareVersionWrapper>();
            // Empty input returns true with an empty list and NotRequired.
            foreach (string boarType in boardVersions.Keys)
            {
                enVersionRequired isRequired;
                var lastFwAvail = GetLastAvailable(boarType, out isRequired);
                // fwIsRequired ends as the greatest flag, by the enum's order, over every known
                // board, whether or not that board turns out to be out of date.
                if (isRequired > fwIsRequired)
                {
                    fwIsRequired = isRequired; // check for any firmware containing flag FwVersionSpecificRequired
                }
                // Boards missing from the table and boards reporting "NA" are left out of the
                // result entirely.
                if (lastFwAvail != null && boardVersions[boarType] != BoardCodes.NotAvailable)
                {
                    bool isOutOfDate = false;
                    var currentFw = Utilities.ParseVersionNumber(boardVersions[boarType]);
                    string printedLastFw = lastFwAvail.ToString();
                    if (currentFw != null)
                    {
                        // KDSP alone takes the else branch: it uses a full comparison including
                        // revision, and its last version is printed in full.
                        if (boarType != BoardCodes.KDSP)
                        {
                            // For a specific-version board any nonzero CompareToUntilMinor result
                            // flags it, so a newer firmware counts as out of date too. Other
                            // boards are flagged only when older, via CompareToUntilBuild.
                            if (isRequired == enVersionRequired.FwVersionSpecificRequired)
                            {
                                // precision is minor, return true only if they don't match
                                isOutOfDate = (DalroVio.Extensions.VersionExtension.CompareToUntilMinor(currentFw, lastFwAvail) == 0) ? false : true;
                            }
                            else
                            {
                                // precision is build
                                isOutOfDate = (DalroVio.Extensions.VersionExtension.CompareToUntilBuild(currentFw, lastFwAvail) < 0);
                            }
                            string printedCurrent = currentFw.ToString(3);
                            
                            // A last version with a revision is printed with three fields,
                            // otherwise with two. A set revision implies a set build field, so
                            // ToString(3) does not throw here.
                            if (lastFwAvail.Revision != -1)
                            {
                                printedLastFw = lastFwAvail.ToString(3);
                            }
                            else
                            {
                                printedLastFw = lastFwAvail.ToString(2);
                            }
                        }
                        else
                        {
                            // check KDSP
                            isOutOfDate = (currentFw < lastFwAvail);
                            string printedCurrent = currentFw.ToString();
                        }
                    }
                    else if (lastFwAvail.ToString() != string.Empty)
                    {
                        // outdated
                        isOutOfDate = true;
                    }
                    // The wrapper added carries the last available version as printed, not the
                    // board's current one.
                    if (isOutOfDate)
                        boardsOutOfDate.Add(new FirmwareVersionWrapper(boarType, printedLastFw, isRequired));
                }
            }
            // Returns false exactly when at least one board was collected.
            if (boardsOutOfDate.Count > 0)
                return false;
            return true;
        }




        /// <summary>
        /// Convenience overload that drops the requirement flag.
        /// </summary>
        public static Version GetLastAvailable(string boardCode)
        {
            enVersionRequired isRequired;
            return GetLastAvailable(boardCode, out isRequired);
        }

        public static string GetFirmwareUpdateInfo(string boardCode)
        {
            // Only KDSP has update text: the localized resource is formatted with its last version
            // as argument, and every other code gets an empty string.
            if (boardCode == BoardCodes.KDSP)
            {
                return string.Format(LocalizationManager.GetResource<string>(Localization.AudioCommonTextKeys.Kdsp532.LocalizationSource, Localization.AudioCommonTextKeys.Kdsp532.Key), GetLastAvailable(BoardCodes.KDSP));
            }
            return string.Empty;
        }

        public static bool IsFirmwareOutOfDate(string boardCode, string currentFirmware)
        {
            var isOutOfDate = false;
            // "NA", or a string that does not parse, is never reported as out of date.
            if (currentFirmware != BoardCodes.NotAvailable)
            {
                var lastAvailable = GetLastAvailable(boardCode);
                var currentFwVer = Utilities.ParseVersionNumber(currentFirmware);
                if (currentFwVer != null)
                {
                    // Unlike BoardFwVersionsUpToDate, this ignores the requirement flag, so a
                    // board flagged as specific-version is out of date here only when older.
                    if(boardCode != BoardCodes.KDSP)
                    {
                        isOutOfDate = (DalroVio.Extensions.VersionExtension.CompareToUntilBuild(currentFwVer, lastAvailable) < 0);
                    }
                    else
                    {
                        isOutOfDate = (currentFwVer < lastAvailable);
                    }
                }
            }
            return isOutOfDate;
        }
    }

    /// <summary>
    /// Wrapper that encap [in order ot avoid System.Version to be treated as string]
    /// </summary>
    public class FirmwareVersionWrapper
    {
        /// <summary>
        /// Kept as text: the table stores the version as written and the out-of-date list stores it
        /// as printed.
        /// </summary>
        public string Version { get; set; }
        public enVersionRequired IsRequired { get; set; }
        public string Board { get; set; }

        public FirmwareVersionWrapper(string board, string version, enVersionRequired isRequired)
        {
            this.Version = version;
            this.IsRequired = isRequired;
            this.Board = board;
        }
    }
}
