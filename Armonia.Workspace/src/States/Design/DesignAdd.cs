using Armonia.Workspace.Localization;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
using System.ComponentModel;

namespace Armonia.Workspace.States.Design
{
    /// <summary>
    /// Work mode for adding devices and assigning them: the assign buttons of the workspace read
    /// SelectionItem and SelectionMode from it, and the Name panel lets names be edited only while
    /// SelectionMode is Manual.
    /// </summary>
    /// <remarks>
    /// Its panel is the Design rubber band Add (ViewModels/RubberBand/Design/Add.cs), as for the
    /// zones and controls modes.
    /// </remarks>
    public class DesignAdd : BaseWorkspaceState, IProvideAssignItem, INotifyPropertyChanged
    {
        private object m_selectionItem;

        private AssignMode m_selectionMode;

        public override bool CanSelectWsGraphicComponents
        {
            get
            {
                return true;
            }
        }

        public override bool LockRubberBand
        {
            get
            {
                return true;
            }
        }

        public override string Name
        {
            get
            {
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Design_Add);
            }
        }

        public object SelectionItem
        {
            get
            {
                return m_selectionItem;
            }
            set
            {
                if (m_selectionItem == value)
                {
                    return;
                }
                m_selectionItem = value;
                OnPropertyChanged("SelectionItem");
            }
        }

        public AssignMode SelectionMode
        {
            get
            {
                return m_selectionMode;
            }
            set
            {
                if (m_selectionMode == value)
                {
                    return;
                }
                m_selectionMode = value;
                OnPropertyChanged("SelectionMode");
            }
        }

        public override bool ShowTopButtonBars
        {
            get
            {
                return true;
            }
        }

        public DesignAdd(Armonia.Workspace.ViewModels.Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        /// <summary>
        /// Items can be dragged only when no assignment is in progress; connection paths never.
        /// </summary>
        protected override ViewModels.RubberBand.BaseRubberBand InitializeRubberBand()
        {
            return new ViewModels.RubberBand.Design.Add(this);
        }

        public override bool CanDragItems(object itemToDrag)
        {
            return SelectionMode.Equals(AssignMode.None) && !(itemToDrag is IConnectionPathEntity);
        }

        /// <summary>
        /// Unassigning is allowed only when no assignment mode is active.
        /// </summary>
        public override bool CanUnassign()
        {
            return SelectionMode.Equals(AssignMode.None);
        }
    }
}
