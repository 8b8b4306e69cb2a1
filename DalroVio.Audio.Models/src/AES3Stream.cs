/*
 * Models one AES3 stream of a Kaesop as six remote state components: CRC checks, direction,
 * direction changes, errors, signal presence and sampling frequency. The object is built empty,
 * and _Initialize must then be called once with the parent and a stream index to create the
 * components from the amplifier model's state details. Incoming status updates read this stream's
 * entry by that index and push each value into its component. When the link goes down, all six
 * components have their remote state invalidated.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Common.Operations.KAESOP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models
{
	/// <summary>
	/// This entity models an AES3 stream of a Kaesop digital audio processor.
	/// </summary>
	public sealed class AES3Stream : ComponentContainer
	{
		/// <summary>
		/// the kaesop containing this steram
		/// </summary>
		public Kaesop Kaesop { get; private set; }

		#region Components

		/// <summary>
		/// the cyclic redundancy check errors
		/// </summary>
		public RemoteComponent<int> Checks { get; private set; }

		/// <summary>
		/// the kaesop take direction state: receiving or sending
		/// </summary>
		public RemoteComponent<DirectionState> Direction { get; private set; }

		/// <summary>
		/// the number of Direction direction changes
		/// </summary>
		public RemoteComponent<int> DirectionChanges { get; private set; }

		/// <summary>
		/// the number of general errors (bi-phase, parity, and length)
		/// </summary>
		public RemoteComponent<int> Errors { get; private set; }

		/// <summary>
		/// the presence of an AES3 signal
		/// </summary>
		public RemoteComponent<bool> SignalPresence { get; private set; }

		/// <summary>
		/// the sampling frequency in hertz
		/// </summary>
		public RemoteComponent<double> StreamFrequency { get; private set; }

		#endregion

		/// <summary>
		/// The unique constructor.
		/// </summary>
		internal AES3Stream() { }

		public override BaseStatus GetStatus(StatusOperation operation)
		{
			return null;
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
		}

		/// <summary>
		/// Yields the six components in a fixed order; before _Initialize has run, each of them is
		/// still null.
		/// </summary>
		protected override IEnumerable<IComponent> GetComponents()
		{
			yield return Checks;
			yield return Direction;
			yield return DirectionChanges;
			yield return Errors;
			yield return SignalPresence;
			yield return StreamFrequency;
		}

		/// <summary>
		/// Zero-based position of this stream. It is used both to pick this stream's entry from the
		/// status update and, plus one, to build the container name.
		/// </summary>
		int m_Index;

		/// <summary>
		/// A non-null Kaesop marks the stream as initialized, so a second call throws instead of
		/// replacing the parent or the components.
		/// </summary>
		internal void _Initialize(Kaesop parent, int index)
		{
			if (Kaesop != null)
				throw new InvalidOperationException("The AES3Stream is already initialized");

			Kaesop = parent;
			m_Index = index;
			InitializeComponents();
		}

		void InitializeComponents()
		{
			// The amplifier's model must implement IComponentAwareEntityModel, or this cast
			// throws. Each component gets the state details registered for its descriptor.
			var model = (IComponentAwareEntityModel)Kaesop.Amplifier.Model;

			Checks = new RemoteComponent<int>(
				this,
				model.GetStateDetails<DiscreteStateDetails>(AES3ChecksStateDescriptor.Instance));

			Direction = new RemoteComponent<DirectionState>(
				this,
				model.GetStateDetails<EnumerableStateDetails<DirectionState>>(AES3DirectionStateDescriptor.Instance));

			DirectionChanges = new RemoteComponent<int>(
				this,
				model.GetStateDetails<DiscreteStateDetails>(AES3DirectionChangesStateDescriptor.Instance));

			Errors = new RemoteComponent<int>(
				this,
				model.GetStateDetails<DiscreteStateDetails>(AES3ErrorsStateDescriptor.Instance));

			SignalPresence = new RemoteComponent<bool>(
				this,
				model.GetStateDetails<BooleanStateDetails>(AES3SignalPresenceStateDescriptor.Instance));

			StreamFrequency = new RemoteComponent<double>(
				this,
				model.GetStateDetails<NumericalStateDetails>(AES3StreamFrequencyStateDescriptor.Instance));
		}

		/// <summary>
		/// Invalidates the remote state of all six components together, so none of them is left
		/// holding a value from before the link loss.
		/// </summary>
		internal void _OnLinkDown()
		{
			Checks.InvalidateRemoteState();
			Direction.InvalidateRemoteState();
			DirectionChanges.InvalidateRemoteState();
			Errors.InvalidateRemoteState();
			SignalPresence.InvalidateRemoteState();
			StreamFrequency.InvalidateRemoteState();
		}

		#region Operation Handlers

		/// <summary>
		/// Takes the status entry at m_Index and copies its six fields into the matching
		/// components. Returns true in every case that reaches the end.
		/// </summary>
		internal bool _UpdateKAESOPStatusOperationHandler(UpdateStatus operation)
		{
			var streamStatus = operation.Status.AES3StreamStatuses[m_Index];
			Checks.UpdateRemoteState(streamStatus.Checks);
			Direction.UpdateRemoteState(streamStatus.Direction);
			DirectionChanges.UpdateRemoteState(streamStatus.DirectionChanges);
			Errors.UpdateRemoteState(streamStatus.Errors);
			SignalPresence.UpdateRemoteState(streamStatus.IsSignalPresent);
			StreamFrequency.UpdateRemoteState(streamStatus.StreamFrequency);
			return true;
		}

		#endregion

		protected override IComponentContainer GetParent() => Kaesop;

		/// <summary>
		/// The name is shown one-based; for example, index 0 becomes "AES3 stream 1".
		/// </summary>
		protected override string GetContainerName() => string.Format("AES3 stream {0}", m_Index + 1);

		protected override string GetContainerDescription() => "The AES3 audio stream";
	}
}
