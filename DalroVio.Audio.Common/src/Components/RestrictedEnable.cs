using System;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Components
{
    /// <summary>
    /// An <see cref="Enable"/> that can be either locked or unlocked.
    /// </summary>
    public class RestrictedEnable : Enable, IRestrictedComponent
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
            // The Restricted, AllowsDefaultCommandSend and AllowsVirtualStatusSet properties all
            // follow the same pattern: the value is returned as stored, and changes raise a
            // changing and a changed notification.
            get => m_restricted;
            set
            {
                // Setting the same value again returns early, so no change notifications are
                // raised when nothing changes.
                if (m_restricted == value) return;
                // The changing notification is raised before the field is written, so its handlers
                // still see the old value.
                OnPropertyChanging(nameof(Restricted), m_restricted, value);
                m_restricted = value;
                // Because the early return guarantees the value flipped, !value is the previous
                // value for this Boolean.
                OnPropertyChanged(nameof(Restricted), !value, value);
            }
        }

        /// <summary>
        /// Determines whether the command associated to the current component allows commands sent by the default manager or not. I.e. if the type of manager running the
        /// current command is locked and this flag is set to FALSE, the command will be ignored. Conversely, if this flag is set to TRUE, the command will treated forcibly (as a command sent
        /// by an administrator).
        /// </summary>
        public Boolean AllowsDefaultCommandSend
        {
            get => m_allowsDefaultCommandSend;
            set
            {
                // This is the same guard as for Restricted: an unchanged value raises neither
                // notification.
                if (m_allowsDefaultCommandSend == value) return;
                OnPropertyChanging(nameof(AllowsDefaultCommandSend), m_allowsDefaultCommandSend, value);
                m_allowsDefaultCommandSend = value;
                // !value is the old value here, because the guard above ensures the flag actually
                // changed.
                OnPropertyChanged(nameof(AllowsDefaultCommandSend), !value, value);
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
                // Assigning an unchanged value is ignored without notifying.
                if (m_allowsVirtualStatusSet == value) return;
                OnPropertyChanging(nameof(AllowsVirtualStatusSet), m_allowsVirtualStatusSet, value);
                m_allowsVirtualStatusSet = value;
                // The old value is reconstructed as !value, which is valid only because the guard
                // rules out an unchanged assignment.
                OnPropertyChanged(nameof(AllowsVirtualStatusSet), !value, value);
            }
        }

        /// <summary>
        /// Restrict Id of the command, determines whether an user is allowed to send a command once it is "logged-in".
        /// <para>The restrictId string will be ignored if the command receive via manager is locked.</para>
        /// </summary>
        public String RestrictId { get; }

        /// <summary>
        /// Initialized a new instance of the <see cref="RestrictedEnable"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="restrictId">The specified unlocked restrict id, an appliance and a domain of expertise should be "unlocked" with the same restrict id in order to send commands.</param>
        /// <param name="setEnableCallback">The callback invoked every time a command needs to be sent.</param>
        public RestrictedEnable(IComponentContainer container, IStateDetails<Boolean> stateDetails, String restrictId, InvokeCommandCallback<Boolean> setEnableCallback)
            : base(container, stateDetails, setEnableCallback)
        {
            // The restrict id is stored lower-cased so that ids differing only in case compare
            // equal. A null restrictId throws a NullReferenceException here, after the base
            // constructor has already run.
            RestrictId = restrictId.ToLower();
        }

        /// <summary>
        /// Initialized a new instance of the <see cref="RestrictedEnable"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="restrictId">The specified unlocked restrict id, an appliance and a domain of expertise should be "unlocked" with the same restrict id in order to send commands.</param>
        /// <param name="setEnableCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">A condition that may avoid the component's <see cref="Component{T}.CurrentValue"/> from being updated based on the current statuses.</param>
        /// <remarks>The parameter <paramref name="conditionForSynchronizeOnEditableStateChanging"/> takes the form of a function that should return true if the component can update its firmware state, following and changes on the UI to its associated component (static loops), or false otherwise (in this case the component will "discard" any parameter coming from the UI).</remarks>
        public RestrictedEnable(IComponentContainer container, IStateDetails<Boolean> stateDetails, String restrictId, InvokeCommandCallback<Boolean> setEnableCallback, Func<Boolean> conditionForSynchronizeOnEditableStateChanging)
            : base(container, stateDetails, setEnableCallback, conditionForSynchronizeOnEditableStateChanging)
        {
            // The same lower-casing is applied as in the other constructors, so RestrictId is
            // lower-case whichever overload is used.
            RestrictId = restrictId.ToLower();
        }

        /// <summary>
        /// Initialized a new instance of the <see cref="RestrictedEnable"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="restrictId">The specified unlocked restrict id, an appliance and a domain of expertise should be "unlocked" with the same restrict id in order to send commands.</param>
        /// <param name="setEnableCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">A condition that may avoid the component's <see cref="Component{T}.CurrentValue"/> from being updated based on the current statuses.</param>
        /// <param name="name">The name of the current component. The name can be specified at this level because normally is <see cref="String.Empty"/> for base commands.</param>
        /// <remarks>The parameter <paramref name="conditionForSynchronizeOnEditableStateChanging"/> takes the form of a function that should return true if the component can update its firmware state, following and changes on the UI to its associated component (static loops), or false otherwise (in this case the component will "discard" any parameter coming from the UI).</remarks>
        public RestrictedEnable(IComponentContainer container, IStateDetails<Boolean> stateDetails, String restrictId, InvokeCommandCallback<Boolean> setEnableCallback, Func<Boolean> conditionForSynchronizeOnEditableStateChanging, String name)
            : base(container, stateDetails, setEnableCallback, conditionForSynchronizeOnEditableStateChanging, name)
        {
            // A null restrictId throws here. The conversion uses the current culture's casing
            // rules.
            RestrictId = restrictId.ToLower();
        }
    }
}
