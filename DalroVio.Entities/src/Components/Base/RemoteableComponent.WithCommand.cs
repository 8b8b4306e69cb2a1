/*
 * Wraps a remoteable component so that the base class's synchronize requests end in a
 * caller-supplied invoke callback. A request is forwarded only while the component exists and is
 * neither paused nor waiting. Changing IsWaiting from true to false then sends the current
 * editable state once. Before each invoke, restriction info decides whether the value is sent as
 * is, replaced by the state default, or dropped, and an unusable component drops every call.
 * WithCommandIgnoreDesync behaves the same way but also carries the ISkipDesync marker.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Base
{
	public class RemoteableComponent
	{
		public RemoteableComponent()
		{
		}

		public class WithCommand<T> : RemoteableComponent<T>, IPauseable
		{
			private bool m_IsUsable = true;
			private InvokeCommandCallback<T> m_InvokeCommand = null;
			public bool IsPaused { get; set; }
			public bool IsUsable
			{
				get
				{
					return m_IsUsable;
				}
				set
				{
					var previous = m_IsUsable;
					m_IsUsable = value;
					if (m_IsUsable != previous)
					{
						OnPropertyChanged(nameof(IsUsable), previous, m_IsUsable);
					}
				}
			}
			protected bool m_IsWaiting = false;
			public bool IsWaiting
			{
				get
				{
					return m_IsWaiting;
				}
				set
				{
					var previous = m_IsWaiting;
					// ExecuteCommand runs before m_IsWaiting is updated, so the deferred invoke
					// happens while the flag still reads true. It still goes through because
					// InnerInvokeCommand does not check IsWaiting. Setting true to true or false
					// to false invokes nothing.
					if (previous && !value)
					{
						ExecuteCommand();
					}
					m_IsWaiting = value;
					if (m_IsWaiting != previous)
					{
						OnPropertyChanged(nameof(IsWaiting), previous, m_IsWaiting);
					}
				}
			}
			public InvokeCommandCallback<T> InvokeCommand
			{
				get
				{
					return m_InvokeCommand;
				}
				set
				{
					m_InvokeCommand = value;
				}
			}

			public WithCommand(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeCommand) : this(container, stateDetails, invokeCommand, null, "")
			{
			}

			public WithCommand(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeCommand, string name) : this(container, stateDetails, invokeCommand, null, name)
			{
			}

			public WithCommand(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeCommand, System.Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, conditionForSynchronizeOnEditableStateChanging, name)
			{
				IsPaused = false;
				IsUsable = true;
				// By the time a null callback makes this throw, the base constructor and the
				// IsUsable assignment have already run.
				if (invokeCommand is null)
				{
					throw new System.ArgumentNullException("InnerInvokeCommand");
				}
				m_InvokeCommand = invokeCommand;
			}

			///<Inheritdoc/>
			protected override void OnRequestSynchronize(T value)
			{
				if (Exist && !IsPaused && !IsWaiting)
				{
					InnerInvokeCommand(value);
				}
			}

			///<Inheritdoc/>
			protected override void OnRequestSynchronize()
			{
				if (Exist && !IsPaused && !IsWaiting)
				{
					InnerInvokeCommand(EditableState);
				}
			}

			protected virtual void ExecuteCommand()
			{
				InnerInvokeCommand(EditableState);
			}

			private void InnerInvokeCommand(T value)
			{
				if (IsUsable is false)
				{
					return;
				}
				this.GetRestrictionInfo(out var isValueRestricted, out var useDefaultValue, out var debugMessage);
				// A restricted value is never sent as given. With useDefaultValue the default
				// replaces it; if no default is available, or default use is off, the call is
				// dropped without notice.
				if (isValueRestricted)
				{
					if (useDefaultValue)
					{
						if (TryGetInvokeDefaultValue(out var defaultValue))
						{
							value = defaultValue;
						}
						else
						{
							return;
						}
					}
					else
					{
						return;
					}
				}
				m_InvokeCommand(value);
			}

			protected virtual bool TryGetInvokeDefaultValue(out T value)
			{
				// Returns false only when StateDetails is not an IStateDetails<T>, and then a
				// restricted invoke returns without calling back.
				if (StateDetails is IStateDetails<T> stateDetailsT)
				{
					value = stateDetailsT.Default;
					return true;
				}
				else 
				{
					value = default(T);
					return false;
				}
			}
		}

		public class WithCommandIgnoreDesync<T> : WithCommand<T>, ISkipDesync
		{
			public WithCommandIgnoreDesync(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeCommand) : this(container, stateDetails, invokeCommand, null, "")
			{
			}

			public WithCommandIgnoreDesync(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeCommand, string name) : this(container, stateDetails, invokeCommand, null, name)
			{
			}

			public WithCommandIgnoreDesync(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeCommand, System.Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, invokeCommand, conditionForSynchronizeOnEditableStateChanging, name)
			{
			}
		}
	}
}
