using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Equalizers
{
	/// <summary>
	/// An inner 4-order Filter that provides a band in an equalizer.
	/// </summary>
	public abstract partial class Filter : LockableBlockBase, IFilter
	{
		#region Private Fields

		private bool m_isInnerInitialized;

		#endregion

		#region Properties

		/// <summary>
		/// Absolute (?and global?) index of the filter. It is computed by layer index * layer max number of filters + filter index.
		/// </summary>
		public int AbsoluteFilterIndex => Layer.LayerIndex * Layer.MaxFiltersNumber + FilterIndex;

		public int FilterIndex => Index;

		public ILayer Layer { get; private set; }

		/// <summary>
		/// Allows generating frequency response curves in the equalizer.
		/// </summary>
		public BaseFilterFrequencyResponseGenerator FrequencyResponseGenerator { get; private set; }

		/// <summary>
		/// The enable state is an editable state that is toggled when the util is clicked in the plots.
		/// Allows show or hide from the result a single Generators.
		/// </summary>
		public virtual bool IsEnabled
		{
			// Without an Enable component the filter counts as enabled and setting IsEnabled does
			// nothing.
			get => Enable?.EditableState ?? true;
			set
			{
				if (Enable != null)
					Enable.EditableState = value;
			}
		}

		public Enable Enable { get; private set; }

		public bool IsGroupFilter => Layer is Layer { IsGroupLayer: true };

		#endregion

		#region Constructors

		protected Filter(string blockId, IComponentContainer parent) : base(blockId, parent)
		{

		}

		protected Filter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
			: base(blockId, components, parent)
		{

		}

		#endregion

		#region Private Methods

		private void Enable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName != nameof(Components.Enable.EditableState))
				return;

			OnPropertyChanged(nameof(IsEnabled));
		}

		private void AttachHandlers()
		{
			Enable.PropertyChanged += Enable_PropertyChanged;
		}

		private void DetachHandlers()
		{
			Enable.PropertyChanged -= Enable_PropertyChanged;
		}

		#endregion

		#region Inner Methods

		internal void _Added()
		{
			OnPropertyChanged(nameof(GlobalIndex));
			OnAdded();
		}

		internal void _Removed()
		{
			// Handlers are detached before Dispose, which detaches them again through
			// DisposeComponents; the second removal of an already removed handler has no effect.
			DetachHandlers(); //Preventing multiple removal command multiplications

			OnPropertyChanged(nameof(GlobalIndex));
			OnRemoved();
			Dispose();
		}

		internal void _Removing()
		{
			OnRemoving();
		}

		#endregion

		#region Protected Methods

		protected abstract BaseFilterFrequencyResponseGenerator CreateFrequencyResponseGenerator();

		/// <summary>
		/// Options to exlude some filter eqs to have their processing computed or not.
		/// </summary>
		protected virtual bool CanCheckProcessingFrom(IFilter filter) => true;

		/// <summary>
		/// Options to exlude some filter eqs to be syncronyzed with or not.
		/// </summary>
		protected virtual bool CanSyncFrom(IFilter filter) => true;

		protected override void DisposeComponents()
		{
			DetachHandlers();
			base.DisposeComponents();
		}

		/// <summary>
		/// Initializes all Components of a filter instance
		/// </summary>
		/// <remarks>In Most of the cases the number of the components is common to multiple filter and it is store 
		/// in th equalizer metaobject. In that cases, this code should be called by the equalizer.
		/// </remarks>
		protected virtual void InitializeComponents()
		{
			// Guards against the equalizer and InnerInitialize both initializing components, which
			// would add Enable twice.
			if (m_isInnerInitialized)
				throw new System.Exception("Components were already initialized");

			m_isInnerInitialized = true;

			Enable = GetEnableComponent();
			AddComponent(Enable);
		}

		protected abstract bool InnerIsProcessingEqual(IFilter otherFilter);

		/// <summary>
		/// Method wheere is defined yhe specific logic for syncronising the current filter with another one.
		/// </summary>
		protected abstract void InnerSync(IFilter basedOn);

		/// <summary>
		/// Order matters: the generator exists before components, and AttachHandlers needs Enable
		/// to be set by InitializeComponents.
		/// </summary>
		protected override void InnerInitialize()
		{
			base.InnerInitialize();

			FrequencyResponseGenerator = CreateFrequencyResponseGenerator();
			OnPropertyChanged(nameof(FrequencyResponseGenerator));

			InitializeComponents();

			AttachHandlers();
		}

		protected virtual void OnAdded()
		{
		}

		protected virtual void OnAdded(Filter filter)
		{
		}

		protected virtual void OnRemoved()
		{
		}

		protected virtual void OnRemoving()
		{
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// A read-only view of this filter under another parent; kinds with no read-only view
		/// (crossover, custom FIR) refuse.
		/// </summary>
		public virtual ReadOnlyFilter AsReadOnly(IComponentContainer parent)
		{
			throw new System.NotSupportedException(GetType().Name + " has no read-only view");
		}


		/// <summary>
		/// EnableInvokeCommand() allows to invoke command on enable, thanks to the remote management of the system base.
		/// </summary>
		/// <param name="value"></param>
		public virtual void EnableInvokeCommand(bool value)
		{
			InvokeCommand(new SetEnable(value, GetBlockPath() + '.' + nameof(Enable)));
		}

		public override void SetParent(IBlock parent)
		{
			base.SetParent(parent);
			// Layer is updated only for Layer parents; with another parent type the previous Layer
			// is kept, and AbsoluteFilterIndex reads it.
			if (parent is Layer filterParent)
				Layer = filterParent;
		}

		public virtual void Reset()
		{
			// Reset does nothing when Enable or its state details are absent.
			if (Enable?.StateDetails != null)
				Enable.EditableState = Enable.StateDetails.Default;
		}

		/// <summary>
		/// Syncs the filter parameters with another filter instance.
		/// </summary>
		public void Sync(IFilter basedOn)
		{
			// A null or excluded source leaves the filter unchanged instead of throwing.
			if (basedOn == null || !CanSyncFrom(basedOn))
				return;

			InnerSync(basedOn);
		}

		/// <summary>
		/// Checks whethe thw current filter is processing equal to another one.
		/// </summary>
		public bool IsProcessingEqual(IFilter otherFilter)
		{
			// A null or excluded filter is reported as not equal.
			if (otherFilter == null || !CanCheckProcessingFrom(otherFilter))
				return false;

			return InnerIsProcessingEqual(otherFilter);
		}

		#endregion
	}
}
