/*
 * Hosts a device's system information tabs as child item view models and mirrors the general tab's
 * Standby flag. When a model is assigned, CreateItems rebuilds the tab list. The general and
 * network tabs are always added; the Dante, AES67, energy save, audio file and power config tabs
 * are added only when the device model implements the matching interface. SelectedIndexTab
 * deactivates the old tab and activates the new one by its position in that list. The Standby
 * subscription on the general item is added in CreateItems and OnActivate and removed in
 * OnDeactivate and OnItemRemoved.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Globalization;
using Text = DalroVio.Audio.Models.Flexa.Localization.TextKeys;
using AudioResources = DalroVio.Audio.Models.Flexa.Resources.Resources;
using System;
using System.ComponentModel;
using DalroVio.Audio.Protocols.Flexa;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class SystemInfoViewModel : EntityViewModelBase, IFlexaTabViewModel
    {
        int m_selectedIndexTab;
        bool m_StandBy;
        public bool IsInAlarm
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// An index into Items. For an index outside Items, ElementAtOrDefault returns null and no
        /// tab is deactivated or activated, but the value is still stored and announced.
        /// </summary>
        public int SelectedIndexTab
        {
            get { return m_selectedIndexTab; }
            set
            {
                if (m_selectedIndexTab != value)
                {
                    // The outgoing tab is deactivated before the index changes, and the incoming
                    // tab is activated only after it has been stored and announced.
                    if (Items.ElementAtOrDefault(m_selectedIndexTab) is IDeactivate)
                        ((IDeactivate)Items.ElementAt(m_selectedIndexTab)).Deactivate(false);

                    m_selectedIndexTab = value;
                    NotifyOfPropertyChange("SelectedIndexTab");

                    if (Items.ElementAtOrDefault(m_selectedIndexTab) is IActivate)
                        ((IActivate)Items.ElementAt(m_selectedIndexTab)).Activate();
                }
            }
        }

        public object DisplayImage { get { return AudioResources.BRUSH_SpkConfigTab; } }

        public string Description { get { return LocalizationManager.GetResource<string>(Text.Instance.Options); } }

        public bool Standby
        {
            get => m_StandBy;
            set
            {
                if (value != m_StandBy)
                {
                    m_StandBy = value;
                    NotifyOfPropertyChange(() => Standby);
                }
            }
        }
        public SystemInfoViewModel()
        {
            // m_selectedIndexTab already starts at 0, so this assignment does not pass the
            // inequality check in the setter and activates nothing.
            SelectedIndexTab = 0;
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            CreateItems();
        }

        void CreateItems()
        {
            // Clearing first makes a reassigned model rebuild the list instead of appending a
            // second set of tabs.
            ClearItems();

            var systemInfoGeneralViewmodelItem = new BaseViewModel.Item<SystemInfoGeneralViewModel>
            {
                Description = SystemInfoGeneralViewModel.Description,
                Model = (IViewModelable)Model,
            };
            // Copies the current Standby value once. Later changes arrive through the handler
            // subscribed on the next line.
            Standby = ((SystemInfoGeneralViewModel)systemInfoGeneralViewmodelItem.ViewModel).Standby;
            systemInfoGeneralViewmodelItem.PropertyChanged += OnSystemInfoGeneralViewModelPropertyChanged;

            AddItem(systemInfoGeneralViewmodelItem);

            AddItem(new BaseViewModel.Item<SystemInfoNetworkConfigViewModel>
            {
                Description = LocalizationManager.GetResource<string>(Text.Instance.Network),
                Model = (IViewModelable)Model,
            });

            // Either Dante interface is enough to add the Dante tab.
            if (Model.Model is ISupportDanteSettings || Model.Model is ISupportDanteRoute)
                AddItem(new BaseViewModel.Item<SystemInfoDanteSettingsViewModel>
                {
                    Description = LocalizationManager.GetResource<string>(Text.Instance.DanteSettings),
                    Model = (IViewModelable)Model,
                });               

            // The AES67 tab reuses the Dante settings view model type with a different label. A
            // device implementing both Dante and AES67 interfaces gets two tabs of that type.
            if (Model.Model is ISupportAES67Settings)
                AddItem(new BaseViewModel.Item<SystemInfoDanteSettingsViewModel>
                {
                    Description = LocalizationManager.GetResource<string>(Text.Instance.AES67Settings),
                    Model = (IViewModelable)Model,
                });

            if (Model.Model is ISupportEnergySave)
                AddItem(new BaseViewModel.Item<SystemInfoEnergySaveViewModel>
                {
                    Description = LocalizationManager.GetResource<string>(Text.Instance.EnergySave),
                    Model = (IViewModelable)Model,
                });
            if (Model.Model is ISupportAudioFileManagement)
                AddItem(new BaseViewModel.Item<SystemInfoAudioFileViewModel>
                {
                    Description = LocalizationManager.GetResource<string>(Text.Instance.Management),
                    Model = (IViewModelable)Model,
                });

            if (Model.Model is ISupportPowerConfig)
                AddItem(new BaseViewModel.Item<SystemInfoPowerConfigViewModel>
                {
                    Description = LocalizationManager.GetResource<string>(Text.Instance.PowerConfig),
                    Model = (IViewModelable)Model,
                });

            // Raised once after every item is added, so bindings re-read the complete list.
            NotifyOfPropertyChange(nameof(Items));
        }

        /// <summary>
        /// Drops the Standby handler when the general item leaves Items, so a removed item no
        /// longer writes Standby.
        /// </summary>
        protected override void OnItemRemoved(object item)
        {
            if (item is BaseViewModel.Item<SystemInfoGeneralViewModel> systemInfoGeneralViewmodelItem)
                systemInfoGeneralViewmodelItem.PropertyChanged -= OnSystemInfoGeneralViewModelPropertyChanged;

            base.OnItemRemoved(item);
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Restores the Standby subscription dropped on deactivation and refreshes the value.
            foreach (var systemInfoGeneralViewmodelItem in Items.OfType<BaseViewModel.Item<SystemInfoGeneralViewModel>>())
            {
                // Removing before adding keeps the handler from being attached twice when
                // CreateItems has already subscribed it.
                systemInfoGeneralViewmodelItem.PropertyChanged -= OnSystemInfoGeneralViewModelPropertyChanged;
                systemInfoGeneralViewmodelItem.PropertyChanged += OnSystemInfoGeneralViewModelPropertyChanged;
                Standby = ((SystemInfoGeneralViewModel)systemInfoGeneralViewmodelItem.ViewModel).Standby;
            }
        }

        protected override void OnDeactivate(bool close)
        {
            // Also drops the Standby subscription on deactivation. The subscription is restored
            // in OnActivate.
            foreach (var systemInfoGeneralViewmodelItem in Items.OfType<BaseViewModel.Item<SystemInfoGeneralViewModel>>())
                systemInfoGeneralViewmodelItem.PropertyChanged -= OnSystemInfoGeneralViewModelPropertyChanged;

            base.OnDeactivate(close);
        }

        /// <summary>
        /// Copies Standby only when the event names Standby and its sender is the general item
        /// holding a general view model. Any other sender or property is ignored.
        /// </summary>
        private void OnSystemInfoGeneralViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Standby"))
            {
                if (sender is BaseViewModel.Item<SystemInfoGeneralViewModel> systemInfoGeneralViewModelItem)
                {
                    if (systemInfoGeneralViewModelItem.ViewModel is SystemInfoGeneralViewModel systemInfoGeneralViewModel)
                    {
                        Standby = systemInfoGeneralViewModel.Standby;
                    }
                }
            }
        }
    }
}
