/*
 * Provides the shared base for the pre-output equalizer filters. It owns a locking component that
 * the subclass creates, and it saves and restores the lock state in a status registry. It also
 * exposes the internal entry points that the layer calls on every filter. Each internal underscore
 * method forwards to a protected virtual hook, so subclasses override only the hooks. The default
 * hooks do nothing, except the channel status hook, which reports true.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Operations.KDSP;

using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Models.DSP4.PreOutputEqualizer
{
	public abstract class DSP4PreOutputEqualizerFilter : EditableFilter
	{
		/// <summary>
		/// Null until InitializeComponents runs; GetStatus and SetStatus dereference it, so both
		/// need the components set up first.
		/// </summary>
		public DalroVio.Entities.Components.Base.RemoteableComponent<LockingType> Locking { get; private set; }

		protected abstract DalroVio.Entities.Components.Base.RemoteableComponent<LockingType> CreateLockingComponent();

		public override BaseStatus GetStatus(StatusOperation operation)
		{
			BaseStatus status = base.GetStatus(operation);

			// Version 1 tells SetStatus that the lock is stored as a byte rather than as a boxed
			// LockingType.
			status.Registry["version"] = 1;
			status.Registry["lock"] = (byte)this.Locking.EditableState;

			return status;
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
			base.SetStatus(status, operation);

			object val;
			int version = 0;

			// A missing or non-int version leaves version at 0, so the lock is read in the older
			// format.
			if (status.Registry.TryGetValue("version", out val))
			{
				if (val is int)
				{
					version = (int)val;
				}
			}

			//new version
			if (version > 0)
			{
				if (status.Registry.TryGetValue("lock", out val))
				{
					if (val is byte)
					{
						// Unboxing needs the exact stored type, so the byte is unboxed first and
						// then cast to LockingType.
						this.Locking.EditableState = (LockingType)(byte)val;
					}
				}
			}
			//older version
			else
			{
				if (status.Registry.TryGetValue("lock", out val))
				{
					if (val is LockingType)
					{
						this.Locking.EditableState = (LockingType)val;
					}
				}
			}
		}

		protected override void InitializeComponents()
		{
			this.Locking = this.CreateLockingComponent();
		}

		protected override IEnumerable<IComponent> GetComponents()
		{
			yield return this.Locking;
		}

		internal void _RealignRemoteStateFromEditableState()
		{
			this.OnRealignRemoteStateFromEditableState();
		}

		protected virtual void OnRealignRemoteStateFromEditableState()
		{
		}

		/// <summary>
		/// Called by the layer for each filter, which ORs the results.
		/// </summary>
		internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
		{
			return this.OnUpdateChannelStatusOperationHandler(operation);
		}

		protected virtual bool OnUpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
		{
			return true;
		}

		internal void _OnLinkdDown()
		{
			this.OnLinkDown();
		}

		protected virtual void OnLinkDown()
		{
		}

		internal void _PopulatePresetParameters(ChannelParametersCollection collection)
		{
			this.OnPopulatePresetParameters(collection);
		}

		protected virtual void OnPopulatePresetParameters(ChannelParametersCollection collection)
		{
		}

		internal void _PopulateLockingParameters(ChannelLockingParametersCollection collection)
		{
			this.OnPopulateLockingParameters(collection);
		}

		protected virtual void OnPopulateLockingParameters(ChannelLockingParametersCollection collection)
		{
		}

		public void ImportParameters(ChannelParametersCollection collection)
		{
			this.OnImportParameters(collection);
		}

		protected virtual void OnImportParameters(ChannelParametersCollection collection)
		{
		}
	}
}
