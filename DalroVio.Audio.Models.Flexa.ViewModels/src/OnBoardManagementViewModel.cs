/*
 * Builds the tab list for an on-board memory page: a presets tab when the device model can handle
 * active speaker presets, then the father's displayed features. The list is rebuilt when the model
 * is assigned, when the father changes, when the father reports a new DisplayedFeatures value, and
 * when that collection changes.
 */
#region Using Directives

using Caliburn.Micro;

using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Globalization;
using DalroVio.MVVM;

using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	public class OnBoardManagementViewModel : EntityViewModelBase, IFlexaTabViewModel
	{
		#region Private Fields

		private FlexaViewModel m_father;
		private int m_selectedTabIndex;
		private bool m_userCanAccess;

		#endregion Private Fields

		#region Public Properties

		public FlexaViewModel Father
		{
			get { return m_father; }
			set
			{
				if (m_father == value)
					return;

				// Detaching from the previous father stops its events from rebuilding these tabs
				// after it has been replaced.
				if (m_father != null)
				{
					m_father.PropertyChanged -= m_father_PropertyChanged;
					m_father.DisplayedFeatures.CollectionChanged -= DisplayedFeatures_CollectionChanged;
				}

				m_father = value;

				if (m_father != null)
				{
					m_father.PropertyChanged += m_father_PropertyChanged;
					m_father.DisplayedFeatures.CollectionChanged += DisplayedFeatures_CollectionChanged;
				}

				initializeTabs();

				NotifyOfPropertyChange(() => Father);
			}
		}

		public string Description
		{
			get { return LocalizationManager.GetResource<string>(TextKeysFlexa.OnBoardMemory); }
		}

		public bool IsInAlarm
		{
			get { return false; }
		}

		public int SelectedTabIndex
		{
			get { return m_selectedTabIndex; }
			set
			{
				if (m_selectedTabIndex == value)
					return;

				m_selectedTabIndex = value;

				NotifyOfPropertyChange(() => SelectedTabIndex);
			}
		}

		public bool UserCanAccess
		{
			get { return m_userCanAccess; }
			set
			{
				if (m_userCanAccess == value)
					return;

				m_userCanAccess = value;

				NotifyOfPropertyChange(() => UserCanAccess);
			}
		}

		public BindableCollection<object> Tabs { get; private set; }

		#endregion Public Properties

		#region Private Methods

		private void m_father_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Other property changes on the father are ignored.
			if (e.PropertyName == nameof(FlexaViewModel.DisplayedFeatures))
				initializeTabs();
		}

		private void DisplayedFeatures_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			initializeTabs();
		}

		private void initializeTabs()
		{
			// Access is denied only for an active speaker whose inner model has an empty
			// ManufacturerId.
			UserCanAccess = !(Model is IActiveSpeaker) || Model.Model.ManufacturerId != "";

			// A negative index, such as -1 when nothing is selected, is lifted to 0 before it is
			// reapplied.
			var currentIndex = Math.Max(0, SelectedTabIndex);

			// Notifications are paused while clearing and refilling, and Refresh then raises one
			// reset, so bound views redraw once instead of once per item.
			Tabs.IsNotifying = false;
			Tabs.Clear();

			if (Model.Model is ICanHandleActiveSpeakersPresets speakerFile)
			{
				OnBoardFpspkViewModel newTab = ViewModelManager.GetViewModel<OnBoardFpspkViewModel>(Model);
				if (newTab != null)
					Tabs.Add(newTab);
			}

			if (Father != null)
				Tabs.AddRange(Father.DisplayedFeatures);

			Tabs.IsNotifying = true;
			Tabs.Refresh();

			// Clamps the restored index to the last tab; e.g. index 5 with 3 tabs becomes 2.
			SelectedTabIndex = Math.Min(currentIndex, Tabs.Count - 1);
		}

		#endregion Private Methods

		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			// Tabs is created here, before the first build, because initializeTabs clears and
			// fills it.
			Tabs = new BindableCollection<object>();
			initializeTabs();
		}
	}
}
