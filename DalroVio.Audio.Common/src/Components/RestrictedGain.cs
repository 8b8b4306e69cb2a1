using System;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Components
{
    /// <summary>
    /// A <see cref="Gain"/> component that can be either locked or unlocked.
    /// </summary>
    public class RestrictedGain : Gain, IRestrictedComponent
    {
        // Specifies whether the current command allows commands sent by the default manager or not.
        private Boolean m_allowsDefaultCommandSend;
        // Determines whether the current status can be updated from the virtual commands or not.
        private Boolean m_allowsVirtualStatusSet;
        // Specifies whether the current component is restricted or not.
        private Boolean m_restricted;

        /// <summary>
        /// Specifies whether the current command is restricted or not.
        /// <para>The idea behind this field is to let a component behaves like a restricted component or not. I.e. in the Controller App when 
        /// an user logins into the appliance, the sent XML document does not specify a "restricted" id for all the restricted components it finds
        /// in the <c>mixerDatabase.json</c> file. So on and so on, when the same user logs out, then the XML's restrict id is empty.</para>
        /// </summary>
        public Boolean Restricted
        {
            // Restricted, AllowsVirtualStatusSet and AllowsDefaultCommandSend share one pattern:
            // the stored field is returned, and every change is bracketed by changing and changed
            // notifications.
            get => m_restricted;
            set
            {
                // An assignment of the current value returns before any notification is raised.
                if (m_restricted == value) return;
                // This is raised while the field still holds the old value, so handlers observe
                // the state before the change.
                OnPropertyChanging(nameof(Restricted), m_restricted, value);
                m_restricted = value;
                // !value stands for the previous value. That holds only because the guard above
                // guarantees the Boolean flipped.
                OnPropertyChanged(nameof(Restricted), !value, value);
            }
        }

        /// <summary>
        /// Determines whether the current status can be updated from the virtual commands or not. I.e. if the type of manager running the
        /// current virtual command is locked and this flag is set to FALSE, the command will be ignored. Conversely, if this flag is set to TRUE, the command will treated forcibly (as a command
        /// coming from any manager).
        /// </summary>
        public Boolean AllowsVirtualStatusSet
        {
            get => m_allowsVirtualStatusSet;
            set
            {
                // Repeated assignment of the same value does nothing and raises no notification.
                if (m_allowsVirtualStatusSet == value) return;
                OnPropertyChanging(nameof(AllowsVirtualStatusSet), m_allowsVirtualStatusSet, value);
                // The field is written between the two notifications. The changing notification
                // sees the old state and the changed notification sees the new one.
                m_allowsVirtualStatusSet = value;
                // Because the value is known to have flipped, !value gives the prior state.
                OnPropertyChanged(nameof(AllowsVirtualStatusSet), !value, value);
            }
        }

        /// <summary>
        /// Determines whether the command associated to the current component allows commands sent by the default manager or not. I.e. if the type of manager running the
        /// current command is locked and this flag is set to FALSE, the command will be ignored. Conversely, if this flag is set to TRUE, the command will treated forcibly (as a command
        /// sent by an administrator).
        /// </summary>
        public Boolean AllowsDefaultCommandSend
        {
            get => m_allowsDefaultCommandSend;
            set
            {
                // This guard keeps notifications limited to real changes.
                if (m_allowsDefaultCommandSend == value) return;
                OnPropertyChanging(nameof(AllowsDefaultCommandSend), m_allowsDefaultCommandSend, value);
                m_allowsDefaultCommandSend = value;
                // The old value is passed as !value, which is correct only after the equality
                // guard.
                OnPropertyChanged(nameof(AllowsDefaultCommandSend), !value, value);
            }
        }

        /// <summary>
        /// Restrict Id of the command, determines whether an user is allowed to send a command once it is "logged-in".
        /// <para>The restrictId string will be ignored if the command receive via manager is locked.</para>
        /// </summary>
        public String RestrictId { get; }

        /// <summary>
        /// Initialized a new instance of the <see cref="RestrictedGain"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="restrictId">The specified unlocked restrict id, an appliance and a domain of expertise should be unlocked with the same restrict id in order to send commands.</param>
        /// <param name="setGainCallback">The callback invoked every time a command needs to be sent.</param>
        public RestrictedGain(IComponentContainer container, IStateDetails<Double> stateDetails, String restrictId, InvokeCommandCallback<Double> setGainCallback)
            : base(container, stateDetails, setGainCallback)
        {
            // The restrict id is kept lower-cased so that matching against it does not depend on
            // case. A null restrictId throws a NullReferenceException.
            RestrictId = restrictId.ToLower();
        }

        /// <summary>
        /// Initialized a new instance of the <see cref="RestrictedGain"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="restrictId">The specified unlocked restrict id, an appliance and a domain of expertise should be "unlocked" with the same restrict id in order to send commands.</param>
        /// <param name="setGainCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">A condition that may avoid the component's <see cref="Component{T}.CurrentValue"/> from being updated based on the current statuses.</param>
        /// <remarks>The parameter <paramref name="conditionForSynchronizeOnEditableStateChanging"/> takes the form of a function that should return true if the component can update its firmware state, following and changes on the UI to its associated component (static loops), or false otherwise (in this case the component will "discard" any parameter coming from the UI).</remarks>
        public RestrictedGain(IComponentContainer container, IStateDetails<Double> stateDetails, String restrictId, InvokeCommandCallback<Double> setGainCallback, Func<Boolean> conditionForSynchronizeOnEditableStateChanging)
            : base(container, stateDetails, setGainCallback, conditionForSynchronizeOnEditableStateChanging)
        {
            // This is the same lower-casing as in every other overload, so RestrictId always ends
            // up lower-case.
            RestrictId = restrictId.ToLower();
        }

        /// <summary>
        /// Initialized a new instance of the <see cref="RestrictedGain"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="restrictId">The specified unlocked restrict id, an appliance and a domain of expertise should be "unlocked" with the same restrict id in order to send commands.</param>
        /// <param name="setGainCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">A condition that may avoid the component's <see cref="Component{T}.CurrentValue"/> from being updated based on the current statuses.</param>
        /// <param name="name">The name of the current component. The name can be specified at this level because normally is <see cref="String.Empty"/> for base commands.</param>
        /// <remarks>The parameter <paramref name="conditionForSynchronizeOnEditableStateChanging"/> takes the form of a function that should return true if the component can update its firmware state, following and changes on the UI to its associated component (static loops), or false otherwise (in this case the component will "discard" any parameter coming from the UI).</remarks>
        public RestrictedGain(IComponentContainer container, IStateDetails<Double> stateDetails, String restrictId, InvokeCommandCallback<Double> setGainCallback, Func<Boolean> conditionForSynchronizeOnEditableStateChanging, String name)
            : base(container, stateDetails, setGainCallback, conditionForSynchronizeOnEditableStateChanging, name)
        {
            // A null restrictId throws here, after the base Gain constructor has already
            // completed.
            RestrictId = restrictId.ToLower();
        }

        /// <summary>
        /// Initialized a new instance of the <see cref="RestrictedGain"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="restrictId">The specified unlocked restrict id, an appliance and a domain of expertise should be "unlocked" with the same restrict id in order to send commands.</param>
        /// <param name="setCommandCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">A condition that may avoid the component's <see cref="Component{T}.CurrentValue"/> from being updated based on the current statuses.</param>
        /// <param name="name">The name of the current component. The name can be specified at this level because normally is <see cref="String.Empty"/> for base commands.</param>
        /// <param name="minimumIsNegativeInfinity"><see langword="true"/> if the minimum value of the <see cref="Gain"/> object is <see cref="Double.NegativeInfinity"/>; otherwise, <see langword="false"/>.</param>
        /// <remarks>The parameter <paramref name="conditionForSynchronizeOnEditableStateChanging"/> takes the form of a function that should return true if the component can update its firmware state, following and changes on the UI to its associated component (static loops), or false otherwise (in this case the component will "discard" any parameter coming from the UI).</remarks>
        public RestrictedGain(IComponentContainer container, IStateDetails<Double> stateDetails, String restrictId, InvokeCommandCallback<Double> setCommandCallback, Func<Boolean> conditionForSynchronizeOnEditableStateChanging, String name, Boolean minimumIsNegativeInfinity = false)
            : base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name, minimumIsNegativeInfinity)
        {
            // The value passed as minimumIsNegativeInfinity goes to the base Gain constructor. The
            // restrict id is lower-cased in the same way as in the other overloads.
            RestrictId = restrictId.ToLower();
        }
    }
}
