/*
 * A search dialog that lists Dante device names, or the transmit channel names of one device,
 * narrowed by search text and an exclusion list. Init must run first: it stores the mode and
 * names, subscribes to device and channel events and fills the list. Those events and each
 * SearchFilter change rebuild the list through updateItemsList. The chosen name ends up in Result,
 * which the cancel path clears, and leaving the dialog detaches the handlers and removes the shell
 * blur.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DalroVio.MVVM.Windows;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Localization;
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.Windows.Input;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Models;

namespace Armonia.UI.ViewModels.Workspace
{
    [Export(typeof(IEntitySourceFinder))]
    public class EntitySourceFinder : LocalizableScreen, IEntitySourceFinder
    {
        /// <summary>
        /// This is exported to MEF as a CreateEntitySourceFinder delegate, and each call resolves
        /// IEntitySourceFinder from the IoC container.
        /// </summary>
        [Export(typeof(CreateEntitySourceFinder))]
        private static IEntitySourceFinder createEntitySourceFinder()
        {
            return IoC.Get<IEntitySourceFinder>();
        }

        /// <summary>
        /// These names are hidden from the list. Init sets them, and updateItemsList checks every
        /// name it receives against them.
        /// </summary>
        private IEnumerable<string> m_excludedItems;

        private EntitySourceFinderMode m_mode;
        private string m_searchFilter;
        private string m_selectedItem;
        /// <summary>
        /// This name stays visible even when it is excluded, and it is the first candidate for the
        /// initial selection.
        /// </summary>
        private string m_selectedName;
        private string m_selectedParentName;

        #region Public properties

        public string Result { get; private set; }

        public BindableCollection<string> Items { get; set; }

        public string SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                if (m_selectedItem == value)
                    return;

                m_selectedItem = value;
                // Result only takes non-null values here, so clearing the list selection does not
                // lose the last chosen name.
                if (value != null)
                    Result = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        public string SearchFilter
        {
            get { return m_searchFilter; }
            set
            {
                if (m_searchFilter == value)
                    return;

                m_searchFilter = value;
                updateItemsList();
                NotifyOfPropertyChange(() => SearchFilter);
            }
        }

        public EntitySourceFinderMode Mode
        {
            get { return m_mode; }
            set
            {
                if (m_mode == value)
                    return;

                m_mode = value;
                NotifyOfPropertyChange(() => Mode);
            }
        }
        #endregion
        #region Commands

        public IDelegateCommand Close { get; private set; }

        public IDelegateCommand ChooseCloseClickCommand { get; private set; }
        public IDelegateCommand ItemDoubleClickCommand { get; private set; }
        #endregion

        public EntitySourceFinder()
        {
            DisplayName = "Search";

            Close = new DelegateCommand(CloseEntitySourceFinder);
            ChooseCloseClickCommand = new DelegateCommand(ChooseCloseClick);
            ItemDoubleClickCommand = new DelegateCommand(ItemsDoubleClick);

            Items = new BindableCollection<string>();
        }

        #region Events
        private void device_ChannelRemoved(object sender, DalroVio.Wrapper.Audinate.Events.ValueEventArgs<BaseChannel> eventArgs)
        {
            updateItemsList();
        }

        private void device_ChannelAdded(object sender, DalroVio.Wrapper.Audinate.Events.ValueEventArgs<BaseChannel> eventArgs)
        {
            updateItemsList();
        }

        /// <summary>
        /// Handlers are detached from every removed device, but the list is rebuilt only when it
        /// shows the channels of that same device.
        /// </summary>
        private void DanteApiManager_DanteDeviceRemoved(object sender, DalroVio.Wrapper.Audinate.Events.ValueEventArgs<DanteDevice> eventargs)
        {
            var device = eventargs.Value;
            device.ChannelAdded -= device_ChannelAdded;
            device.ChannelRemoved -= device_ChannelRemoved;
            if (Mode == EntitySourceFinderMode.TxChannels && device.Name == m_selectedParentName)
                updateItemsList();
        }

        // Update TX Channels if the device is selected and register the TX channels collection changed event
        private void DanteApiManager_DanteDeviceAdded(object sender, DalroVio.Wrapper.Audinate.Events.ValueEventArgs<DanteDevice> eventArgs)
        {
            // Removing a handler before adding it keeps a single subscription if the parent device
            // is reported again. Every other added device still rebuilds the list.
            if (Mode == EntitySourceFinderMode.TxChannels && eventArgs.Value.Name == m_selectedParentName)
            {
                eventArgs.Value.ChannelAdded -= device_ChannelAdded;
                eventArgs.Value.ChannelAdded += device_ChannelAdded;
                eventArgs.Value.ChannelRemoved -= device_ChannelRemoved;
                eventArgs.Value.ChannelRemoved += device_ChannelRemoved;
                updateItemsList();
                return;
            }

            updateItemsList();
        }


        public void ListBoxItemsOnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview event handled stops it before the list handles it, so a right
            // click does not change the selection.
            e.Handled = true;
        }

        #endregion

        /// <summary>
        /// This queries names for the current mode with the search text passed through, replaces
        /// the list contents and puts back the earlier selection. A mode other than Devices or
        /// TxChannels gives an empty list.
        /// </summary>
        private void updateItemsList()
        {
            var oldSelectedItem = SelectedItem;
            IEnumerable<string> items;
            switch (m_mode)
            {
                case EntitySourceFinderMode.Devices:
                    items = DanteApiManager.Instance.GetDevicesName(m_searchFilter);
                    break;
                case EntitySourceFinderMode.TxChannels:
                    items = DanteApiManager.Instance.GetTxChannelsNameOfDevice(m_selectedParentName, m_searchFilter);
                    break;
                default:
                    items = Enumerable.Empty<string>();
                    break;
            }

            Items.Clear();
            // An excluded name is kept when it equals the selected name. With excluded A and B and
            // selected name B, the names A, B, C become B, C.
            Items.AddRange(items.
                Where(tx => tx.Equals(m_selectedName) || !m_excludedItems.Contains(tx)));
            if (oldSelectedItem == null) return;
            SelectedItem = oldSelectedItem;
        }

        #region Base class override

        protected override void OnActivate()
        {
            base.OnActivate();

            // OnDeactivate turns the blur off again.
            IoC.Get<IShell>().ShowBlur = true;
        }

        protected override void OnDeactivate(bool close)
        {
            // This detaches the same handlers as CloseEntitySourceFinder, so events stop even when
            // the dialog is deactivated some other way.
            DanteApiManager.Instance.DanteDeviceAdded -= DanteApiManager_DanteDeviceAdded;
            DanteApiManager.Instance.DanteDeviceRemoved -= DanteApiManager_DanteDeviceRemoved;

            // Only the current parent device is looked up. A device already removed had its
            // handlers detached in DanteApiManager_DanteDeviceRemoved.
            var d = DanteApiManager.Instance.Devices.FirstOrDefault(x => x.Name == m_selectedParentName);
            if (d != null)
            {
                d.ChannelAdded -= device_ChannelAdded;
                d.ChannelRemoved -= device_ChannelRemoved;
            }

            IoC.Get<IShell>().ShowBlur = false;

            base.OnDeactivate(close);
        }
        #endregion

        public void ChooseCloseClick()
        {
            CloseEntitySourceFinder(false);
        }

        public void CloseEntitySourceFinder()
        {
            CloseEntitySourceFinder(true);
        }

        public void CloseEntitySourceFinder(bool skipSelection)
        {
            if (!IsActive) return;


            DanteApiManager.Instance.DanteDeviceAdded -= DanteApiManager_DanteDeviceAdded;
            DanteApiManager.Instance.DanteDeviceRemoved -= DanteApiManager_DanteDeviceRemoved;

            var d = DanteApiManager.Instance.Devices.FirstOrDefault(x => x.Name == m_selectedParentName);
            if (d != null)
            {
                d.ChannelAdded -= device_ChannelAdded;
                d.ChannelRemoved -= device_ChannelRemoved;
            }

            // Clearing the search text rebuilds the list once more before it is emptied. Setting
            // SelectedItem to null leaves Result alone, so only skipSelection decides whether the
            // chosen name survives.
            SearchFilter = string.Empty;
            Items.Clear();
            SelectedItem = null;

            // The Close command passes true, which gives a null Result for a cancelled dialog. The
            // choose button and a double click pass false and keep the name.
            if (skipSelection) Result = null;

            try
            {
                TryClose();
            }
            catch (Exception ex)
            {
                IoC.Get<ILogService>().WriteError(ex.GetLogMessage("Can't close entity source finder"));
            }
        }

        public void ItemsDoubleClick()
        {
            CloseEntitySourceFinder(false);
        }

        public void Init(EntitySourceFinderMode mode, IEnumerable<string> excludedItems, string selectedName, string selectedParentName)
        {
            Mode = mode;
            m_excludedItems = excludedItems;
            m_selectedName = selectedName;
            m_selectedParentName = selectedParentName;



            // Removing each handler before adding it keeps exactly one subscription when Init is
            // called again on the same instance.
            DanteApiManager.Instance.DanteDeviceAdded -= DanteApiManager_DanteDeviceAdded;
            DanteApiManager.Instance.DanteDeviceAdded += DanteApiManager_DanteDeviceAdded;
            DanteApiManager.Instance.DanteDeviceRemoved -= DanteApiManager_DanteDeviceRemoved;
            DanteApiManager.Instance.DanteDeviceRemoved += DanteApiManager_DanteDeviceRemoved;

            switch (m_mode)
            {
                case EntitySourceFinderMode.TxChannels:

                    // Channel events are watched only on the parent device found now. If it is
                    // absent, DanteApiManager_DanteDeviceAdded subscribes when it appears.
                    var dev = DanteApiManager.Instance.Devices.FirstOrDefault(x => x.Name == m_selectedParentName);
                    if (dev != null)
                    {
                        dev.ChannelAdded -= device_ChannelAdded;
                        dev.ChannelAdded += device_ChannelAdded;
                        dev.ChannelRemoved -= device_ChannelRemoved;
                        dev.ChannelRemoved += device_ChannelRemoved;
                    }
                    break;
            }

            // The initial selection is the exact name, or else the first name that contains it,
            // ignoring case. For "mic" with the list "Stage Mic 1", "Mic", the exact test fails on
            // case and "Stage Mic 1" is chosen. selectedName must not be null when the list has
            // entries, because the fallback calls ToLower on it.
            updateItemsList();

            //Select the device in the list
            SelectedItem = Items.FirstOrDefault(i => i.Equals(selectedName))
                           ?? Items.FirstOrDefault(i => i.ToLower().Contains(selectedName.ToLower()));

        }
    }
}
