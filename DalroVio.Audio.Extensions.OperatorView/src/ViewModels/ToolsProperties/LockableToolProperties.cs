/*
 * Shows and sets the lock state of the selected lockable tools. Setup reads their states, and the
 * IsLocked setter writes one state to all of them.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class LockableToolProperties : GenericToolProperties, IConfigure<IAmLockable>
    {
        public IEnumerable<IAmLockable> AssegnableTool => SelectedTools.Select(s => s);

        private bool m_isLocked;


        /// <summary>
        /// Setting this locks or unlocks every selected tool, and after that they all agree, so
        /// AllEquals becomes true.
        /// </summary>
        public bool IsLocked { get => m_isLocked; set { m_isLocked = value; AssegnableTool.ForEach(f => f.IsLocked = value); AllEquals = true; NotifyOfPropertyChange(() => IsLocked); } }


        public bool AllEquals { get => _allEquals; set { _allEquals = value; NotifyOfPropertyChange(() => AllEquals); } }


        private bool _allEquals;


        public override void Setup()
        {
            // When the tools disagree, IsLocked keeps its previous value and no tool is touched.
            AllEquals = AssegnableTool.Select(s => s.IsLocked).AllTheSame();

            if(AllEquals)
            {
                IsLocked = AssegnableTool.First().IsLocked;
            }
        }

    }
}
