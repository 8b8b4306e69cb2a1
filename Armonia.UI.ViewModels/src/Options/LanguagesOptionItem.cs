/*
 * Lets the user pick the UI culture from the localization cultures available to the host
 * application. The list starts with only the culture host's default culture. Each activation
 * through IActivate raises Activated, marks the item active, scans the host application's assembly
 * for localization cultures in all subdirectories, appends any not yet listed, and selects the
 * culture host's current culture. UpdateLanguage pushes the selected culture back to the culture
 * host.
 */
using DalroVio.MVVM.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using Caliburn.Micro;
using DalroVio.Extensions;
using DalroVio.MVVM;

namespace Armonia.UI.ViewModels.Options
{
    public class LanguagesOptionItem : ValueOptionItem<CultureInfo>, IActivate
    {
        #region Events

        public event EventHandler<ActivationEventArgs> Activated;

        #endregion

        #region Private fields

        /// <summary>
        /// Backing list behind the read-only AvailableCultures wrapper, which reflects later
        /// additions, so cultures found in OnActivated appear without reassigning the property.
        /// </summary>
        private readonly List<CultureInfo> m_AvailableCultures;
        private bool m_IsActive;

        #endregion

        #region Public properties

        public ReadOnlyCollection<CultureInfo> AvailableCultures { get; private set; }
        public bool IsActive
        {
            get { return m_IsActive; }
            private set
            {
                if (m_IsActive != value)
                {
                    m_IsActive = value;
                    NotifyOfPropertyChange(() => IsActive);
                }
            }
        }

        #endregion

        #region Constructors and destructor

        public LanguagesOptionItem()
        {
            m_AvailableCultures = new List<CultureInfo>();
            AvailableCultures = m_AvailableCultures.AsReadOnly();

            ICultureHost cultureHost = IoC.Get<ICultureHost>();
            m_AvailableCultures.Add(cultureHost.DefaultCulture);
        }

        #endregion

        #region IActivate implementation

        void IActivate.Activate()
        {
            // WasInitialized reports the state before this call: false on the first activation and
            // true on later ones, because IsActive is set only afterwards.
            if (Activated != null)
                Activated(this, new ActivationEventArgs { WasInitialized = IsActive });

            IsActive = true;
            OnActivated();
        }

        #endregion

        #region Private methods

        private void OnActivated()
        {
            // Searching for available localization cultures...
            IHostApplication hostApp = IoC.Get<IHostApplication>();
            foreach (CultureInfo culture in hostApp.GetType().Assembly.GetAvailableLocalizationCultures(SearchOption.AllDirectories))
            {
                // Activation can happen more than once, so this check keeps cultures from being
                // listed twice; the default culture added by the constructor is skipped if the
                // scan finds it too.
                if (!m_AvailableCultures.Contains(culture))
                    m_AvailableCultures.Add(culture);
            }
            
            ICultureHost cultureHost = IoC.Get<ICultureHost>();
            Value = cultureHost.Culture;
        }

        #endregion

        #region Public methods

        public void UpdateLanguage()
        {
            ICultureHost cultureHost = IoC.Get<ICultureHost>();
            cultureHost.Culture = Value;
        }

        #endregion
    }
}
