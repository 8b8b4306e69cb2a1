/*
 * Top-level conductor of wizard panes that hosts an optional menu, status bar and options pane,
 * and always creates its own root-pane browser. The constructor makes the shell the parent of each
 * supplied part and conducts it with the shell, then activates the browser and listens for root
 * selection. Options panes never become active items, because ActivateItem shows them as dialogs.
 * The child list is the conducted panes followed by the options pane.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using DalroVio.UI.Menu;
using Caliburn.Micro;
using DalroVio.Globalization.Interfaces;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.InformationItem;
using DalroVio.UI.NotificationItem;
using DalroVio.UI.Options;
using DalroVio.UI.Shell;
using DalroVio.UI.StatusBar;
using DalroVio.UI.WizardShell;
using System.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Controls.Interfaces;

namespace DalroVio.UI.ViewModels.Shell
{
    public partial class Shell : LocalizableConductor<IWizardShellPane>.Collection.TwoWaySequential, IShell, IHaveImageResource, IMenageInfo
    {
        private Uri m_ImageUri;
        /// <summary>
        /// Set to false by the first OnActivate.
        /// </summary>
        private bool m_IsFirstActivation = true;

        /// <summary>
        /// Gets the StatusBar.
        /// </summary>
        /// <value>The StatusBar.</value>
        public IStatusBar StatusBar { get; private set; }

        /// <summary>
        /// Gets the Menu.
        /// </summary>
        /// <value>The Menu.</value>
        public IMenu Menu { get; private set; }

        /// <summary>
        /// Gets the Options.
        /// </summary>
        /// <value>The Options.</value>
        public IOptionsPane OptionsPane { get; private set; }

        /// <summary>
        /// Gets the browser.
        /// </summary>
        /// <value>The browser.</value>
        public RootShellPaneBrowser Browser { get; private set; }

        public Shell(IMenu menu, IStatusBar statusBar, IOptionsPane optionsPane)
        {
            // menu
            Menu = menu;
            // Each part is optional; a null one is simply left out.
            if (Menu != null)
            {
                Menu.Parent = this;
                Menu.TryConductWith(this);
            }

            // status bar
            StatusBar = statusBar;
            if (StatusBar != null)
            {
                StatusBar.Parent = this;
                StatusBar.TryConductWith(this);
            }

            // Options Pane
            OptionsPane = optionsPane;
            if (OptionsPane != null)
            {
                OptionsPane.Parent = this;
                OptionsPane.ConductWith(this);
            }

            Browser = new RootShellPaneBrowser();
            // Activated before the SelectedRootChanged subscription below, so a selection change
            // made during activation does not reach the handler.
            ActivateItem(Browser);
            Browser.SelectedRootChanged += OnBrowserSelectedRootChanged;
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

        /// <summary>
        /// Resolves IShell from the IoC container on every read, which need not be this instance.
        /// </summary>
        public static IShell Istance
        {
            get { return IoC.Get<IShell>(); }
        }

        public ILoggedUserProvider LoggedUserProvider
        {
            get { return IoC.Get<ILoggedUserProvider>(); }
        }

        public void SelectRoot(object data)
        {
            // data must be a RootShellPane or the cast throws. The selected root is then passed to
            // JumpToItem.
            Browser.SelectedRoot = (RootShellPane)data;
            JumpToItem(Browser.SelectedRoot);
        }

        public void UpdateInfo(string info)
        {
            // Takes the same path as HighligtedItemChanged: the text becomes Description.
            HighligtedItemChanged(info);
        }

        public void HighligtedItemChanged(string description)
        {
            Description = description;
            NotifyOfPropertyChange(() => Description);
        }

        public override void ActivateItem(IWizardShellPane item)
        {
            // An options pane opens as a dialog through IWindowManagerEx instead of becoming the
            // conductor's active item.
            if (item is IOptionsPane)
            {
                IoC.Get<IWindowManagerEx>().ShowDialog(item);
            }
            else
            {
                base.ActivateItem(item);
            }
        }

        protected override IEnumerable<IWizardShellPane> GetChildren()
        {
            foreach (var i in GetBaseChildren())
            {
                yield return i;
            }

            // Appended after the base children. It yields null when the constructor got no options
            // pane.
            yield return OptionsPane;
        }

        private IEnumerable<IWizardShellPane> GetBaseChildren()
        {
            // Lets the iterator above reach the base implementation through an ordinary method
            // call.
            return base.GetChildren();
        }

        protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
        {
            base.OnCultureChanged(oldCulture, newCulture);
            // Culture is computed from the current culture, so listeners are told to re-read it.
            NotifyOfPropertyChange(() => Culture);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            if (m_IsFirstActivation)
            {
                m_IsFirstActivation = false;
            }
        }
    }
}
