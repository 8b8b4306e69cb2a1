/*
 * Builds a ribbon item that shows whether a shell pane is active and toggles it. Weak event
 * registrations on the pane's Activated and Deactivated events re-raise IsPaneActive. The pane is
 * reached only through the activation token's Source, so Pane and IsPaneActive fall back to null
 * and false once that source no longer yields a pane. ToggleActivation asks the pane's parent
 * conductor to activate or deactivate it, or drops both registrations when the pane is gone.
 */
using System;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Interfaces;

namespace Armonia.UI.ViewModels.Ribbon
{
    public class ShellPaneActivationRibbonItem : QuickableRibbonItem
    {
        private WeakEventHandlerToken m_ActivatedToken;
        private WeakEventHandlerToken m_DeactivatedToken;
        private bool m_isEnabled;

        #region PROPERTIES

        public bool IsPaneActive
        {
            get
            {
                // Reads the field once into a local because ToggleActivation may set it to null,
                // so the check and the use see the same token.
                var paneActivatedToken = m_ActivatedToken;
                if (paneActivatedToken != null)
                {
                    var shellPane = paneActivatedToken.Source as IShellPane;
                    if (shellPane != null)
                        return shellPane.IsActive;
                }

                return false;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }
            set
            {
                if (m_isEnabled != value)
                {
                    m_isEnabled = value;
                    NotifyOfPropertyChange(() => IsEnabled);
                }
            }
        }

        public IShellPane Pane
        {
            get
            {
                var paneActivatedToken = m_ActivatedToken;
                if (paneActivatedToken != null)
                    return (paneActivatedToken.Source as IShellPane);
                else
                    return null;
            }
        }

        #endregion

        #region CONSTRUCTOR

        public ShellPaneActivationRibbonItem(IShellPane pane)
            : base(pane.Guid)
        {
            m_ActivatedToken = WeakEventHandler<ActivationEventArgs>.Register<IShellPane, ShellPaneActivationRibbonItem>(
                pane,
                this,
                (s, h) => s.Activated += h,
                (s, h) => s.Activated -= h,
                (l, s, e) => l.NotifyOfPropertyChange(() => l.IsPaneActive),
                true);

            m_DeactivatedToken = WeakEventHandler<DeactivationEventArgs>.Register<IShellPane, ShellPaneActivationRibbonItem>(
                pane,
                this,
                (s, h) => s.Deactivated += h,
                (s, h) => s.Deactivated -= h,
                (l, s, e) => l.NotifyOfPropertyChange(() => l.IsPaneActive),
                true);

            // m_isEnabled starts false, so this assignment goes through the setter and raises an
            // IsEnabled notification.
            IsEnabled = true;
        }

        #endregion

        #region PUBLIC METHODS

        public void ToggleActivation()
        {
            var paneActivatedToken = m_ActivatedToken;
            if (paneActivatedToken != null)
            {
                var pane = paneActivatedToken.Source as IShellPane;
                if (pane != null)
                {
                    if (pane.IsActive)
                        DeactivatePane(pane);
                    else
                        ActivatePane(pane);
                }
                else
                {
                    // When Source no longer yields a pane, both registrations are removed and both
                    // tokens cleared, so later calls do nothing and Pane stays null.
                    paneActivatedToken.Deregister();
                    WeakEventHandlerToken paneDeactivatedToken;
                    if ((paneDeactivatedToken = m_DeactivatedToken) != null)
                        paneDeactivatedToken.Deregister();
                    m_ActivatedToken = m_DeactivatedToken = null;
                }}
        }

        private static void DeactivatePane(IShellPane pane)
        {
            pane.Parent.DeactivateItem(pane, true);
        }

        private static void ActivatePane(IShellPane pane)
        {
            pane.Parent.ActivateItem(pane, true);
        }

        #endregion
    }
}
