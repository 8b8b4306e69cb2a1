/*
 * Abstract base for a DSP4 output equalizer filter that owns a single locking component, stores
 * its state in a versioned status registry, and restores it from that registry. Subclasses create
 * the component and may override protected hooks. Internal forwarding methods call those hooks,
 * and ImportParameters is the public one. The default hooks do nothing, and the channel-status
 * hook returns true.
 */
using System.Collections.Generic;

using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.DSP4.OutputEqualizer
{
    public abstract class DSP4OutputEqualizerFilter
        : EditableFilter
    {
        /// <summary>
        /// Called only from InitializeComponents, so Locking stays null until that runs.
        /// </summary>
        protected abstract RemoteableComponent<LockingType>
            CreateLockingComponent();

        public RemoteableComponent<LockingType> Locking
        {
            get;
            private set;
        }

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            BaseStatus status = base.GetStatus(operation);

            // Writes version 1 so that SetStatus knows the lock entry below is stored as a byte
            // rather than as the enum.
            status.Registry["version"] = 1;
            status.Registry["lock"] = (byte)Locking.EditableState;

            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);
            {
                object obj;
                // Stays 0 when "version" is missing or not an int, which selects the older format
                // where "lock" holds a LockingType value.
                int status_version = 0;
                if (status.Registry.TryGetValue("version", out obj) &&
                    (obj is int)
                )
                {
                    status_version = (int)obj;

                }

                // For example, version 1 with lock (byte)2 sets EditableState to (LockingType)2.
                // If the lock entry is missing or has another type, Locking keeps its current
                // state.
                if (status_version > 0)
                {
                    if (status.Registry.TryGetValue("lock", out obj) &&
                        (obj is byte)
                    )
                    {
                        Locking.EditableState = (LockingType)(byte)obj;
                    }
                }
                else
                {
                    if (status.Registry.TryGetValue("lock", out obj) &&
                        (obj is LockingType)
                    )
                    {
                        Locking.EditableState = (LockingType)obj;
                    }
                }
            }

        }

        protected override void InitializeComponents()
        {
            this.Locking = CreateLockingComponent();
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            // Locking is the only component yielded.
            yield return Locking;
        }

        internal void _RealignRemoteStateFromEditableState()
        {
            this.OnRealignRemoteStateFromEditableState();
        }

        protected virtual void OnRealignRemoteStateFromEditableState()
        {
        }

        internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            return OnUpdateChannelStatusOperationHandler(operation);
        }

        /// <summary>
        /// By default the update is reported as handled.
        /// </summary>
        protected virtual bool OnUpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            return true;
        }

        internal void _OnLinkdDown()
        {
            OnLinkDown();
        }

        protected virtual void OnLinkDown()
        {
        }

        internal void _PopulatePresetParameters(ChannelParametersCollection collection)
        {
            OnPopulatePresetParameters(collection);
        }

        protected virtual void OnPopulatePresetParameters(ChannelParametersCollection collection)
        {
        }

        internal void _PopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
            OnPopulateLockingParameters(collection);
        }

        protected virtual void OnPopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
        }

        /// <summary>
        /// Unlike the internal forwarders, this entry point is public.
        /// </summary>
        public void ImportParameters(ChannelParametersCollection collection)
        {
            OnImportParameters(collection);
        }

        protected virtual void OnImportParameters(ChannelParametersCollection collection)
        {
        }
    }
}
