/*
 * Lists touch panels under a leading "clear zone assignment" entry and, on proceed, makes every
 * panel's zones and subzones match the chosen one. The list and Proceed share the name-sorted
 * panel sequence, and SelectedTouchPanel holds either a panel or the clear entry. Proceed copies
 * the chosen panel's assignments to all panels, or clears them all, then closes the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;
using Armonia.UI.Views.Localization;
using DalroVio.Globalization;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;

namespace Armonia.Workspace.ViewModels
{
	/// <summary>
	/// ViewModel of the dialog used to align the zones and subzones of mismatched touch panels
	/// </summary>
    public class TouchPanelZonesMismatch : LocalizableScreen
	{
        #region Private Fields

		object m_selectedTouchPanel;
		readonly IEnumerable<ITouchPanelEntity> m_touchPanels;

        #endregion

        #region Public Properties

        public IEnumerable<object> TouchPanels
		{
			get
			{
                // The clear entry always comes first, ahead of the panels.
                var result = new List<object> { new Lookup<string>(LocalizationManager.GetResource<string>(TextKeysArmoniaViews.ClearZoneAssignment)) };
				result.AddRange(m_touchPanels);
				return result;
			}
		}

		public object SelectedTouchPanel
		{
			get{ return m_selectedTouchPanel; }
			set
			{
				if(m_selectedTouchPanel == value)
					return;

				m_selectedTouchPanel = value;
                NotifyOfPropertyChange(() => SelectedTouchPanel);
			}
		}

        public string Title
        {
            get
            {
                return "Touch panels mismatched";
            }
        }
		#endregion

		#region Construcors

        public TouchPanelZonesMismatch(IEnumerable<ITouchPanelEntity> touchPanels)
		{
			// OrderBy is deferred, so the name sort runs again each time the panels are
			// enumerated.
			m_touchPanels = touchPanels.OrderBy(x => x.Name);
		}

		#endregion

		#region Public Methods

		public void Close()
		{
            // An inactive screen returns early, and a failure while closing is logged rather than
            // thrown.
            if (!IsActive)
				return;

			try
			{
				TryClose();
			}
			catch (Exception ex)
			{
                LogManager.WriteError(ex.GetLogMessage("Can't close touch panel zones mismatch"));
			}
		}

		public void Proceed()
		{
            if (SelectedTouchPanel is ITouchPanelEntity)
            {
                var selectedPanel = SelectedTouchPanel as ITouchPanelEntity;
                // Both are taken as lists before the loop, since the loop also clears the selected
                // panel itself.
                var selectedZones = selectedPanel.ControlledZones.ToList();
                var selectedSubZones = selectedPanel.ControlledSubZones.ToList();

                m_touchPanels.ForEach(x =>
                {
                    x.ClearControlledZones();
                    x.AddControlledZone(selectedZones);
                    x.ClearControlledSubZones();
                    x.AddControlledSubZone(selectedSubZones);
                });
            }
            else
                m_touchPanels.ForEach(x =>
                {
                    x.ClearControlledZones();
                    x.ClearControlledSubZones();
                });
		
            Close();
		}

		#endregion
	}
}
