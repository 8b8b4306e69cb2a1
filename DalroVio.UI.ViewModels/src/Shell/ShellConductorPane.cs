/*
 * Shell pane that is itself a conductor of T items, with one active at a time. Its parent may only
 * be an IShell or null, and its Guid is the one given or a new one. IsPersistent is fixed at
 * construction and answers ISurvivable.CanSurviveDeactivation. Culture is read from the
 * ICultureHost in IoC on every access and re-announced when the culture changes.
 */
using System;
using System.Globalization;
using Caliburn.Micro;
using DalroVio.Globalization.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.UI.Shell;

namespace DalroVio.UI.ViewModels.Shell
{
    public class ShellConductorPane<T> : LocalizableConductor<T>.Collection.OneActive, IShellPane
    {
        private Uri m_ImageUri;

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public new IShell Parent
        {
            // The cast matches what SetParent allows: an IShell or null.
            get { return (IShell)base.Parent; }
            set { SetParent(value); }
        }

        public ShellConductorPane(Guid? guid = null, bool isPersistent = false)
        {
            Guid = guid ?? Guid.NewGuid();
            IsPersistent = isPersistent;
        }

        /// <summary>
        /// Gets the Culture.
        /// </summary>
        /// <value>The Culture.</value>
        public CultureInfo Culture
        {
            get { return IoC.Get<ICultureHost>().Culture; }
        }

        protected override bool SetParent(object value)
        {
            // Any other parent type throws before the base stores it.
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

        /// <summary>
        /// Explicit implementation, visible only through ISurvivable and always equal to
        /// IsPersistent.
        /// </summary>
        bool ISurvivable.CanSurviveDeactivation => IsPersistent;

        public bool IsPersistent { get; private set; }
    }
}
