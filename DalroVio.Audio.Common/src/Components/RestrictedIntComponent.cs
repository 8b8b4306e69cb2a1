using System;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Components
{
    /// <summary>
    /// An <see cref="Int32"/> that can be either locked or unlocked.
    /// </summary>
    public class RestrictedIntComponent : IntComponent, IRestrictedComponent
    {
        // Specifies whether the current command allows commands sent by the default manager or not.
        private Boolean m_allowsDefaultCommandSend;
        // Determines whether the current status can be updated from the virtual commands or not.
        private Boolean m_allowsVirtualStatusSet;
        // Specifies whether the current component is restricted or not.
        private Boolean m_restricted;

        /// <summary>
        /// Determines whether the command associated to the current component allows commands sent by the default manager or not. I.e. if the type of manager running the
        /// current command is locked and this flag is set to FALSE, the command will be ignored. Conversely, if this flag is set to TRUE, the command will treated forcibly (as a command
        /// sent by an administrator).
        /// </summary>
        public Boolean AllowsDefaultCommandSend
        {
            // AllowsDefaultCommandSend, AllowsVirtualStatusSet and Restricted all return the
            // stored field, and each change is bracketed by changing and changed notifications.
            get => m_allowsDefaultCommandSend;
            set
            {
                // Assigning the current value returns without raising any notification.
                if (m_allowsDefaultCommandSend == value) return;
                OnPropertyChanging(nameof(AllowsDefaultCommandSend), m_allowsDefaultCommandSend, value);
                m_allowsDefaultCommandSend = value;
                // The guard ensures the Boolean flipped, so !value is the previous value.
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
                // This guard suppresses notifications when the value is unchanged.
                if (m_allowsVirtualStatusSet == value) return;
                OnPropertyChanging(nameof(AllowsVirtualStatusSet), m_allowsVirtualStatusSet, value);
                m_allowsVirtualStatusSet = value;
                // !value is the prior state, which is valid only after the guard.
                OnPropertyChanged(nameof(AllowsVirtualStatusSet), !value, value);
            }
        }

        /// <summary>
        /// Specifies whether the current command is restricted or not.
        /// <para>The idea behind this field is to let a component behaves like a restricted component or not. I.e. in the Controller App when 
        /// an user logins into the appliance, the sent XML document does not specify a "restricted" id for all the restricted components it finds
        /// in the <c>mixerDatabase.json</c> file. So on and so on, when the same user logs out, then the XML's restrict id is empty.</para>
        /// </summary>
        public Boolean Restricted
        {
            get => m_restricted;
            set
            {
                // Only real changes notify. Setting the same value is ignored.
                if (m_restricted == value) return;
                OnPropertyChanging(nameof(Restricted), m_restricted, value);
                m_restricted = value;
                // The old value is passed as !value, which relies on the equality guard above.
                OnPropertyChanged(nameof(Restricted), !value, value);
            }
        }

        /// <summary>
        /// Restrict Id of the command, determines whether an user is allowed to send a command once it is "logged-in".
        /// <para>The restrictId string will be ignored if the command receive via manager is locked.</para>
        /// </summary>
        public String RestrictId { get; }

        /// <summary>
        /// Initialized a new instance of the <see cref="RestrictedIntComponent"/> class.
        /// </summary>
        /// <param name="restrictId">The specified unlocked restrict id, an appliance and a domain of expertise should be "unlocked" with the same restrict id in order to send commands.</param>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="setDelayCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="name">The name of the current component. The name can be specified at this level because normally is <see cref="String.Empty"/> for base commands.</param>
        public RestrictedIntComponent(IComponentContainer container, IStateDetails<Int32> stateDetails, String restrictId, InvokeCommandCallback<Int32> setDelayCallback, String name)
            : base(container, stateDetails, setDelayCallback, name)
        {
            // The restrict id is stored lower-cased so that comparisons are case-insensitive. A
            // null restrictId throws a NullReferenceException after the base IntComponent
            // constructor has run.
            RestrictId = restrictId.ToLower();
        }

        /// <summary>
        /// Initialized a new instance of the <see cref="RestrictedIntComponent"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="restrictId">The specified unlocked restrict id, an appliance and a domain of expertise should be "unlocked" with the same restrict id in order to send commands.</param>
        /// <param name="setDelayCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">A condition that may avoid the component's <see cref="Component{T}.CurrentValue"/> from being updated based on the current statuses.</param>
        /// <param name="name">The name of the current component. The name can be specified at this level because normally is <see cref="String.Empty"/> for base commands.</param>
        /// <remarks>The parameter <paramref name="conditionForSynchronizeOnEditableStateChanging"/> takes the form of a function that should return true if the component can update its firmware state, following and changes on the UI to its associated component (static loops), or false otherwise (in this case the component will "discard" any parameter coming from the UI).</remarks>
        public RestrictedIntComponent(IComponentContainer container, IStateDetails<Int32> stateDetails, String restrictId, InvokeCommandCallback<Int32> setDelayCallback, Func<Boolean> conditionForSynchronizeOnEditableStateChanging, String name)
            : base(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging, name)
        {
            // This is the same lower-casing as in the other overload, so RestrictId is always
            // lower-case.
            RestrictId = restrictId.ToLower();
        }
    }
}
