using Armonia.Workspace.States;
using DalroVio.Entities.Components.Generic;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups
{
    /// <summary>
    /// View model for the touch panel functions popup: which controls (level, source, mute, scenes, power) the
    /// selected panels offer. A choice is written to every selected panel; the mismatch flags report a selection whose
    /// panels disagree.
    /// </summary>
    public class TouchPanelFunctionsPopup : BasePopup
    {
        #region members

        private readonly BaseWorkspaceState m_parent;
        private List<ITouchPanelEntity> m_touchPanels = new List<ITouchPanelEntity>();
        private readonly Dictionary<string, bool> m_enabled = new Dictionary<string, bool>();
        private readonly Dictionary<string, bool> m_mismatch = new Dictionary<string, bool>();

        private static readonly (string Name, Func<ITouchPanelEntity, IEditableComponent<bool>> Component)[] m_functions =
        {
            (nameof(IsLevelEnabled), x => x.Level),
            (nameof(IsSourceEnabled), x => x.Source),
            (nameof(IsMuteEnabled), x => x.Mute),
            (nameof(IsScenesEnabled), x => x.Scenes),
            (nameof(IsPowerEnabled), x => x.Power),
        };

        #endregion

        #region properties

        public bool IsLevelEnabled { get => getEnabled(nameof(IsLevelEnabled)); set => setEnabled(nameof(IsLevelEnabled), value); }
        public bool IsLevelInMismatch => getMismatch(nameof(IsLevelEnabled));

        public bool IsSourceEnabled { get => getEnabled(nameof(IsSourceEnabled)); set => setEnabled(nameof(IsSourceEnabled), value); }
        public bool IsSourceInMismatch => getMismatch(nameof(IsSourceEnabled));

        public bool IsMuteEnabled { get => getEnabled(nameof(IsMuteEnabled)); set => setEnabled(nameof(IsMuteEnabled), value); }
        public bool IsMuteInMismatch => getMismatch(nameof(IsMuteEnabled));

        public bool IsScenesEnabled { get => getEnabled(nameof(IsScenesEnabled)); set => setEnabled(nameof(IsScenesEnabled), value); }
        public bool IsScenesInMismatch => getMismatch(nameof(IsScenesEnabled));

        public bool IsPowerEnabled { get => getEnabled(nameof(IsPowerEnabled)); set => setEnabled(nameof(IsPowerEnabled), value); }
        public bool IsPowerInMismatch => getMismatch(nameof(IsPowerEnabled));

        #endregion

        #region constructor

        public TouchPanelFunctionsPopup(Workspace currentWorkspace, BaseWorkspaceState parent) : base(currentWorkspace)
        {
            m_parent = parent;
            m_parent.SelectedItemsChanged += onSelectedItemsChanged;
        }

        #endregion

        #region methods

        private static string mismatchName(string enabledName) => enabledName.Replace("Enabled", "InMismatch");

        private bool getEnabled(string name) => m_enabled.TryGetValue(name, out var value) && value;

        private bool getMismatch(string name) => m_mismatch.TryGetValue(name, out var value) && value;

        private void setEnabled(string name, bool value)
        {
            var component = m_functions.First(x => x.Name == name).Component;
            // A choice applies to every selected panel, so a disagreement no longer holds.
            m_touchPanels.ForEach(x => component(x).EditableState = value);
            update(name, value, false);
        }

        private void update(string name, bool enabled, bool mismatch)
        {
            var changed = getEnabled(name) != enabled;
            var mismatchChanged = getMismatch(name) != mismatch;
            m_enabled[name] = enabled;
            m_mismatch[name] = mismatch;
            if (changed)
                NotifyOfPropertyChange(name);
            if (mismatchChanged)
                NotifyOfPropertyChange(mismatchName(name));
        }

        private void onSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            m_touchPanels = m_parent.SelectedItems.OfType<ITouchPanelEntity>().ToList();
            if (m_touchPanels.Count == 0)
                return;

            foreach (var (name, component) in m_functions)
            {
                var first = component(m_touchPanels[0]).EditableState;
                var mismatch = m_touchPanels.Any(x => component(x).EditableState != first);
                // A disagreeing selection shows the function off until a choice is made.
                update(name, !mismatch && first, mismatch);
            }
        }

        #endregion
    }
}
