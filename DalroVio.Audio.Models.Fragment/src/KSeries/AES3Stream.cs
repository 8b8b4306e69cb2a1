using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System.Collections.Generic;
using System.Globalization;

#nullable enable

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// One AES3 stream of a Kaesop, shown only as values reported by the device. GetStatus and
	/// SetStatus carry nothing for it.
	/// </summary>
	public sealed class AES3Stream : ComponentContainer
	{
		#region STATE FLAGS

		/// <summary>
		/// Zero-based position of this stream in the Kaesop's AES3StreamStatuses array. Names show
		/// it plus one, so index 0 appears as "AES3 stream 1".
		/// </summary>
		private int m_Index;

		#endregion
		#region PROPERTIES

		/// <summary>
		/// Gets the <see cref="Kaesop"/> that contains the <see cref="AES3Stream"/>.
		/// </summary>
		public Kaesop? Kaesop
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a <see cref="RemoteComponent{T}"/> that represents a counter of the Header and Syncronous CRC errors.
		/// </summary>
		public RemoteComponent<int> Checks
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a <see cref="RemoteComponent{T}"/> that represents the signal transmission status.
		/// </summary>
		public RemoteComponent<DirectionState> Direction
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a <see cref="RemoteComponent{T}"/> that represents a counter of the transmission direction changes.
		/// </summary>
		public RemoteComponent<int> DirectionChanges
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a <see cref="RemoteComponent{T}"/> that represents counter of the sample data validity bit and the Channel Status and User data asynchronous CRC errors.
		/// </summary>
		public RemoteComponent<int> Errors
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a <see cref="RemoteComponent{T}"/> that represents the AES3 signal presence or absence.
		/// </summary>
		public RemoteComponent<bool> SignalPresence
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a <see cref="RemoteComponent{T}"/> that represents the AES3 stream frequency. If the signal is asyncronous or is not present the value is NaN.
		/// </summary>
		public RemoteComponent<double> StreamFrequency
		{
			get;
			private set;
		}

		#endregion
		#region CONSTRUCTORS

		internal AES3Stream()
		{
		}

		#endregion
		#region BASE IMPLEMENTATION

		/// <summary>
		/// Returns null and SetStatus ignores its input, so this stream contributes nothing when
		/// status is saved or cloned.
		/// </summary>
		public override BaseStatus? GetStatus(StatusOperation operation)
		{
			return null;
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
		}

		/// <summary>
		/// Components are null until _Initialize runs, so enumerating them before that point yields
		/// nulls.
		/// </summary>
		protected override IEnumerable<IComponent> GetComponents()
		{
			yield return this.Checks;
			yield return this.Direction;
			yield return this.DirectionChanges;
			yield return this.Errors;
			yield return this.SignalPresence;
			yield return this.StreamFrequency;
		}

		#endregion
		#region OPERATIONS

		internal void _Initialize(Kaesop parent, int index)
		{
			// Initialization can happen only once; a second call throws, since Kaesop is set and
			// never cleared.
			if (this.Kaesop != null)
			{
				throw new System.InvalidOperationException("The AES3Stream is already initialized");
			}

			this.Kaesop = parent;
			m_Index = index;

			// Must follow setting Kaesop, because InitializeComponents reads the amplifier model
			// through it.
			this.InitializeComponents();
		}

		#endregion
		#region PRIVATE METHODS

		private void InitializeComponents()
		{
			// This requires the amplifier model to implement IComponentAwareEntityModel and be
			// non-null; otherwise the cast or dereference throws.
			IComponentAwareEntityModel _Model = ((IComponentAwareEntityModel)this.Kaesop!.Amplifier.Model!);
			this.Checks = new RemoteComponent<int>(this, _Model.GetStateDetails<DiscreteStateDetails>(AES3ChecksStateDescriptor.Instance));
			this.Direction = new RemoteComponent<DirectionState>(this, _Model.GetStateDetails<EnumerableStateDetails<DirectionState>>(AES3DirectionStateDescriptor.Instance));
			this.DirectionChanges = new RemoteComponent<int>(this, _Model.GetStateDetails<DiscreteStateDetails>(AES3DirectionChangesStateDescriptor.Instance));
			this.Errors = new RemoteComponent<int>(this, _Model.GetStateDetails<DiscreteStateDetails>(AES3ErrorsStateDescriptor.Instance));
			this.SignalPresence = new RemoteComponent<bool>(this, _Model.GetStateDetails<BooleanStateDetails>(AES3SignalPresenceStateDescriptor.Instance));
			this.StreamFrequency = new RemoteComponent<double>(this, _Model.GetStateDetails<NumericalStateDetails>(AES3StreamFrequencyStateDescriptor.Instance));
		}

		/// <summary>
		/// Marks every reported value as invalid while the link is down, instead of keeping the
		/// last received values.
		/// </summary>
		internal void _OnLinkDown()
		{
			this.Checks.InvalidateRemoteState();
			this.Direction.InvalidateRemoteState();
			this.DirectionChanges.InvalidateRemoteState();
			this.Errors.InvalidateRemoteState();
			this.SignalPresence.InvalidateRemoteState();
			this.StreamFrequency.InvalidateRemoteState();
		}

		internal bool _UpdateKAESOPStatusOperationHandler(Audio.Common.Operations.KAESOP.UpdateStatus operation)
		{
			// Reads the entry at m_Index; the status array must have at least m_Index + 1 entries,
			// or this throws. Always returns true once the update succeeds.
			AES3StreamStatus _Status = operation.Status.AES3StreamStatuses[m_Index];
			this.Checks.UpdateRemoteState(_Status.Checks);
			this.Direction.UpdateRemoteState(_Status.Direction);
			this.DirectionChanges.UpdateRemoteState(_Status.DirectionChanges);
			this.Errors.UpdateRemoteState(_Status.Errors);
			this.SignalPresence.UpdateRemoteState(_Status.IsSignalPresent);
			this.StreamFrequency.UpdateRemoteState(_Status.StreamFrequency);
			return true;
		}

		#endregion
		#region INFRASTRUCTURE

		protected override IComponentContainer GetParent()
		{
			return this.Kaesop!;
		}

		/// <summary>
		/// InvariantCulture keeps the name identical whatever the user's locale.
		/// </summary>
		protected override string GetContainerName() => string.Format(CultureInfo.InvariantCulture, "AES3 stream {0}", m_Index + 1);

		protected override string GetContainerDescription() => "The AES3 audio stream";

		#endregion
	}
}
