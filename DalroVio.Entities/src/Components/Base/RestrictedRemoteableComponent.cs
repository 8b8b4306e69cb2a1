using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Base
{
	/// <summary>
	/// Remoteable components that can be restricted (<see cref="IRestrictedComponent"/>): while
	/// restricted, their commands are not sent and device values are not taken (see
	/// <see cref="IComponentExtensions.IsRestricted"/>).
	/// </summary>
	public class RestrictedRemoteableComponent
	{
		/// <summary>
		/// A <see cref="RemoteableComponent.WithCommand{T}"/> with a restrict id and restriction flags.
		/// </summary>
		public class WithCommand<T> : RemoteableComponent.WithCommand<T>, IRestrictedComponent
		{
			private bool m_restricted;

			/// <param name="restrictId">The id a user must have unlocked to send this component's commands (kept lower-case).</param>
			public WithCommand(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeCommand, System.Func<bool> conditionForSynchronizeOnEditableStateChanging, string restrictId, string name)
				: base(container, stateDetails, invokeCommand, conditionForSynchronizeOnEditableStateChanging, name)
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
}
