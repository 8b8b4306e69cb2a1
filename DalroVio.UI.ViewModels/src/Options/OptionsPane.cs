/*
 * Options pane conducting option groups with one active at a time. It is created persistent, so it
 * survives deactivation. As a wizard pane it is always necessary, its move hooks do nothing, and
 * it names no next or back pane.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using DalroVio.UI.Options;
using DalroVio.UI.ViewModels.Shell;
using DalroVio.UI.Shell;
using DalroVio.UI.WizardShell;

namespace DalroVio.UI.ViewModels.Options
{
    public class OptionsPane : ShellConductorPane<IOptionItemGroup>, IOptionsPane
    {
        public BindableCollection<IOptionItemGroup> Groups
        {
            // Same collection as the conductor's Items, so changes made here change the conducted
            // items.
            get { return Items; }
        }

        public OptionsPane(Guid? guid = null) : base(guid, true)
        {
        }

        public List<IWizardShellPane> Childrens
        {
            get; private set;
        }

        public bool IsNecessary()
        {
            return true;
        }

        public virtual void OnMovingBack()
        {

        }

        public virtual void OnMovingNext()
        {

        }

        public IWizardShellPane GetNextMoveWizardPane()
        {
            return null;
        }

        public IWizardShellPane GetBackMoveWizardPane()
        {
            return null;
        }
    }
}
