/*
 * Exposes a fixed set of named brushes from a WPF resource dictionary as static, strongly typed
 * properties. On first use of any static member, the static constructor creates the single private
 * instance and walks its entries. It freezes each brush that allows it and copies every
 * string-keyed Brush into a private lookup table. Every property getter then reads that table with
 * a fixed key, so each call returns the same shared Brush object rather than a new one. Entries
 * whose key is not a string or whose value is not a Brush can never be reached through these
 * properties.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DalroVio.Audio.Common.Resources {
    public partial class Images : ResourceDictionary {
        #region Private members

        /// <summary>
        /// Filled once by the static constructor and never changed afterwards, so concurrent
        /// readers only ever see the complete table. Keys use the default case-sensitive string
        /// comparison, so a getter's key must match the resource key letter for letter.
        /// </summary>
        private static readonly Dictionary<string, Brush> m_brushesCache;

        #endregion

        #region Public properties

        public static Brush Scheduler {
            // Like every getter below, this is a plain indexer lookup. If the key was absent, or
            // its value was not a Brush when the cache was built, the call throws
            // KeyNotFoundException instead of returning null. Repeated calls return the same
            // instance, so a change to an unfrozen brush shows wherever it is used.
            get { return m_brushesCache["BRUSH_Scheduler"]; }
        }

        public static Brush GarsalinIcon {
            get { return m_brushesCache["BRUSH_GarsalinIcon"]; }
        }

        public static Brush Drag {
            get { return m_brushesCache["BRUSH_Drag"]; }
        }

        public static Brush ResetToDefault {
            get { return m_brushesCache["BRUSH_ResetToDefault"]; }
        }

        /// <summary>
        /// Some properties keep the BRUSH_ prefix in their own name and others drop it. Only the
        /// quoted string decides which entry is returned, so renaming a property does not change
        /// its brush.
        /// </summary>
        public static Brush BRUSH_SearchFilter {
            get { return m_brushesCache["BRUSH_SearchFilter"]; }
        }

        public static Brush PowerOnOffGreen {
            // PowerOnOff, PowerOnOffGreen, PowerOnOffRed and PowerOnOffDisabled read four separate
            // keys. Showing another state means reading another property, not recolouring one
            // brush, since a frozen brush cannot be changed.
            get { return m_brushesCache["BRUSH_PowerOnOffGreen"]; }
        }

        public static Brush ArrowLight {
            get { return m_brushesCache["BRUSH_ArrowLight"]; }
        }

        public static Brush BRUSH_Ottocanali {
            get { return m_brushesCache["BRUSH_Ottocanali"]; }
        }

        public static Brush FWUpdate {
            get { return m_brushesCache["BRUSH_FWUpdate"]; }
        }

        public static Brush Select {
            get { return m_brushesCache["BRUSH_Select"]; }
        }

        /// <summary>
        /// The key BRUSH_Refresh also appears in the Resources class, but that class reads its own
        /// dictionary, so the two properties may return different objects.
        /// </summary>
        public static Brush Refresh {
            get { return m_brushesCache["BRUSH_Refresh"]; }
        }

        public static Brush UpdatePresetList {
            get { return m_brushesCache["BRUSH_UpdatePresetList"]; }
        }

        public static Brush PowerOnOffDisabled {
            get { return m_brushesCache["BRUSH_PowerOnOffDisabled"]; }
        }

        public static Brush PowerOnOff {
            get { return m_brushesCache["BRUSH_PowerOnOff"]; }
        }

        public static Brush PowerOnOffRed {
            get { return m_brushesCache["BRUSH_PowerOnOffRed"]; }
        }

        public static Brush BRUSH_arrowMenu {
            get { return m_brushesCache["BRUSH_arrowMenu"]; }
        }

        public static Brush DotsMenu {
            get { return m_brushesCache["BRUSH_DotsMenu"]; }
        }

        public static Brush BRUSH_NewUser {
            get { return m_brushesCache["BRUSH_NewUser"]; }
        }

        public static Brush BRUSH_CollapseAll {
            get { return m_brushesCache["BRUSH_CollapseAll"]; }
        }

        public static Brush BRUSH_AddTree {
            get { return m_brushesCache["BRUSH_AddTree"]; }
        }

        public static Brush BRUSH_ArrowTree {
            get { return m_brushesCache["BRUSH_ArrowTree"]; }
        }

        public static Brush BRUSH_ClearForAll {
            get { return m_brushesCache["BRUSH_ClearForAll"]; }
        }

        public static Brush BRUSH_SetForAll {
            get { return m_brushesCache["BRUSH_SetForAll"]; }
        }

        public static Brush BRUSH_eye {
            get { return m_brushesCache["BRUSH_eye"]; }
        }

        public static Brush BRUSH_Mains {
            get { return m_brushesCache["BRUSH_Mains"]; }
        }

        public static Brush BRUSH_eyeHidden {
            get { return m_brushesCache["BRUSH_eyeHidden"]; }
        }

        public static Brush BRUSH_HideAll {
            get { return m_brushesCache["BRUSH_HideAll"]; }
        }

        public static Brush AddToMeasure {
            get { return m_brushesCache["BRUSH_AddToMeasure"]; }
        }

        public static Brush SaveReference {
            get { return m_brushesCache["BRUSH_SaveReference"]; }
        }

        public static Brush BRUSH_groupLinked {
            get { return m_brushesCache["BRUSH_groupLinked"]; }
        }

        public static Brush BRUSH_ActiveAlarms {
            get { return m_brushesCache["BRUSH_ActiveAlarms"]; }
        }

        public static Brush BRUSH_Login {
            get { return m_brushesCache["BRUSH_Login"]; }
        }

        public static Brush BRUSH_Install {
            get { return m_brushesCache["BRUSH_Install"]; }
        }

        /// <summary>
        /// If this brush was frozen by the static constructor, animating or otherwise changing it
        /// directly throws. A caller that needs to change it must work on a clone.
        /// </summary>
        public static Brush BRUSH_Spinner {
            get { return m_brushesCache["BRUSH_Spinner"]; }
        }

        public static Brush BRUSH_Logout {
            get { return m_brushesCache["BRUSH_Logout"]; }
        }

        public static Brush BRUSH_ClearReference {
            get { return m_brushesCache["BRUSH_ClearReference"]; }
        }

        public static Brush BRUSH_Events {
            get { return m_brushesCache["BRUSH_Events"]; }
        }

        public static Brush BRUSH_Inputs {
            get { return m_brushesCache["BRUSH_Inputs"]; }
        }

        public static Brush BRUSH_Upload {
            get { return m_brushesCache["BRUSH_Upload"]; }
        }

        public static Brush BRUSH_AvatarLogin {
            get { return m_brushesCache["BRUSH_AvatarLogin"]; }
        }

        public static Brush BRUSH_UpdateAll {
            get { return m_brushesCache["BRUSH_UpdateAll"]; }
        }

        public static Brush BRUSH_UpdateMarketplace {
            get { return m_brushesCache["BRUSH_UpdateMarketplace"]; }
        }

        public static Brush BRUSH_ArrowLeft {
            get { return m_brushesCache["BRUSH_ArrowLeft"]; }
        }

        public static Brush BRUSH_ArrowRight {
            get { return m_brushesCache["BRUSH_ArrowRight"]; }
        }

        public static Brush BRUSH_OnlineMarketplace {
            get { return m_brushesCache["BRUSH_OnlineMarketplace"]; }
        }

        public static Brush BRUSH_InstalledMarketplace {
            get { return m_brushesCache["BRUSH_InstalledMarketplace"]; }
        }

        public static Brush BRUSH_arrowDown {
            get { return m_brushesCache["BRUSH_arrowDown"]; }
        }

        public static Brush BRUSH_arrowUp {
            get { return m_brushesCache["BRUSH_arrowUp"]; }
        }

        /// <summary>
        /// Same key as Resources.BRUSH_Warning, but typed as Brush here and read from this class's
        /// own table.
        /// </summary>
        public static Brush BRUSH_Warning {
            get { return m_brushesCache["BRUSH_Warning"]; }
        }

        public static Brush BRUSH_zoomToFit {
            get { return m_brushesCache["BRUSH_zoomToFit"]; }
        }

        public static Brush BRUSH_zoomLinked {
            get { return m_brushesCache["BRUSH_zoomLinked"]; }
        }

        public static Brush BRUSH_zoomUnLinked {
            get { return m_brushesCache["BRUSH_zoomUnLinked"]; }
        }

        public static Brush BRUSH_resetZoom {
            get { return m_brushesCache["BRUSH_resetZoom"]; }
        }

        public static Brush MuteSystemList
        {
            get { return m_brushesCache["BRUSH_MuteSystemList"]; }
        }

        public static Brush UnMuteSystemList
        {
            get { return m_brushesCache["BRUSH_UnMuteSystemList"]; }
        }

        public static Brush TurnOff
        {
            get { return m_brushesCache["BRUSH_TurnOff"]; }
        }

        public static Brush TurnOn
        {
            get { return m_brushesCache["BRUSH_TurnOn"]; }
        }

        public static Brush DeselectAll
        {
            get { return m_brushesCache["BRUSH_DeselectAll"]; }
        }

        public static Brush UpdateFirmware
        {
            get { return m_brushesCache["BRUSH_UpdateFirmware"]; }
        }

        public static Brush SelectAll
        {
            get { return m_brushesCache["BRUSH_SelectAll"]; }
        }

        public static Brush ResetDefaultView
        {
            get { return m_brushesCache["BRUSH_ResetDefaultView"]; }
        }

        public static Brush TurnOnOff
        {
            // The key starts with a lowercase turnOnOff, unlike the property name. Because lookup
            // is case-sensitive, the resource must carry exactly this spelling.
            get { return m_brushesCache["BRUSH_turnOnOff"]; }
        }

        public static Brush SpeakersOnly
        {
            get { return m_brushesCache["BRUSH_SpeakersOnly"]; }
        }

        public static Brush DualView
        {
            get { return m_brushesCache["BRUSH_DualView"]; }
        }

        public static Brush AmplifiersOnly
        {
            get { return m_brushesCache["BRUSH_AmplifiersOnly"]; }
        }

        public static Brush UserProfile
        {
            get { return m_brushesCache["BRUSH_UserProfile"]; }
        }

        public static Brush RackGrill
        {
            // This key has no BRUSH_ prefix, and the getter reads it exactly as written.
            get { return m_brushesCache["RackGrill"]; }
        }

        public static Brush Add
        {
            get { return m_brushesCache["BRUSH_Add"]; }
        }

        public static Brush AddAdvGrp
        {
            get { return m_brushesCache["BRUSH_AddAdvGrp"]; }
        }

        public static Brush AddAmp
        {
            get { return m_brushesCache["BRUSH_AddAmp"]; }
        }

        public static Brush AddBasicGrp
        {
            get { return m_brushesCache["BRUSH_AddBasicGrp"]; }
        }

        public static Brush AddImg
        {
            get { return m_brushesCache["BRUSH_AddImg"]; }
        }

        public static Brush AddNote
        {
            get { return m_brushesCache["BRUSH_AddNote"]; }
        }

        public static Brush AddSource
        {
            get { return m_brushesCache["BRUSH_AddSource"]; }
        }

        public static Brush AddRack
        {
            get { return m_brushesCache["BRUSH_AddRack"]; }
        }

        public static Brush AddSingleSpk
        {
            get { return m_brushesCache["BRUSH_AddSingleSpk"]; }
        }

        public static Brush AddSpk
        {
            get { return m_brushesCache["BRUSH_AddSpk"]; }
        }

        public static Brush SpkConfig
        {
            get { return m_brushesCache["BRUSH_SpkConfig"]; }
        }

        public static Brush AddPowered
        {
            get { return m_brushesCache["BRUSH_AddPowered"]; }
        }

        public static Brush AddSpkGrp
        {
            get { return m_brushesCache["BRUSH_AddSpkGrp"]; }
        }

        public static Brush AddSpkMultiway
        {
            get { return m_brushesCache["BRUSH_AddSpkMultiway"]; }
        }

        public static Brush AllAmpInSetting
        {
            get { return m_brushesCache["BRUSH_AllAmpInSetting"]; }
        }

        public static Brush AmpInSetting
        {
            get { return m_brushesCache["BRUSH_AmpInSetting"]; }
        }

        public static Brush Arrow
        {
            get { return m_brushesCache["BRUSH_Arrow"]; }
        }

        public static Brush Bridge
        {
            get { return m_brushesCache["BRUSH_Bridge"]; }
        }

        public static Brush ClearAll
        {
            get { return m_brushesCache["BRUSH_ClearAll"]; }
        }

        /// <summary>
        /// BRUSH_ZoomUnlocked and BRUSH_ZoomLocked are separate keys from BRUSH_zoomLinked and
        /// BRUSH_zoomUnLinked above. With case-sensitive lookup, even a change of one capital
        /// letter selects another entry or none.
        /// </summary>
        public static Brush ZoomUnlocked
        {
            get { return m_brushesCache["BRUSH_ZoomUnlocked"]; }
        }

        public static Brush ZoomLocked
        {
            get { return m_brushesCache["BRUSH_ZoomLocked"]; }
        }

        public static Brush Close
        {
            get { return m_brushesCache["BRUSH_Close"]; }
        }

        public static Brush Copy
        {
            get { return m_brushesCache["BRUSH_Copy"]; }
        }

        public static Brush Delete
        {
            get { return m_brushesCache["BRUSH_Delete"]; }
        }

        public static Brush Discover
        {
            get { return m_brushesCache["BRUSH_Discover"]; }
        }

        public static Brush Export
        {
            get { return m_brushesCache["BRUSH_Export"]; }
        }

        public static Brush Folder
        {
            get { return m_brushesCache["BRUSH_Folder"]; }
        }

        public static Brush Import
        {
            get { return m_brushesCache["BRUSH_Import"]; }
        }

        public static Brush InteractiveTuning
        {
            get { return m_brushesCache["BRUSH_InteractiveTuning"]; }
        }

        public static Brush Lock
        {
            get { return m_brushesCache["BRUSH_Lock"]; }
        }

        /// <summary>
        /// Max and Maximize read different keys, BRUSH_Max and BRUSH_Maximize, so they may return
        /// different brushes.
        /// </summary>
        public static Brush Max
        {
            get { return m_brushesCache["BRUSH_Max"]; }
        }

        public static Brush Maximize
        {
            get { return m_brushesCache["BRUSH_Maximize"]; }
        }

        public static Brush Minimize
        {
            get { return m_brushesCache["BRUSH_Minimize"]; }
        }

        public static Brush MuteUnMuteMenu
        {
            get { return m_brushesCache["BRUSH_MuteUnMuteMenu"]; }
        }

        public static Brush MuteAll
        {
            get { return m_brushesCache["BRUSH_MuteAll"]; }
        }

        public static Brush Options
        {
            get { return m_brushesCache["BRUSH_Options"]; }
        }

        public static Brush OrderIp
        {
            get { return m_brushesCache["BRUSH_OrderIp"]; }
        }

        public static Brush OrderSerial
        {
            get { return m_brushesCache["BRUSH_OrderSerial"]; }
        }

        public static Brush Paste
        {
            get { return m_brushesCache["BRUSH_Paste"]; }
        }

        public static Brush Search
        {
            get { return m_brushesCache["BRUSH_Search"]; }
        }

        public static Brush Unbridge
        {
            get { return m_brushesCache["BRUSH_Unbridge"]; }
        }

        public static Brush Ungroup
        {
            get { return m_brushesCache["BRUSH_Ungroup"]; }
        }

        public static Brush Unlink
        {
            get { return m_brushesCache["BRUSH_Unlink"]; }
        }

        public static Brush Unlock
        {
            get { return m_brushesCache["BRUSH_Unlock"]; }
        }

        public static Brush Unmatch
        {
            get { return m_brushesCache["BRUSH_Unmatch"]; }
        }

        public static Brush UnmuteAll
        {
            get { return m_brushesCache["BRUSH_UnmuteAll"]; }
        }

        public static Brush Unrack
        {
            get { return m_brushesCache["BRUSH_Unrack"]; }
        }

        public static Brush User
        {
            get { return m_brushesCache["BRUSH_User"]; }
        }

        public static Brush ViewOptions
        {
            get { return m_brushesCache["BRUSH_ViewOptions"]; }
        }

        public static Brush InfoToolTip
        {
            get { return m_brushesCache["BRUSH_InfoToolTip"]; }
        }

        public static Brush InfoIcon
        {
            get { return m_brushesCache["BRUSH_InfoIcon"]; }
        }

        public static Brush ResetLayer
        {
            get { return m_brushesCache["BRUSH_ResetLayer"]; }
        }

        public static Brush Ignore
        {
            get { return m_brushesCache["BRUSH_Ignore"]; }
        }

        /// <summary>
        /// The key is spelled Zoommable and must match the resource key exactly for the lookup to
        /// succeed.
        /// </summary>
        public static Brush Zoommable
        {
            get { return m_brushesCache["BRUSH_Zoommable"]; }
        }

        public static Brush Assign
        {
            get { return m_brushesCache["BRUSH_Assign"]; }
        }

        public static Brush Zone
        {
            // Adding another brush here takes both a resource with a string key and a Brush value,
            // and a getter with that same key. An entry without a getter is cached but cannot be
            // read from outside.
            get { return m_brushesCache["BRUSH_Zone"]; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once, before the first access to any static member of the class. If creating the
        /// instance or building the table throws, every later use of Images throws
        /// TypeInitializationException, so all properties become unusable together.
        /// </summary>
        static Images() {
            // Cache all brushes
            Images images = new Images();

            // Built in a local and only assigned to the static field after the loop, so the field
            // is never seen half filled.
            Dictionary<string, Brush> brushesCache = new Dictionary<string, Brush>();

            // Enumerating a ResourceDictionary yields DictionaryEntry pairs of key and value. The
            // as casts turn an entry of another type into null, so it is skipped rather than
            // throwing.
            foreach (DictionaryEntry item in images) {
                var key = item.Key as string;
                var brush = item.Value as Brush;

                // Entries with a non-string key, or with a value that is not a Brush such as a
                // style or a number, are left out. A property that reads such a key throws on
                // access.
                if ((key != null) && (brush != null)) {
                    // CanFreeze is false for brushes that cannot be frozen, for example ones with
                    // bindings or animations, and those are cached unfrozen. Checking IsFrozen
                    // first skips the work for brushes that are already frozen.
                    if (brush.CanFreeze && !brush.IsFrozen) {
                        // A frozen brush is read-only and can be used from threads other than the
                        // one that created it. This suits a single instance handed out through
                        // static properties.
                        brush.Freeze();
                    }

                    // Keys within one ResourceDictionary are distinct, so Add does not meet a
                    // duplicate here.
                    brushesCache.Add(key, brush);
                }
            }

            m_brushesCache = brushesCache;
        }

        /// <summary>
        /// Private, so the static constructor's temporary instance is the only one ever created.
        /// That instance goes out of scope once the table holds references to its brushes.
        /// </summary>
        private Images() {
            InitializeComponent();
        }
        #endregion
    }
}
