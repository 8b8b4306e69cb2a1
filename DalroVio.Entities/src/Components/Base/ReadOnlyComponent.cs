/*
 * Presents an editable component as read-only. Every state getter reads through to the wrapped
 * ReferenceComponent, and the setters for editable state throw. The constructor subscribes to the
 * reference's PropertyChanging and PropertyChanged events and re-raises them with this wrapper as
 * sender. Changing events are forwarded synchronously, but changed events are queued to the thread
 * pool, so their subscribers and the virtual hooks run on another thread after the source's setter
 * has returned. Disposing detaches the wrapper and clears the reference; after that, getters fall
 * back to default(T) and Unbound details.
 */
using DalroVio.BaseImplementations;
using DalroVio.ComponentModel;
using System;
using System.ComponentModel;

namespace DalroVio.Entities.Components.Base
{
	/// <summary>
	/// A component that wraps a component to always return an immutable value
	/// </summary>
	public class ReadOnlyComponent<T> : DisposableBase, Entities.Components.Generic.IReadOnlyComponent<T>
	{
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// May be null, since neither constructor checks it. GetComponentPath tolerates a null
		/// container, but ViewModelGroupId throws.
		/// </summary>
		private IComponentContainer m_Container;
		public Entities.Components.Generic.IEditableComponent<T> ReferenceComponent { get; private set; }

		/// <summary>
		/// Stays false unless the state-details constructor is used. That constructor sets the
		/// field directly, so no Exist change event is raised.
		/// </summary>
		bool m_Exist;
		private bool m_Serializable  = true;
		
		#region Constructors

		/// <summary>
		/// The chained constructor runs first, wrapping a new EditableComponent that has no
		/// container. Only this overload starts with Exist true.
		/// </summary>
		public ReadOnlyComponent(IComponentContainer container, Entities.Components.Generic.IStateDetails<T> stateDetails)
			:this(container, new EditableComponent<T>(null,stateDetails))
		{
			m_Exist = true;
		}

		public ReadOnlyComponent(IComponentContainer container, Entities.Components.Generic.IEditableComponent<T> referenceComponent)
		{
			// Only DisposeManagedResources sets ReferenceComponent to null afterwards, which is
			// why the getters still guard against null.
			if (referenceComponent == null)
			{
				throw new ArgumentNullException("referenceComponent");
			}

			m_Container = container;

			this.ReferenceComponent = referenceComponent;
			this.ReferenceComponent.PropertyChanging += new PropertyChangingEventHandler(OnComponentPropertyChanging);
			this.ReferenceComponent.PropertyChanged += new PropertyChangedEventHandler(OnComponentPropertyChanged);
		}

		#endregion
		
		#region Properties
		object IComponent.State
		{
			get
			{
				return this.EditableState;	
			}
		}
	
		public Entities.Components.Generic.IStateDetails<T> StateDetails
		{
			// Falls back to the Unbound instance once disposal has cleared the reference.
			get { return ReferenceComponent?.StateDetails ?? Entities.Components.Base.StateDetails<T>.Unbound; }
		}
		
		/// <summary>
		/// The generic State and the untyped State both return the reference's EditableState; no
		/// separate value is kept.
		/// </summary>
		T Entities.Components.Generic.IComponent<T>.State
		{
			get
			{
				return this.EditableState;	
			}
		}

		IComponentContainer IComponent.Container
		{
			get { return m_Container; }
		}

		IStateDetails IComponent.StateDetails
		{
			get { return StateDetails; }
		}

		T Entities.Components.Generic.IEditableComponent<T>.EditableState 
		{
			get
			{
				return this.EditableState;
			}
			set
			{
				throw new InvalidOperationException("Setting the editable state for a read-only component is not allowed");
			}
		}

		object IEditableComponent.RawEditableState
		{
			get
			{
				return this.RawEditableState;
			}
		}

		public T RawEditableState 
		{
			get
			{
				return ReferenceComponent== null ? default(T) : ReferenceComponent.RawEditableState;
			}
		}

		object IReadOnlyComponent.EditableState
		{
			get
			{
				return this.EditableState;
			}
		}

		object IEditableComponent.EditableState
		{
			get
			{
				return EditableState;
			}
			set
			{
				throw new InvalidOperationException("Setting the editable state for a read-only component is not allowed");
			}
		}

		public T EditableState
		{
			get
			{
				return ReferenceComponent == null ? default(T) : ReferenceComponent.EditableState;
			}
		}

		public bool Exist
		{
			get
			{
				return m_Exist;
			}
			set
			{
				// The change is raised only on a real change, and because the value is a bool the
				// old value is always !value.
				if (m_Exist != value)
				{
					m_Exist = value;
					OnPropertyChanged("Exist", !value, value);
				}
			}
		}

		/// <summary>
		/// A plain flag that defaults to true and raises no change event.
		/// </summary>
		public bool Serializable { get => m_Serializable; set { m_Serializable = value; } }

		public string Description
		{
			get
			{
				if (ReferenceComponent != null)
					return ReferenceComponent.Description;
				else
					return null;
			}
			// Description is the one pass-through that still writes to the reference; after
			// disposal the write is silently dropped.
			set 
			{
				if (ReferenceComponent != null)
					ReferenceComponent.Description = value;
			}
		}

		public IComponent LinkedComponent
		{
			get { throw new NotImplementedException(); }
		}

		public bool IamLinked
		{
			get { throw new NotImplementedException(); }
		}

		public bool IamLinkable 
		{ 
			get { return false; }
			set { throw new NotImplementedException(); }
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				string oldValue = m_Name;
				m_Name = value;
				// Any name change clears the cached path, so the next GetComponentPath call
				// rebuilds it with the new name.
				if (oldValue != m_Name)
				{
					m_cachedComponentPath = null;
					OnPropertyChanged("Name", oldValue, m_Name);
				}
			}
		}
		protected string m_Name;

		#endregion

		#region Methods

		public void ReEvaluateEditableState()
		{
			ReferenceComponent?.ReEvaluateEditableState();
		}

		#region event handling

		void OnComponentPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			// Property names other than EditableState, State and StateDetails, and null names, are
			// dropped. If an argument is not the matching generic args type, the cast throws
			// InvalidCastException back into the reference's raiser.
			void EventRely(object e)
			{
				PropertyChangingEventArgs argument = e as PropertyChangingEventArgs;
				if (argument == null || argument.PropertyName == null)
				{
					return;
				}
				if (argument.PropertyName.Equals("EditableState"))
				{
					var eventArgs = (DalroVio.ComponentModel.PropertyChangingEventArgs<T>)(object)argument;
					OnPropertyChanging(argument.PropertyName, eventArgs.OldValue, eventArgs.NewValue);
				}
				else if (argument.PropertyName.Equals("State"))
				{
					var eventArgs = (DalroVio.ComponentModel.PropertyChangingEventArgs<T>)(object)argument;
					OnPropertyChanging(argument.PropertyName, eventArgs.OldValue, eventArgs.NewValue);
				}
				else if (argument.PropertyName.Equals("StateDetails"))
				{
					var eventArgs = (DalroVio.ComponentModel.PropertyChangingEventArgs<Entities.Components.Generic.IStateDetails<T>>)(object)argument;
					OnPropertyChanging(argument.PropertyName, eventArgs.OldValue, eventArgs.NewValue);
				}
			}
			// Forwarding runs on the caller's thread before this handler returns, so subscribers
			// are notified before the change happens.
			EventRely(e);
		}

		void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			void EventRely(object e)
			{
				PropertyChangedEventArgs argument = e as PropertyChangedEventArgs;
				if (argument == null || argument.PropertyName == null)
				{
					return;
				}
				// For EditableState and StateDetails, the matching virtual hook runs before
				// PropertyChanged is raised. For State, only the event is raised.
				if (argument.PropertyName.Equals("EditableState"))
				{
					var eventArgs = (DalroVio.ComponentModel.PropertyChangedEventArgs<T>)(object)argument;
					OnEditableStateChanged(eventArgs.OldValue, eventArgs.NewValue);
					OnPropertyChanged(argument.PropertyName, eventArgs.OldValue, eventArgs.NewValue);
				}
				else if (argument.PropertyName.Equals("State"))
				{
					var eventArgs = (DalroVio.ComponentModel.PropertyChangedEventArgs<T>)(object)argument;
					OnPropertyChanged(argument.PropertyName, eventArgs.OldValue, eventArgs.NewValue);
				}
				else if (argument.PropertyName.Equals("StateDetails"))
				{
					var eventArgs = (DalroVio.ComponentModel.PropertyChangedEventArgs<Entities.Components.Generic.IStateDetails<T>>)(object)argument;
					OnStateDetailsChanged(eventArgs.OldValue, eventArgs.NewValue);
					OnPropertyChanged(argument.PropertyName, eventArgs.OldValue, eventArgs.NewValue);
				}
			}

			// The work item returns at once, so the reference's setter does not wait for
			// subscribers. Two queued changes may run concurrently or out of order, and the
			// wrapper may already be disposed when one runs.
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(EventRely), e);

		}

		/// <summary>
		/// Called from the pool thread queued in OnComponentPropertyChanged, not on the thread that
		/// made the change.
		/// </summary>
		protected virtual void OnStateDetailsChanged(Entities.Components.Generic.IStateDetails<T> oldValue, Entities.Components.Generic.IStateDetails<T> newValue)
		{
		}

		protected virtual void OnEditableStateChanged(T oldValue, T newValue)
		{
		}

		protected virtual void OnPropertyChanged<TValue>(string propertyName, TValue oldValue, TValue newValue)
		{
			// The handler is copied to a local so an unsubscribe between the null check and the
			// call cannot leave a null delegate to invoke.
			var handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new DalroVio.ComponentModel.PropertyChangedEventArgs<TValue>(propertyName, oldValue, newValue));
			}
		}

		protected virtual void OnPropertyChanging<TValue>(string propertyName, TValue oldValue, TValue newValue)
		{
			var handler = this.PropertyChanging;
			if (handler != null)
			{
				handler(this, new DalroVio.ComponentModel.PropertyChangingEventArgs<TValue>(propertyName, oldValue, newValue));
			}
		}

		#endregion

		#region Dispose Pattern

		protected override void DisposeManagedResources()
		{
			// The property is cleared before unsubscribing, so getters fall back to defaults from
			// here on. Removal works with new delegates because delegates to the same method and
			// target compare equal.
			var referenceComponent = this.ReferenceComponent;
			if (referenceComponent != null)
			{
				this.ReferenceComponent = null;
				referenceComponent.PropertyChanging -= new PropertyChangingEventHandler(OnComponentPropertyChanging);
				referenceComponent.PropertyChanged -= new PropertyChangedEventHandler(OnComponentPropertyChanged);
			}
			base.DisposeManagedResources();
		}


		#endregion

		public void LinkComponent(IComponent linkedComponent, string propertyLinked)
		{
			throw new NotImplementedException();
		}

		public void LinkComponent(IComponent linkedComponent, string propertyLinked, Func<bool> canSynchronize)
		{
			throw new NotImplementedException();
		}

		public void LinkComponent(IComponent linkedComponent, string sourcePropertyLinked, string destPropertyLinked)
		{
			throw new NotImplementedException();
		}

		public void LinkComponent(IComponent linkedComponent, string sourcePropertyLinked, string destPropertyLinked, Func<bool> canSynchronize)
		{
			throw new NotImplementedException();
		}

		public string GetComponentPath()
		{
			// The cache is reused only while the container returns the very same string instance
			// (ReferenceEquals), so an equal but newly built container path forces a rebuild.
			string containerPath = m_Container?.GetContainerPath();
			// The cache field is read once into a local so that a concurrent Name change clearing
			// it cannot alter what this call returns.
			string cachedPath = m_cachedComponentPath;
			if (cachedPath != null && object.ReferenceEquals(containerPath, m_containerPathWhenCached))
			{
				return cachedPath;
			}
			// Example: container path "Root.Pump" and Name "Speed" give "Root.Pump.Speed". With no
			// container the result is "Speed", or "" when Name is null. With a container and a
			// null Name it is "Root.Pump.".
			string path = (containerPath == null) ? (this.Name ?? string.Empty) : containerPath + "." + this.Name;
			m_containerPathWhenCached = containerPath;
			m_cachedComponentPath = path;
			return path;
		}

		public void UnLinkComponent()
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// These two fields are the path cache: the last built path and the container path it was
		/// built from.
		/// </summary>
		string m_cachedComponentPath;
		string m_containerPathWhenCached;
		#endregion

		/// <summary>
		/// Reads the group id from the container and throws a plain Exception when there is no
		/// container.
		/// </summary>
		public virtual Guid ViewModelGroupId => m_Container?.ViewModelGroupId ?? throw new Exception("container can't be null");
	}
}
