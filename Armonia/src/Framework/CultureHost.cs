namespace Armonia.Framework
{
    using DalroVio.Extensions;
    using DalroVio.MVVM;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// An implementation of <see cref="ICultureHost" /> which wraps & manages Thread.CurrentCulture.
    /// </summary>
    public class CultureHost : ICultureHost
    {
        /// <summary>
        /// Backing delegate for CultureChanged; the custom add/remove let SetCulture copy it to a
        /// local before invoking.
        /// </summary>
        private EventHandler<DalroVio.ComponentModel.ValueChangedEventArgs<CultureInfo>> m_CultureChanged;

        /// <summary>
        /// The current culture.
        /// </summary>
        private CultureInfo m_Culture;

        /// <summary>
        /// The list of available measure-systems.
        /// </summary>
        private List<DalroVio.Globalization.MeasureSystem> m_availableMeasureSystems;

        /// <summary>
        /// Gets the single instance of <see cref="CultureHost" />.
        /// </summary>
        public static CultureHost Instance
        {
            // The nested Instancer class delays construction until Instance is first read, and the
            // CLR runs its static initializer once, so only one CultureHost exists.
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Replacement for broken constructor of CultureInfo
        /// </summary>
        /// <param name="cultureName"></param>
        /// <returns></returns>
        private static CultureInfo GetCultureInfo(string cultureName)
        {
            // A null or empty saved name means nothing was stored yet, so the thread's current
            // culture is used instead of failing in CultureInfo.GetCultureInfo.
            CultureInfo ci;
            try
            {
                ci = string.IsNullOrEmpty(cultureName)
                         ? Thread.CurrentThread.CurrentCulture
                         : CultureInfo.GetCultureInfo(cultureName);
            }
            catch (ArgumentException)
            {
                // A saved name not known on this machine also falls back to the current culture.
                ci = Thread.CurrentThread.CurrentCulture;
            }
            return ci;
        }
        #region ICultureHost

        /// <summary>
        /// Occurs when the culture changes.
        /// </summary>
        public event EventHandler<DalroVio.ComponentModel.ValueChangedEventArgs<CultureInfo>> CultureChanged
        {
            add { m_CultureChanged += value; }
            remove { m_CultureChanged -= value; }
        }

        /// <summary>
        /// Gets a value representing the available MeasureSystem
        /// </summary>
        public ReadOnlyCollection<DalroVio.Globalization.MeasureSystem> AvailableMeasureSystems { get; private set; }

        /// <summary>
        /// Gets the system default culture.
        /// </summary>
        public CultureInfo DefaultCulture
        {
            // Returns the cached read-only en-GB culture, so comparisons against DefaultCulture
            // see the same instance every time.
            get { return CultureInfo.GetCultureInfo("en-GB"); }
        }

        /// <summary>
        /// Gets a value indicating the current culture.
        /// </summary>
        public CultureInfo Culture
        {
            get { return m_Culture; }
            set { SetCulture(value); }
        }

        /// <summary>
        /// Gets a value indicating the current MeasureSystem
        /// </summary>
        public DalroVio.Globalization.MeasureSystem MeasureSystem
        {
            get
            {
                return DalroVio.Globalization.MeasureSystem.CurrentMeasureSystem;
            }
            set { SetMeasureSystem(value); }
        }

        #endregion ICultureHost

        /// <summary>
        /// Initializes a new instance of the <see cref="CultureHost" /> class.
        /// </summary>
        private CultureHost()
        {
            // The culture and measure-system setters below read AvailableMeasureSystems, so this
            // list must be built before them.
            m_availableMeasureSystems = new List<DalroVio.Globalization.MeasureSystem>
            {
                DalroVio.Globalization.MeasureSystem.Imperial,
                DalroVio.Globalization.MeasureSystem.International
            };
            this.AvailableMeasureSystems = m_availableMeasureSystems.AsReadOnly();

            // A saved culture with no shipped translation is replaced by DefaultCulture before it
            // is applied and written back to settings.
            SetCulture(EnsureCulture( GetCultureInfo( Properties.Settings.Default.Culture ) ));
            SetMeasureSystem(GetMeasureSystem(Properties.Settings.Default.CurrentMeasureSystem));
        }

        private DalroVio.Globalization.MeasureSystem GetMeasureSystem(string systemName)
        {
            // Empty or unknown names resolve to International, so a missing or stale setting never
            // leaves the measure system unset.
            if (string.IsNullOrEmpty(systemName) || AvailableMeasureSystems == null)
                return DalroVio.Globalization.MeasureSystem.International;

            DalroVio.Globalization.MeasureSystem res = this.AvailableMeasureSystems.FirstOrDefault(x => x.Name == systemName);

            return res ?? DalroVio.Globalization.MeasureSystem.International;
        }

        /// <summary>
        /// Ensures specified culture has at least one built-in translation, otherwise returns default culture.
        /// </summary>
        /// <param name="culture">The specified culture to test.</param>
        /// <returns>Specified culture if it's supported</returns>
        private CultureInfo EnsureCulture(CultureInfo culture)
        {
            // Lists every culture that has a localization folder below the assembly; the result
            // decides whether the requested culture is kept.
            var cultures = typeof(CultureHost).Assembly.GetAvailableLocalizationCultures(SearchOption.AllDirectories);
            if (cultures.Contains(culture))
            {
                return culture;
            }

            LogService.Instance.WriteInformation("No translation available for " + culture.Name + ", falling back to " +
                                                 DefaultCulture);
            return DefaultCulture;
        }

        /// <summary>
        /// Sets the value representing the current culture.
        /// </summary>
        /// <param name="value">The culture value.</param>
        private void SetCulture(CultureInfo value)
        {
            // Null is ignored and setting the same culture again does nothing, so handlers fire
            // only on a real change; on first call oldValue is null.
            if (value != null && m_Culture != value)
            {
                CultureInfo oldValue = m_Culture;
                m_Culture = value;
                // Only the settings value in memory changes here; this method does not save it to
                // disk.
                Properties.Settings.Default.Culture = value.Name;

                // Be sure our tranlations are properly updated
                DalroVio.Windows.Globalization.LocalizationManager.CurrentCulture = m_Culture;

                // The handler is copied to a local so that a handler removed on another thread
                // between the check and the call cannot cause a null call.
                var handler = m_CultureChanged;

                // Notify/call any registered handlers.
                if (handler != null)
                {
                    handler(this,
                            new DalroVio.ComponentModel.ValueChangedEventArgs<CultureInfo>(oldValue, value));

                }
            }
        }

        /// <summary>
        /// Sets the value representing the current measure system.
        /// </summary>
        /// <param name="value">The measure system value.</param>
        private void SetMeasureSystem(DalroVio.Globalization.MeasureSystem value)
        {
            // Null or the already current system is a no-op, so settings are not rewritten without
            // a change.
            if (value == null || value == DalroVio.Globalization.MeasureSystem.CurrentMeasureSystem)
                return;

            Properties.Settings.Default.CurrentMeasureSystem = value.Name;
            DalroVio.Globalization.MeasureSystem.CurrentMeasureSystem = value;
        }

        private static class Instancer
        {
            internal static readonly CultureHost _Instance = new CultureHost();
        }
    }
}
