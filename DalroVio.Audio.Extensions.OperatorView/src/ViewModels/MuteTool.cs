/*
 * Keeps a view-model tool in sync with the mute state of one assigned audio group, and lets the
 * tool toggle that state. AssignGroup subscribes to the group's Mute property changes, so
 * IsToggled follows EditableState and each change is pushed to the web hub. MuteCommand and
 * SetValueFromWeb write the state back. The host's EntityRemoved event drops the assignment when
 * that group is deleted, and Unregister detaches both handlers. GetStatus and SetStatus save and
 * restore the group id and color through a registry, and GetElementDto exports the state as 1, 0
 * or null, plus a background color.
 */
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Entities;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MuteTool : GenericTool, IAmAssegnable, IAmToolProperty, IHaveColor, IHaveNoteSlave
    {
        #region Fields

        /// <summary>
        /// Kept so Unregister can detach the same EntityRemoved handler that the constructor
        /// attached.
        /// </summary>
        private readonly IAudioPluginHost m_host;
        /// <summary>
        /// While this is non-null, BindedGroupOnPropertyChanged is subscribed to its Mute exactly
        /// once.
        /// </summary>
        private IAdvancedGroup m_assignedGroup;

        private SolidColorBrush m_colorValue;

        private bool m_isToggled;

        #endregion

        #region Properties

        public IAdvancedGroup AssignedGroup
        {
            get { return m_assignedGroup; }
            private set
            {
                if (m_assignedGroup == value)
                    return;
                m_assignedGroup = value;
                NotifyOfPropertyChange(() => AssignedGroup);
            }
        }

        #endregion

        #region IHaveColor Members

        public SolidColorBrush ColorValue
        {
            get { return m_colorValue; }
            set
            {
                // Colors are compared rather than brush references, so a new brush with the same
                // color raises no notification; if either side is null, the value is always
                // stored.
                if (m_colorValue != null && value != null && m_colorValue.Color.Equals(value.Color))
                    return;
                m_colorValue = value;
                NotifyOfPropertyChange(() => ColorValue);
            }
        }

        public string ColorValueDescription { get; set; }

        #endregion

        public NoteTool NoteTool { get; private set; }

        public Guid SlaveGuid { get; set; }
        public bool IsHidden { get; set; }
        public bool IsHiddenSaved { get; set; }

        public bool IsToggled
        {
            get { return m_isToggled; }
            set
            {
                if (value == m_isToggled)
                    return;
                m_isToggled = value;
                NotifyOfPropertyChange(() => IsToggled);
            }
        }

        [ImportingConstructor]
        public MuteTool(IAudioPluginHost host)
        {
            m_host = host;
            m_host.AudioSystem.EntityRemoved += AudioSystemOnEntityRemoved;
            ColorValueDescription = LocalizationTable.PROPERTIES_Color;
            // Setting the field directly gives the default color without raising a change
            // notification during construction.
            m_colorValue = new SolidColorBrush(Color.FromRgb(180, 29, 9));
        }

        private void AudioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs entityRemovedEventArgs)
        {
            // The handler only reacts when the removed entity's Id matches the assigned group.
            if (AssignedGroup != null && AssignedGroup.Id == entityRemovedEventArgs.Entity.Id)
            {
                // The handler is detached before the reference is cleared, because once
                // AssignedGroup is null it can no longer be unsubscribed.
                AssignedGroup.Mute.PropertyChanged -= BindedGroupOnPropertyChanged;
                AssignedGroup = null;
                IsToggled = false;
                // CanPropagateCommand is derived from AssignedGroup, so it has to be re-notified
                // by hand.
                NotifyOfPropertyChange(() => CanPropagateCommand);
            }
        }

        private void BindedGroupOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "EditableState")
                return;
            // The cast relies on EditableState changes arriving as the generic bool event args.
            var test = ((DalroVio.ComponentModel.PropertyChangedEventArgs<bool>)propertyChangedEventArgs).NewValue;
            // When the state already matches, no repeated web update is sent.
            if (IsToggled == test)
                return;
            IsToggled = test;
            OwWebHubWrapper.UpdateElement(this.Id, IsToggled?1:0);
        }

        #region IAmAssegnable Members

        public void AssignGroup(IAdvancedGroup advancedGroup)
        {
            // Returning early on the same group prevents a second subscription of the handler.
            if (AssignedGroup == advancedGroup)
                return;
            if (AssignedGroup != null)
                AssignedGroup.Mute.PropertyChanged -= BindedGroupOnPropertyChanged;
            AssignedGroup = advancedGroup;
            NotifyOfPropertyChange(() => CanPropagateCommand);
            // advancedGroup must be non-null, because it is dereferenced right after assignment.
            AssignedGroup.Mute.PropertyChanged += BindedGroupOnPropertyChanged;
            // The handler only sees later changes, so the current state is copied now.
            IsToggled = AssignedGroup.Mute.EditableState;
        }

        #endregion

        #region IHaveNoteSlave

        public void SetNoteTool(NoteTool noteTool)
        {
            NoteTool = noteTool;
        }

        #endregion

        protected override bool HandleSystemModification(string propertyName)
        {
            // These properties count as system modifications, in addition to those the base class
            // reports.
            return (base.HandleSystemModification(propertyName) ||
                    propertyName.Equals("AssignedGroup") ||
                    propertyName.Equals("IsToggled") ||
                    propertyName.Equals("ColorValue"));
        }

        public bool CanPropagateCommand => AssignedGroup != null;
        public override OwElementDto GetElementDto()
        {
            var elementDto = base.GetElementDto();
            //Binding
            if (AssignedGroup == null)
                elementDto.StateValue = null;
            else
            {
                // Muted maps to 1 and unmuted to 0; with no group the value is null.
                elementDto.StateValue = AssignedGroup.Mute.EditableState ? 1 : 0;
            }

            // Color.ToString gives #AARRGGBB, and stripping "#FF" removes a fully opaque alpha,
            // e.g. the default 180,29,9 becomes #B41D09. Translucent colors keep eight digits.
            elementDto.Properties.Add("Background", ColorValue.Color.ToString().Replace("#FF", "#"));
            return elementDto;
        }
        public override BaseStatus GetStatus(StatusOperation operation = default(StatusOperation))
        {
            var baseStatus = base.GetStatus(operation);
            if (AssignedGroup != null)
                baseStatus.Registry["AssignedGroup"] = AssignedGroup.Id;
            // The full #AARRGGBB string is kept here so the alpha survives a reload.
            baseStatus.Registry["ColorValue"] = ColorValue.Color.ToString();
            return baseStatus;
        }

        public void MuteCommand()
        {
            // Callers must ensure a group is assigned, as CanPropagateCommand reports.
            AssignedGroup.Mute.EditableState = !AssignedGroup.Mute.EditableState;
            // The web value is read back from the group after the write.
            OwWebHubWrapper.UpdateElement(Id, AssignedGroup.Mute.EditableState ? 1 : 0);
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = default(StatusOperation))
        {
            base.SetStatus(status, operation);
            var converter = new BrushConverter();
            if (status.Registry.ContainsKey("AssignedGroup"))
            {
                var master = (Guid)status.Registry["AssignedGroup"];
                try
                {
                    var groups = Caliburn.Micro.IoC.Get<IAudioPluginHost>().AudioSystem.Entities;
                    var group = groups.OfType<IAdvancedGroup>().FirstOrDefault(g=>g.Id.Equals(master));
                    // If no group has the saved Id, the current assignment stays unchanged.
                    if (group != null)
                        AssignGroup(group);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            if (status.Registry.ContainsKey("ColorValue"))
            {
                var colorString = status.Registry["ColorValue"].ToString();
                // The brush is created and assigned on the UI thread, using the converter captured
                // above.
                Caliburn.Micro.Execute.OnUIThread(() =>
                {
                    ColorValue = (SolidColorBrush)converter.ConvertFromString(colorString);
                });
            }
        }

        public override bool SetValueFromWeb(object value)
        {
            if (AssignedGroup == null)
                return false;

            if (value == null)
                return false;
            // Convert.ToInt16 accepts numeric strings and other numeric types; non-numeric or
            // out-of-range input throws instead of returning false.
            var intValue = Convert.ToInt16(value);
            // Only 0 or 1 is accepted; for example 2 returns false and leaves the state alone.
            if (intValue != 0 && intValue != 1)
                return false;
            // IsToggled is not set here; the Mute change handler updates it and notifies the web
            // hub.
            AssignedGroup.Mute.EditableState = intValue == 1;
            return true;
        }

        public override void Unregister()
        {
            base.Unregister();
            m_host.AudioSystem.EntityRemoved -= AudioSystemOnEntityRemoved;

            if (AssignedGroup == null)
                return;
            // The handler is unsubscribed before the reference is cleared, mirroring the removal
            // path.
            AssignedGroup.Mute.PropertyChanged -= BindedGroupOnPropertyChanged;
            AssignedGroup = null;
        }
    }
}
