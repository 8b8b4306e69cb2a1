using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.ViewModels.WizardShell;
using DalroVio.UI.WizardShell;

namespace DalroVio.UI.ViewModels.Shell
{
    /// <summary>
    /// Represent an <c>IShellPane</c> that can contains the full UI.
    /// </summary>
    public abstract class RootShellPane : WizardShellPane
    {
        protected Shell shell;

        /// <summary>
        /// Init runs in the constructor and again whenever the parent of this pane changes.
        /// </summary>
        public RootShellPane(Guid? guid = null) : base(guid)
        {
            Init();
            if (this is System.ComponentModel.INotifyPropertyChanged notifier)
                notifier.PropertyChanged += (s, e) => { if (e.PropertyName == "Parent") Init(); };

            // A root pane is its own root.
            m_Root = this;
        }

        private void Init()
        {
            shell = this.FindParents<Shell>().FirstOrDefault();
        }

        public virtual IEnumerable<IWizardShellPane> GetPanes()
        {
            yield break;
        }
    }
}
