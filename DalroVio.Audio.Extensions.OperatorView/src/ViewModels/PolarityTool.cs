/*
 * Binds one operator-view button to the polarity of a single assigned group and keeps the button,
 * the group and the web clients in step. AssignGroup, called directly or through SetStatus,
 * attaches handlers to the group and to its Polarity. Those handlers mirror EditableState into
 * IsToggled and push state and enable changes through OwWebHubWrapper. Commands flow the other
 * way: PolarityCommand and SetValueFromWeb write Polarity.EditableState, but only while the group
 * reports CanManagePolarity. When the group is removed from the audio system, or when Unregister
 * runs, the handlers are detached and the assignment is cleared; Unregister also drops the host's
 * EntityRemoved subscription.
 */
using DalroVio.Audio.Windows;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.ComponentModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PolarityTool : GenericTool,
        IAmAssegnable,
        IAmToolProperty,
        IHaveColor,
        IHaveNoteSlave
    {
        private readonly IAudioPluginHost m_host;
        /// <summary>
        /// Null until AssignGroup runs, and null again after the group is removed or Unregister
        /// runs; CanPropagateCommand and GetElementDto branch on it.
        /// </summary>
        private IAdvancedGroup m_assignedGroup;
        private SolidColorBrush m_colorValue;
        private bool m_isToggled;

        public IAdvancedGroup AssignedGroup
        {
            get => m_assignedGroup;
            // Private, so assignment goes through AssignGroup, which also moves the event
            // handlers. This setter raises only AssignedGroup, so callers raise
            // CanPropagateCommand themselves.
            private set
            {
                if (m_assignedGroup == value) return;
                m_assignedGroup = value;
                NotifyOfPropertyChange(()
                    => AssignedGroup);
            }
        }

        public SolidColorBrush ColorValue
        {
            get => m_colorValue;
            set
            {
                // Compares by Color rather than by brush reference, so loading the same colour as
                // a new brush raises no change. A null on either side always assigns and notifies.
                if (m_colorValue != null && value != null)
                    if (m_colorValue.Color.Equals(value.Color))
                        return;
                m_colorValue = value;
                NotifyOfPropertyChange(()
                    => ColorValue);
            }
        }
        public string ColorValueDescription { get; set; }

        public NoteTool NoteTool { get; private set; }

        public Guid SlaveGuid { get; set; }
        public bool IsHidden { get; set; }
        public bool IsHiddenSaved { get; set; }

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

        /// <summary>
        /// Derived, so it raises no change by itself; AssignGroup and the removal handler notify it
        /// explicitly.
        /// </summary>
        public bool CanPropagateCommand => AssignedGroup != null;

        [ImportingConstructor]
        public PolarityTool(IAudioPluginHost host)
        {
            m_host = host;
            // This subscription holds a reference from the host's audio system to the tool until
            // Unregister removes it.
            m_host.AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;
            ColorValueDescription = DalroVio.Audio.Extensions.OperatorView.Localization.LocalizationTable.PROPERTIES_Color;
            m_colorValue = new SolidColorBrush(Colors.Gold);
        }

        private void AudioSystem_EntityRemoved(object sender,
            EntityRemovedEventArgs entityRemovedEventArgs)
        {
            // Reacts only when the assigned group itself is removed, matched by Id; all other
            // removals are ignored.
            if (AssignedGroup != null && AssignedGroup.Id == entityRemovedEventArgs.Entity.Id)
            {
                AssignedGroup.PropertyChanged -= Group_PropertyChanged;
                AssignedGroup.Polarity.PropertyChanged -= GroupPolarity_PropertyChanged;
                AssignedGroup = null;
                // With no group there is no polarity to mirror, so the button is shown released.
                IsToggled = false;
                NotifyOfPropertyChange(()
                    => CanPropagateCommand);
            }
        }

        private void GroupPolarity_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // EditableState is the only polarity property that is mirrored. The cast below relies
            // on this event carrying a PropertyChangedEventArgs<bool> for that name.
            if (propertyChangedEventArgs.PropertyName != "EditableState")
                return;

            var propertyChangedEventArg =
                (PropertyChangedEventArgs<bool>) propertyChangedEventArgs;

            var newPolarityState = propertyChangedEventArg.NewValue;
            // Returns early when IsToggled already matches, so no redundant web update is sent.
            if (IsToggled == newPolarityState)
                return;
            IsToggled = newPolarityState;
            OwWebHubWrapper.UpdateElement(Id,
                newPolarityState ? 1 : 0);
        }

        private void Group_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only CanManagePolarity changes reach the web, as an enable flag of 1 or 0.
            if (e.PropertyName == "CanManagePolarity")
                OwWebHubWrapper.UpdateElementEnable(Id,
                    AssignedGroup.CanManagePolarity ? (short) 1 : (short) 0);
        }

        protected override bool HandleSystemModification(string propertyName)
        {
            // Adds this tool's assignment, toggle state and colour to the property names the base
            // class counts as system modifications.
            return base.HandleSystemModification(propertyName) ||
                   propertyName.Equals("AssignedGroup") ||
                   propertyName.Equals("IsToggled") ||
                   propertyName.Equals("ColorValue");
        }

        public override OwElementDto GetElementDto()
        {
            OwElementDto elementDto = base.GetElementDto();
            // Without a group, the web element shows no state (null) and is disabled.
            if (AssignedGroup != null)
            {
                elementDto.StateValue = AssignedGroup.Polarity.EditableState ? 1 : 0;
                elementDto.IsEnabled = AssignedGroup.CanManagePolarity ? (short) 1 : (short) 0;
            }
            else
            {
                elementDto.StateValue = null;
                elementDto.IsEnabled = 0;
            }
            // Color.ToString gives #AARRGGBB, and stripping #FF removes an opaque alpha. For
            // example, Gold #FFFFD700 becomes #FFD700, while a translucent colour keeps all eight
            // digits.
            elementDto.Properties.Add("Background", ColorValue.Color.ToString().Replace("#FF", "#"));

            return elementDto;
        }

        public override BaseStatus GetStatus(StatusOperation operation = default)
        {
            var status = base.GetStatus(operation);

            // The group is saved by Id only, and SetStatus looks it up again among the audio
            // system's entities. The colour keeps its alpha digits here, unlike in the web DTO.
            if (AssignedGroup != null)
                status.Registry["AssignedGroup"] = AssignedGroup.Id;
            status.Registry["ColorValue"] = ColorValue.Color.ToString();

            return status;
        }

        public void PolarityCommand()
        {
            // Flips polarity only when the group allows it. The web element is refreshed with the
            // group's current state either way, so a refused toggle still resynchronises the
            // clients.
            if (AssignedGroup.CanManagePolarity)
                AssignedGroup.Polarity.EditableState = !AssignedGroup.Polarity.EditableState;

            OwWebHubWrapper.UpdateElement(Id,
                AssignedGroup.Polarity.EditableState ? 1 : 0);
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = default)
        {
            base.SetStatus(status, operation);

            var converter = new System.Windows.Media.BrushConverter();
            // The stored value must unbox to a Guid, which is the form GetStatus writes.
            if (status.Registry.ContainsKey("AssignedGroup"))
            {
                var groupGuid = (Guid) status.Registry["AssignedGroup"];
                try
                {
                    var group =
                        IoC.Get<IAudioPluginHost>()
                            .AudioSystem.Entities.OfType<IAdvancedGroup>()
                            .FirstOrDefault(g => g.Id.Equals(groupGuid));

                    // If the group is no longer present in the audio system, the current
                    // assignment is left as it is.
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
                var colorValue = status.Registry["ColorValue"].ToString();
                // Both the conversion and the assignment run on the UI thread, because
                // SolidColorBrush is a dispatcher-bound WPF object.
                Execute.OnUIThread(()
                    => ColorValue = (SolidColorBrush) converter.ConvertFromString(colorValue));
            }
        }

        public override bool SetValueFromWeb(object value)
        {
            // Rejects input when no group is assigned, when the value is null, or when the Int16
            // conversion gives anything other than 0 or 1. For example, "1" or 1 switches on and 2
            // is refused; a non-numeric value makes Convert.ToInt16 throw.
            if (AssignedGroup == null)
                return false;

            if (value == null)
                return false;

            var val = Convert.ToInt16(value);
            if (val != 0 && val != 1)
                return false;
            var toggled = val == 1;

            // Returns true even when CanManagePolarity blocks the change. IsToggled and the web
            // element are updated by the EditableState handler, not by this method.
            if (AssignedGroup.CanManagePolarity)
                AssignedGroup.Polarity.EditableState = toggled;
            return true;
        }

        public override void Unregister()
        {
            base.Unregister();

            // Removes the host's reference to this tool that the constructor added.
            m_host.AudioSystem.EntityRemoved -= AudioSystem_EntityRemoved;
            if (AssignedGroup == null)
                return;
            // Handlers are detached before the group is cleared, so the group no longer calls back
            // into this tool.
            AssignedGroup.PropertyChanged -= Group_PropertyChanged;
            AssignedGroup.Polarity.PropertyChanged -= GroupPolarity_PropertyChanged;
            AssignedGroup = null;
        }

        public void AssignGroup(IAdvancedGroup advancedGroup)
        {
            // Reassigning the same group does nothing, which also keeps the handlers from being
            // attached twice.
            if (AssignedGroup == advancedGroup)
                return;

            // Detaching from the previous group first ensures only one group drives this tool.
            if (AssignedGroup != null)
            {
                AssignedGroup.Polarity.PropertyChanged -= GroupPolarity_PropertyChanged;
                AssignedGroup.PropertyChanged -= Group_PropertyChanged;
            }

            AssignedGroup = advancedGroup;
            NotifyOfPropertyChange(()
                => CanPropagateCommand);

            // advancedGroup must be non-null, because these lines dereference it.
            AssignedGroup.Polarity.PropertyChanged += GroupPolarity_PropertyChanged;
            AssignedGroup.PropertyChanged += Group_PropertyChanged;
            // Seeds IsToggled from the new group's state, because the handler fires only on later
            // changes.
            IsToggled = AssignedGroup.Polarity.EditableState;
        }

        public void SetNoteTool(NoteTool noteTool)
        {
            NoteTool = noteTool;
        }
    }
}
