/*
 * Shows which power inputs are active on a device and lets the user toggle the power redundancy
 * warning. On model assignment the link, USB-C, PoE and warning values are copied from the entity,
 * and handlers are attached to the three components. After that each handler refreshes only its
 * own property, while link activity follows the entity's own change events. DisposeComponents
 * detaches the three handlers.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Entities.Components.Base;
using System.ComponentModel;

namespace DalroVio.Audio.Models.PhysicalControls.ViewModels
{
    public class VersoPowerSuppliesViewModel : BaseViewModel<VersoEntity>
    {
        bool m_enablePowerRedundancyWarning;
        private bool m_poeActive;
        private bool m_usbcActive;
        private bool m_linkActive;

        public bool EnablePowerRedundancyWarning
        {
            get { return m_enablePowerRedundancyWarning; }
            // Two-way link with the entity: the field is updated before EditableState is written,
            // so if the entity echoes the change back through
            // EnablePowerRedundancyWarningOnPropertyChanged, the setter sees an equal value and
            // stops. Example: the user sets true, the field becomes true, EditableState is set to
            // true, the echo assigns true, and the equality check returns without a second
            // notification. With no model only the local value changes.
            set
            {
                if (value == m_enablePowerRedundancyWarning)
                    return;

                m_enablePowerRedundancyWarning = value;
                var model = Model;
                if (model != null)
                    model.EnablePowerRedundancyWarning.EditableState = value;
                OnPropertyChanged();
            }
        }

        public bool IsLinkActive
        {
            get { return m_linkActive; }
            private set
            {
                if (value == m_linkActive)
                    return;

                m_linkActive = value;
                OnPropertyChanged();
            }
        }


        public bool PoEActive
        {
            get { return m_poeActive; }
            private set
            {
                if (value == m_poeActive)
                    return;

                m_poeActive = value;
                OnPropertyChanged();
            }
        }

        public bool UsbCActive
        {
            get { return m_usbcActive; }
            private set
            {
                if (value == m_usbcActive)
                    return;

                m_usbcActive = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Copies the entity's EditableState when it changes elsewhere, keeping the local toggle in
        /// sync.
        /// </summary>
        void EnablePowerRedundancyWarningOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<bool>.EditableState))
            {
                var model = Model;
                if (model != null)
                    EnablePowerRedundancyWarning = model.EnablePowerRedundancyWarning.EditableState;
            }
        }

        void PoEStatusOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<bool>.RemoteState))
            {
                var model = Model;
                if (model != null)
                    PoEActive = model.PoEStatus.RemoteState;
            }
        }

        void UsbCStatusOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<bool>.RemoteState))
            {
                var model = Model;
                if (model != null)
                    UsbCActive = model.UsbCStatus.RemoteState;
            }
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (nameof(VersoEntity.IsLinkActive) == e.PropertyName)
            {
                // A missing model reads as inactive.
                IsLinkActive = Model?.IsLinkActive ?? false;
            }
            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Undoes OnModelAssigned's subscriptions; with no model the base call is skipped.
        /// </summary>
        protected override void DisposeComponents()
        {
            var model = Model;
            if (model == null)
                return;
            model.UsbCStatus.PropertyChanged -= UsbCStatusOnPropertyChanged;
            model.PoEStatus.PropertyChanged -= PoEStatusOnPropertyChanged;
            model.EnablePowerRedundancyWarning.PropertyChanged -= EnablePowerRedundancyWarningOnPropertyChanged;
            base.DisposeComponents();
        }

        protected override void OnModelAssigned()
        {
            var model = Model;
            if (model == null)
                return;

            IsLinkActive = model.IsLinkActive;
            UsbCActive = model.UsbCStatus.RemoteState;
            PoEActive = model.PoEStatus.RemoteState;
            // Goes through the public setter, so the value just read is also written back to
            // EditableState.
            EnablePowerRedundancyWarning = model.EnablePowerRedundancyWarning.EditableState;

            // Handlers are attached after the initial copy, so later remote changes keep the
            // values current.
            model.UsbCStatus.PropertyChanged += UsbCStatusOnPropertyChanged;
            model.PoEStatus.PropertyChanged += PoEStatusOnPropertyChanged;
            model.EnablePowerRedundancyWarning.PropertyChanged += EnablePowerRedundancyWarningOnPropertyChanged;

            base.OnModelAssigned();
        }
    }
}
