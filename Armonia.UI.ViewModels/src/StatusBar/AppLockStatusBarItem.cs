/*
 * Mirrors the shell's user-interaction lock in a status bar item and lets the item change it.
 * OnInitialize gets the shell from IoC, subscribes to its PropertyChanged and copies its current
 * lock state without notifying. After that, setting LockUserInteraction pushes the new value to
 * the shell. While an installation is deployed or a system mode is activating, the item takes the
 * shell's value back instead of pushing its own.
 */
using System;
using System.ComponentModel;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Windows.InstallSys;

namespace Armonia.UI.ViewModels.StatusBar
{
    public class AppLockStatusBarItem : StatusBarItem
    {
        private bool m_lockUserInteraction;
        private IShell m_shell;

        public bool LockUserInteraction
        {
            get => m_lockUserInteraction;
            set
            {
                if (m_lockUserInteraction == value)
                    return;

                m_lockUserInteraction = value;
                // Reads m_shell, so OnInitialize must have run first; the cast also requires the
                // registered IShell to be Shell.Shell, otherwise an InvalidCastException is
                // thrown.
                if (InstallationSystemManager.Instance.IsDeployed || ((Shell.Shell) m_shell).SystemModeManager.IsActivating)
                {
                    m_lockUserInteraction = m_shell.LockUserInteraction;
                }
                else
                { 
                    // The shell then raises PropertyChanged, which calls this setter again with
                    // the same value and stops at the equality check.
                    m_shell.LockUserInteraction = value;
                }

                NotifyOfPropertyChange(() => LockUserInteraction);
            }
        }

        public AppLockStatusBarItem(Guid? guid) : base(guid) { }

        private void m_shell_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LockUserInteraction))
            {
                LockUserInteraction = m_shell.LockUserInteraction;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_shell = IoC.Get<IShell>();
            m_shell.PropertyChanged += m_shell_PropertyChanged;
            m_lockUserInteraction = m_shell.LockUserInteraction;
        }
    }
}
