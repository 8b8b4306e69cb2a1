using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    /// <summary>
    /// A <see cref="RemoteComponent{T}"/> (a value the device reports) that can be restricted
    /// (<see cref="IRestrictedComponent"/>), as <see cref="RestrictedRemoteableComponent.WithCommand{T}"/>
    /// is for the editable components.
    /// </summary>
    public class RestrictedRemoteComponent<T> : RemoteComponent<T>, IRestrictedComponent
    {
        private bool m_restricted;

        /// <param name="restrictId">The id of the restriction that hides this value (kept lower-case).</param>
        public RestrictedRemoteComponent(IComponentContainer container, string restrictId, IStateDetails<T> stateDetails, string name)
            : base(container, stateDetails, name)
        {
            RestrictId = restrictId.ToLower();
        }

        /// <summary>
        /// Whether the component is restricted; only a real change raises notifications.
        /// </summary>
        public bool Restricted
        {
            get => m_restricted;
            set
            {
                if (m_restricted == value)
                {
                    return;
                }
                OnPropertyChanging(nameof(Restricted), m_restricted, value);
                m_restricted = value;
                OnPropertyChanged(nameof(Restricted), !value, value);
            }
        }

        public bool AllowsDefaultCommandSend { get; set; }

        public bool AllowsVirtualStatusSet { get; set; }

        public string RestrictId { get; }
    }
}
