/*
 * Wraps a second WPF resource dictionary so that brushes, styles, arrays, settings and data
 * objects can be read from code through static properties. The static constructor creates the one
 * private instance and turns it into a key lookup with ToDictionary(true). It then builds
 * ARRAY_LockingBrushes from four of the cached lock brushes. Getters return the stored value as
 * object, so callers cast it to the type they expect, and a missing key throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DalroVio.Audio.Common.Resources {
    public partial class Resources : ResourceDictionary {
        #region Private members

        /// <summary>
        /// Set once in the static constructor, and every getter below indexes it with its own key.
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources;

        #endregion

        #region Public properties

        #region Resource Dictionaries

        /// <summary>
        /// Holds four brushes in a fixed order, unlocked, read-only, locked and constrained, so a
        /// caller can pick a lock brush by position. The private setter means only this class
        /// assigns it.
        /// </summary>
        public static Brush[] ARRAY_LockingBrushes { get; private set; }

        #endregion

        #region Resources

        #region Brushes

        /// <summary>
        /// Unlike Images, these getters return object and leave the cast to the caller.
        /// BRUSH_Warning here is read from this class's table, independent of Images.BRUSH_Warning.
        /// </summary>
        public static object BRUSH_Warning {
            get { return m_cachedResources["BRUSH_Warning"]; }
        }

        public static object BRUSH_SourceError {
            get { return m_cachedResources["BRUSH_SourceError"]; }
        }

        public static object BRUSH_SourceWarning {
            get { return m_cachedResources["BRUSH_SourceWarning"]; }
        }

        public static object BRUSH_SourceOk {
            get { return m_cachedResources["BRUSH_SourceOk"]; }
        }

        public static object BRUSH_LedGreenLight {
            get { return m_cachedResources["BRUSH_LedGreenLight"]; }
        }

        public static object BRUSH_LedYellowLight {
            get { return m_cachedResources["BRUSH_LedYellowLight"]; }
        }

        public static object BRUSH_LedRedLight {
            get { return m_cachedResources["BRUSH_LedRedLight"]; }
        }

        #endregion

        #region Styles

        public static object STYLE_tglBtnMute {
            get { return m_cachedResources["STYLE_tglBtnMute"]; }
        }

        public static object STYLE_tglBtnMuteShort {
            get { return m_cachedResources["STYLE_tglBtnMuteShort"]; }
        }

        public static object STYLE_tglBtnPolarityShort {
            get { return m_cachedResources["STYLE_tglBtnPolarityShort"]; }
        }

        public static object BRUSH_LedGrayLight {
            get { return m_cachedResources["BRUSH_LedGrayLight"]; }
        }

        public static object ARRAY_ChannelPrimaryBrushes {
            get { return m_cachedResources["ARRAY_ChannelPrimaryBrushes"]; }
        }

        public static object ARRAY_ChannelSecondaryBrushes {
            get { return m_cachedResources["ARRAY_ChannelSecondaryBrushes"]; }
        }

        public static object ARRAY_BrushesTemperatureState {
            get { return m_cachedResources["ARRAY_BrushesTemperatureState"]; }
        }

        public static Object BRUSH_AudioPort {
            get { return m_cachedResources["BRUSH_AudioPort"]; }
        }

        public static Object BRUSH_RJ45Port {
            get { return m_cachedResources["BRUSH_RJ45Port"]; }
        }

        public static Object BRUSH_Speaker {
            get { return m_cachedResources["BRUSH_Speaker"]; }
        }

        public static Object BRUSH_LockedLock {
            get { return m_cachedResources["BRUSH_LockedLock"]; }
        }

        public static Object BRUSH_UnlockedLock {
            get { return m_cachedResources["BRUSH_UnlockedLock"]; }
        }

        public static Object BRUSH_ReadOnlyLock {
            get { return m_cachedResources["BRUSH_ReadOnlyLock"]; }
        }

        public static Object BRUSH_ConstrainedLock {
            get { return m_cachedResources["BRUSH_ConstrainedLock"]; }
        }

        public static Object BRUSH_Save {
            get { return m_cachedResources["BRUSH_Save"]; }
        }

        public static Object BRUSH_Open {
            get { return m_cachedResources["BRUSH_Open"]; }
        }

        public static Object BRUSH_CloseDocument {
            get { return m_cachedResources["BRUSH_CloseDocument"]; }
        }

        #endregion

        #region Settings

        public static Object SETTING_IEntity {
            get {
                return m_cachedResources["SETTING_IEntity"];
            }
        }

        public static Object SETTING_IGraphicComponentEntity {
            get {
                return m_cachedResources["SETTING_IGraphicComponentEntity"];
            }
        }

        public static object BRUSH_Refresh {
            get { return m_cachedResources["BRUSH_Refresh"]; }
        }

        public static Object BRUSH_StandardBackground {
            get { return m_cachedResources["BRUSH_StandardBackground"]; }
        }

        #endregion

        #region Arrays

        /// <summary>
        /// The getter returns the stored object itself. If that object is mutable, a caller that
        /// changes it changes it for every later reader.
        /// </summary>
        public static object ARRAY_ImpedanceThresholds {
            get {
                return m_cachedResources["ARRAY_ImpedanceThresholds"];
            }
        }

        #endregion

        #region Data

        public static Object DATA_ReferenceLoadImpedance {
            get { return m_cachedResources["DATA_ReferenceLoadImpedance"]; }
        }

        public static Object DATA_LoadImpedance {
            get { return m_cachedResources["DATA_LoadImpedance"]; }
        }

        #endregion

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once, before the first use of any static member. A failure here, including a failed
        /// cast below, makes every later access to the class throw TypeInitializationException.
        /// </summary>
        static Resources() {
            // Load all brushes at once.
            Resources resources = new Resources();
            // Must come before the array is built. The lock-brush getters used on the next line
            // read this field and would throw NullReferenceException while it is still null.
            m_cachedResources = resources.ToDictionary(true);

            // Each cast throws InvalidCastException if the stored value is not a Brush. The array
            // holds the same instances the four getters return, so index 0 and BRUSH_UnlockedLock
            // are one object.
            ARRAY_LockingBrushes = new Brush[] { (Brush)BRUSH_UnlockedLock, (Brush)BRUSH_ReadOnlyLock, (Brush)BRUSH_LockedLock, (Brush)BRUSH_ConstrainedLock };
        }

        /// <summary>
        /// Private, so the static constructor's instance is the only one created.
        /// </summary>
        private Resources() {
            InitializeComponent();
        }
        #endregion
    }
}
