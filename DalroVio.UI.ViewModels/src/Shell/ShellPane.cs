/*
 * Single-screen counterpart of ShellConductorPane: a localizable screen whose parent may only be
 * an IShell or null. It has a Guid, an image Uri and a persistence flag exposed as
 * ISurvivable.CanSurviveDeactivation. Culture comes from the GetCurrentCulture extension rather
 * than from IoC, and a culture change raises a Culture notification.
 */
using System;
using System.Globalization;
using Caliburn.Micro;
using DalroVio.Globalization.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.UI.Shell;
using DalroVio.MVVM.Interfaces;


namespace DalroVio.UI.ViewModels.Shell
{
    public class ShellPane : LocalizableScreen, IShellPane
    {

        private Uri m_ImageUri;

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public new IShell Parent
        {
            // Holds because SetParent lets only an IShell or null through.
            get { return (IShell)base.Parent; }
            set { SetParent(value); }
        }

        public ShellPane(Guid? guid = null, bool isPersistent = false)
        {
            // Uses the given Guid or, for null, a new one. This has the same outcome as the
            // null-coalescing form used elsewhere.
            Guid = guid.HasValue ? guid.Value : Guid.NewGuid();
            IsPersistent = isPersistent;
        }

        /// <summary>
        /// Gets the Culture.
        /// </summary>
        /// <value>The Culture.</value>
        public CultureInfo Culture
        {
            get { return this.GetCurrentCulture(); }
        }

        protected override bool SetParent(object value)
        {
            // Null is allowed so the pane can be detached.
            if (value != null && !(value is IShell))
            {
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IShell)));
            }

            return base.SetParent(value);
        }

        public Uri ImageUri
        {
            get
            {
                return m_ImageUri;
            }
            set
            {
                // Uri equality compares values, so setting an equal address again raises no
                // notification.
                if (m_ImageUri != value)
                {
                    m_ImageUri = value;
                    NotifyOfPropertyChange(() => ImageUri);
                }
            }
        }

        protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
        {
            base.OnCultureChanged(oldCulture, newCulture);
            NotifyOfPropertyChange(() => Culture);
        }

        public Guid Guid { get; private set; }

        bool ISurvivable.CanSurviveDeactivation => IsPersistent;

        public bool IsPersistent { get; private set; }
    }
}
