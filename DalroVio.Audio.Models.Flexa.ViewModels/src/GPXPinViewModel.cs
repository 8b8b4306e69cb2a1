/*
 * Models one configurable pin for a settings view: its mode, polarity, target slot, the action
 * tied to the mode, and two lists of selectable targets. Every property setter returns early when
 * the value is unchanged, so change notifications fire only on real changes. Changing the mode
 * also rewrites both actions. Target wrappers are added and cleared only through the Add and Clear
 * methods, which attach and detach a handler on each wrapper. That handler turns a wrapper's Value
 * change into a change notification for the matching selected-count property.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Caliburn.Micro;
    using Enums;

    public class GPXPinViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Mutable backing list for TargetInputs. Its read-only view is created once in the
        /// constructor and reflects later Add and Clear calls, so this list is never replaced.
        /// </summary>
        private readonly List<TargetWrapper<bool>> m_targetInputs;
        /// <summary>
        /// Mutable backing list for TargetSpeakers. It holds nullable flags, and only entries whose
        /// Value is true count as selected.
        /// </summary>
        private readonly List<TargetWrapper<bool?>> m_targetSpeakers;
        private bool m_handledBy4221;
        private GPXInputActionEnum? m_inputAction;
        private GPXOutputActionEnum? m_outputAction;
        private GPXInputModeEnum m_pinMode;
        private GPXPolarity m_polarity;
        private GPXTargetSlot m_targetSlot;

        public bool HandledBy4221
        {
            get => m_handledBy4221;
            set
            {
                if (value == m_handledBy4221)
                    return;

                m_handledBy4221 = value;
                this.NotifyOfPropertyChange(() => HandledBy4221);
            }
        }

        public int Index { get; }

        public GPXInputActionEnum? InputAction
        {
            get => m_inputAction;
            set
            {
                if (Equals(value, m_inputAction))
                    return;

                m_inputAction = value;
                this.NotifyOfPropertyChange(() => InputAction);
            }
        }

        public GPXOutputActionEnum? OutputAction
        {
            get => m_outputAction;
            set
            {
                if (Equals(value, m_outputAction))
                    return;

                m_outputAction = value;
                this.NotifyOfPropertyChange(() => OutputAction);
            }
        }

        /// <summary>
        /// Listeners get the PinMode notification before the InputAction and OutputAction
        /// notifications raised by resetActions.
        /// </summary>
        public GPXInputModeEnum PinMode
        {
            get => m_pinMode;
            set
            {
                if (value == m_pinMode)
                    return;

                m_pinMode = value;
                this.NotifyOfPropertyChange(() => PinMode);
                resetActions();
            }
        }

        public GPXPolarity Polarity
        {
            get => m_polarity;
            set
            {
                if (value == m_polarity)
                    return;

                m_polarity = value;
                this.NotifyOfPropertyChange(() => Polarity);
            }
        }

        /// <summary>
        /// Computed on each read, with no field behind it. Its change notification is raised from
        /// TargetInput_PropertyChanged.
        /// </summary>
        public int SelectedInputs => TargetInputs.Count(x => x.Value);
        /// <summary>
        /// Compares with true, so wrappers whose Value is false or null are both left out of the
        /// count.
        /// </summary>
        public int SelectedSpeakers => TargetSpeakers.Count(x => x.Value == true);
        public IReadOnlyList<TargetWrapper<bool>> TargetInputs { get; }

        public GPXTargetSlot TargetSlot
        {
            get => m_targetSlot;
            set
            {
                if (value == m_targetSlot)
                    return;

                m_targetSlot = value;
                this.NotifyOfPropertyChange(() => TargetSlot);
            }
        }
        public IReadOnlyList<TargetWrapper<bool?>> TargetSpeakers { get; }

        public GPXPinViewModel(int index)
        {
            Index = index;

            m_targetInputs = new List<TargetWrapper<bool>>();
            m_targetSpeakers = new List<TargetWrapper<bool?>>();

            TargetInputs = m_targetInputs.AsReadOnly();
            TargetSpeakers = m_targetSpeakers.AsReadOnly();
        }

        /// <summary>
        /// Reacts only to the wrapper's Value property and ignores its other notifications, such as
        /// Index.
        /// </summary>
        private void TargetInput_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                NotifyOfPropertyChange("SelectedInputs");
            }
        }
        private void TargetSpeaker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                NotifyOfPropertyChange("SelectedSpeakers");
            }
        }
        /// <summary>
        /// Leaves only the action that fits the mode. For Input, InputAction becomes VCA and
        /// OutputAction becomes null. For Output, OutputAction becomes DeviceFault and InputAction
        /// becomes null. For any other mode, both become null.
        /// </summary>
        private void resetActions()
        {
            InputAction = PinMode == GPXInputModeEnum.Input ? GPXInputActionEnum.VCA : null;
            OutputAction = PinMode == GPXInputModeEnum.Output ? GPXOutputActionEnum.DeviceFault : null;
        }

        public void AddTargetInput(TargetWrapper<bool> toAdd)
        {
            // Subscribes before adding, so a Value change on the new wrapper updates
            // SelectedInputs from the start.
            toAdd.PropertyChanged += TargetInput_PropertyChanged;
            m_targetInputs.Add(toAdd);
        }
        public void AddTargetSpeaker(TargetWrapper<bool?> toAdd)
        {
            toAdd.PropertyChanged += TargetSpeaker_PropertyChanged;
            m_targetSpeakers.Add(toAdd);
        }
        public void ClearTargetInputs()
        {
            // Unsubscribing before the clear means removed wrappers that are still held elsewhere
            // no longer raise SelectedInputs here.
            foreach (var wrapper in m_targetInputs)
            {
                wrapper.PropertyChanged -= TargetInput_PropertyChanged;
            }
            m_targetInputs.Clear();
        }
        public void ClearTargetSpeakers()
        {
            foreach (var wrapper in m_targetSpeakers)
            {
                wrapper.PropertyChanged -= TargetSpeaker_PropertyChanged;
            }
            m_targetSpeakers.Clear();
        }
    }
}
