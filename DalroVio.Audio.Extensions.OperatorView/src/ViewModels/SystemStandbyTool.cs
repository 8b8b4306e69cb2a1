/*
 * Drives standby for the whole audio system from one button, combining every entity that
 * implements ISupportStandby. It tracks those entities through the system's EntityAdded and
 * EntityRemoved events and through property changes on each entity and its StandbyStatus. Each
 * relevant change recomputes CanPropagateCommand and IsToggled and pushes both to web clients
 * through OwWebHubWrapper. Commands from the web or from SysStandbyCommand write DesiredStandby on
 * every entity that can currently stand by. Unregister detaches all of these subscriptions.
 */
using DalroVio.Audio.Windows;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Audio.Extensions.OperatorView.Localization;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SystemStandbyTool : GenericTool,
        IHaveColor,
        IAmToolProperty,
        IHaveNoteSlave
    {
        private readonly IAudioPluginHost m_host;
        /// <summary>
        /// Cached result of updateCanPropagateCommand, refreshed whenever an entity is added or
        /// removed or its CanStandby changes.
        /// </summary>
        private bool m_canPropagateCommand;
        private SolidColorBrush m_colorValue;
        private bool m_isToggled;

        public SolidColorBrush ColorValue
        {
            get => m_colorValue;
            set
            {
                // Equal colours are skipped even when they come from different brush objects; a
                // null on either side always assigns.
                if (m_colorValue != null && value != null)
                    if (m_colorValue.Color.Equals(value.Color))
                        return;
                m_colorValue = value;
                NotifyOfPropertyChange(()
                    => ColorValue);
            }
        }
        public string ColorValueDescription { get; set; }
        public bool IsHidden { get; set; }
        public bool IsHiddenSaved { get; set; }

        public NoteTool NoteTool { get; private set; }
        public Guid SlaveGuid { get; set; }

        public bool CanPropagateCommand
        {
            get => m_canPropagateCommand;
            private set => this.SetPropertyValueWithPropertyEvents(value,
                ref m_canPropagateCommand);
        }

        public bool IsToggled
        {
            get => m_isToggled;
            set
            {
                if (value == m_isToggled)
                    return;
                m_isToggled = value;
                NotifyOfPropertyChange(()
                    => IsToggled);
            }
        }

        [ImportingConstructor]
        public SystemStandbyTool(IAudioPluginHost host)
        {
            m_host = host;
            // Entities present now are hooked in the loop below; entities added later arrive
            // through EntityAdded.
            m_host.AudioSystem.EntityAdded += AudioSystem_EntityAdded;
            m_host.AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;

            foreach (
                var supportStandby in
                    m_host.AudioSystem.Entities.OfType<ISupportStandby>())
            {
                supportStandby.PropertyChanged += supportStandby_PropertyChanged;
                supportStandby.StandbyStatus.PropertyChanged += standbyStatus_PropertyChanged;
            }

            ColorValueDescription = LocalizationTable.PROPERTIES_Color;
            // DodgerBlue is #FF1E90FF, which is sent to the web as #1E90FF.
            m_colorValue = new SolidColorBrush(Colors.DodgerBlue);

            // Initial values are computed here, because the handlers react only to later changes.
            updateCanPropagateCommand();
            updateIsToggled();
        }

        private void AudioSystem_EntityAdded(object sender,
            EntityAddedEventArgs e)
        {
            // Entities without standby support are ignored.
            var supportStandby = e.Entity as ISupportStandby;
            if (supportStandby != null)
            {
                supportStandby.PropertyChanged += supportStandby_PropertyChanged;
                supportStandby.StandbyStatus.PropertyChanged += standbyStatus_PropertyChanged;
                updateCanPropagateCommand();
                updateIsToggled();
            }    
        }

        private void AudioSystem_EntityRemoved(object sender,
            EntityRemovedEventArgs e)
        {
            var supportStandby = e.Entity as ISupportStandby;
            if (supportStandby != null)
            {
                // Detaching on removal stops removed entities from calling back, and means
                // Unregister does not need to reach them.
                supportStandby.PropertyChanged -= supportStandby_PropertyChanged;
                supportStandby.StandbyStatus.PropertyChanged -= standbyStatus_PropertyChanged;
                updateCanPropagateCommand();
                updateIsToggled();
            }
        }

        private void standbyStatus_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only RemoteState affects the toggle; other status changes are ignored.
            if (e.PropertyName == "RemoteState")
                updateIsToggled();

        }

        private void supportStandby_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A CanStandby change refreshes both flags, because IsToggled counts only entities
            // that can stand by.
            if (e.PropertyName == "CanStandby")
            {
                updateCanPropagateCommand();
                updateIsToggled();
            }
        }

        private void setStandbys(bool value)
        {
            // Entities that cannot currently stand by are skipped, so their DesiredStandby is left
            // unchanged.
            foreach (var standby in m_host.AudioSystem.Entities.OfType<ISupportStandby>()
                .Where(x => x.CanStandby))
            {
                standby.DesiredStandby.EditableState = value;
            }
        }

        private void updateCanPropagateCommand()
        {
            CanPropagateCommand = m_host.AudioSystem.Entities.OfType<ISupportStandby>()
                .Any(x => x.CanStandby);

            // The enable flag is pushed on every recompute, even when the value has not changed.
            OwWebHubWrapper.UpdateElementEnable(Id, CanPropagateCommand ? (short) 1 : (short) 0);
        }

        private void updateIsToggled()
        {
            // True when any standby-capable entity reports RemoteState. For example, entity A with
            // CanStandby true and RemoteState false, plus entity B with CanStandby false and
            // RemoteState true, gives false, because B is excluded.
            IsToggled = m_host.AudioSystem.Entities.OfType<ISupportStandby>()
                .Any(x => x.CanStandby && x.StandbyStatus.RemoteState);

            OwWebHubWrapper.UpdateElement(Id, IsToggled ? 1 : 0);
        }

        protected override bool HandleSystemModification(string propertyName)
        {
            // Marks the toggle state and the colour as system modifications, in addition to the
            // base class's names.
            return base.HandleSystemModification(propertyName) ||
                   propertyName.Equals("IsToggled") ||
                   propertyName.Equals("ColorValue");
        }

        public override OwElementDto GetElementDto()
        {
            OwElementDto elementDto = base.GetElementDto();
            elementDto.StateValue = IsToggled ? 1 : 0;
            elementDto.IsEnabled = CanPropagateCommand ? (short) 1 : (short) 0;
            elementDto.Properties.Add("Background", ColorValue.Color.ToString().Replace("#FF", "#"));
            
            return elementDto;
        }

        public override BaseStatus GetStatus(StatusOperation operation = default)
        {
            var status = base.GetStatus(operation);
            // Only the colour is persisted; the standby state is recomputed from the entities in
            // the constructor.
            status.Registry["ColorValue"] = ColorValue.Color.ToString();
            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = default)
        {
            base.SetStatus(status, operation);

            var converter = new System.Windows.Media.BrushConverter();
            object invertTitlesValue;
            if (status.Registry.TryGetValue("ColorValue", out invertTitlesValue))
            {
                var colorValue = invertTitlesValue.ToString();
                // The brush is converted and assigned on the UI thread, because it is a
                // dispatcher-bound WPF object.
                Execute.OnUIThread(() => ColorValue = (SolidColorBrush) converter.ConvertFromString(colorValue));
            }
        }

        public override bool SetValueFromWeb(object value)
        {
            // Null values and values other than 0 or 1 are refused with false, and a non-numeric
            // value makes Convert.ToInt16 throw. When no entity can stand by, the value is
            // accepted with true but nothing changes.
            if (value == null)
                return false;

            var val = Convert.ToInt16(value);
            if (val != 0 && val != 1)
                return false;
            var toggled = val == 1;

            if (CanPropagateCommand)
                setStandbys(toggled);
            return true;
        }

        public void SysStandbyCommand()
        {
            // Does nothing without a standby-capable entity. The dialog defaults to No, so only an
            // explicit Yes changes any standby.
            if (!CanPropagateCommand)
                return;

            if (
                IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                    TextKeysOperatorView.SysStandbyConfirm.GetString(),
                    DalroVio.Audio.Common.Localization.AudioCommonTextKeys.Confirm.GetString(),
                    System.Windows.MessageBoxButton.YesNo,
                    System.Windows.MessageBoxImage.Question,
                    System.Windows.MessageBoxResult.No,
                    context: null
                    ) != System.Windows.MessageBoxResult.Yes)
                return;

            // Applies the current IsToggled to every capable entity and echoes it to the web.
            // IsToggled itself is recomputed later, when the entities report RemoteState.
            setStandbys(IsToggled);
            OwWebHubWrapper.UpdateElement(Id, IsToggled ? 1 : 0);
        }

        public override void Unregister()
        {
            base.Unregister();

            m_host.AudioSystem.EntityRemoved -= AudioSystem_EntityRemoved;
            m_host.AudioSystem.EntityAdded -= AudioSystem_EntityAdded;

            // Walks only the entities present now; entities removed earlier were already detached
            // in AudioSystem_EntityRemoved.
            foreach (var supportStandby in m_host.AudioSystem.Entities.OfType<ISupportStandby>())
            {
                supportStandby.PropertyChanged -= supportStandby_PropertyChanged;
                supportStandby.StandbyStatus.PropertyChanged -= standbyStatus_PropertyChanged;
            }
        }

        public void SetNoteTool(NoteTool noteTool)
        {
            NoteTool = noteTool;
        }
    }
}
