using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using static DalroVio.Audio.Common.Utilities;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Represents a source from a signal source group on the SourceBlock.
    /// </summary>
    public class SourceBlock : RestrictedBlock
    {
        /// <summary>
        /// Per-class overrides consulted before the base lookup; entries here win over anything the
        /// base class would return for the same key.
        /// </summary>
        private static Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static SourceBlock()
        {
            // Only the actual pilot tone flag is registered here, defaulting to false; every other
            // key falls through to the base implementation.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsEnum.PilotToneDetectedActual, new BooleanStateDetails(false) }
            };
        }

        public enum StateDetailsEnum
        {
            Source,
            CustomThresholdSignalDetect,
            PilotToneDetection,
            PilotToneDetectedActual,
            AlarmThreshold,

            // Armonia.Workspace's source-channel entity (no values given by the sources).
            ReferenceVoltage,
            Volume
        }



        /// <summary>
        /// Gets the Source from the block.
        /// </summary>
        public SourceComponent Source { get; private set; }

        /// <summary>
        /// Gets the custom threshold for mic signal detect.
        /// </summary>
        public Gain CustomThresholdSignalDetect { get; private set; }

        /// <summary>
        /// True if a pilot tone on this source's mics is actually detected.
        /// READ ONLY component
        /// </summary>
        public RemoteComponent<bool> PilotToneDetectedActual { get; private set; }

        /// <summary>
        /// Actual value of pilot tone detected level.
        /// READ ONLY component
        /// </summary>
        public Meter PilotToneDetectActual { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="SourceBlock"/> class.
        /// </summary>
        /// <param name="blockId">The block id.</param>
        /// <param name="parent">The parent that supports global index.</param>
        /// <param name="restictionId">The block restriction id.</param>
        public SourceBlock(string blockId, IComponentContainer parent, string restictionId) : base(blockId, parent, restictionId)
        {
            // A null source is sent to the device as -1, the same sentinel used when saving
            // status.
            Source = new SourceComponent(this, StateDetails<ISignalSource>.Unbound, x => InvokeCommand(new SetIntValue(x?.AbsoluteId ?? -1, GetBlockPath() + ".Source")), IsNotInitializing, nameof(Source));
            AddComponent(Source);

            CustomThresholdSignalDetect = new Gain(this, GetStateDetails<double>(StateDetailsEnum.CustomThresholdSignalDetect), value => InvokeCommand(new SetDoubleValue(value, GetBlockPath() + ".CustomThresholdSignalDetect")), IsNotInitializing, nameof(CustomThresholdSignalDetect));
            AddComponent(CustomThresholdSignalDetect);

            // The read-only components are not passed to AddComponent, unlike Source and
            // CustomThresholdSignalDetect.
            PilotToneDetectedActual = new RemoteComponent<bool>(this, GetStateDetails<bool>(StateDetailsEnum.PilotToneDetectedActual));
            // This meter reads the PilotToneDetection state details, not a separate actual-level
            // entry.
            PilotToneDetectActual = new Meter(this, GetStateDetails<double>(StateDetailsEnum.PilotToneDetection), "PilotToneDetectActualMeter");
        }

        /// <summary>
        /// Gets the state details of the source for the current position.
        /// </summary>
        private IStateDetails<ISignalSource> getSourceStateDetails()
        {
            // Without a parent that provides input sources, the block falls back to its own Source
            // state details.
            IProvideInputSources parent = ParentOrDefault<IProvideInputSources>();
            if (parent == null)
            {
                return GetStateDetails<ISignalSource>(StateDetailsEnum.Source);
            }

            // The available choices depend on both this block's global index and the parent's, so
            // they must be rebuilt whenever either index changes. The cast assumes the parent
            // implements ISupportGlobalIndex.
            return new StateDetails<ISignalSource>(parent.GetSourceFromIndex(GlobalIndex, ((ISupportGlobalIndex)Parent).GlobalIndex));
        }

        private void updateSourceStateDetails(bool init)
        {
            var stateDetails = getSourceStateDetails();
            Source.UpdateStateDetails(stateDetails);

            // Only on initialization is the default pushed into both the editable and the remote
            // state; an index change only swaps the allowed set and keeps the current selection.
            if (init)
            {
                var value = stateDetails?.Default;
                Source.EditableState = value;
                Source.UpdateRemoteState(value);
                // Invalidating after setting the remote state marks it as not yet confirmed by the
                // device.
                Source.InvalidateRemoteState();
            }
        }

        /// <inheritdoc/>
        protected override void GlobalIndexChanged(int oldValue, int newValue)
        {
            base.GlobalIndexChanged(oldValue, newValue);
            // Passing false keeps the user's current source while the choices are re-derived for
            // the new position.
            updateSourceStateDetails(false);
        }

        /// <inheritdoc/>
        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            // Runs after base initialization so the parent hierarchy and global index are in place
            // when the source details are resolved.
            updateSourceStateDetails(true);
        }

        /// <inheritdoc/>
        public override BaseStatus GetStatus(StatusOperation operation = 0)
        {
            BaseStatus result = base.GetStatus(operation);
            var sourceValue = Source.EditableState;
            // The source is stored by its AbsoluteId as a string under the lower-cased component
            // name, with -1 meaning no source.
            result.Registry[Source.Name.ToLower()] = (sourceValue?.AbsoluteId ?? -1).ToString();
            return result;
        }

        /// <inheritdoc/>
        public override void SetStatus(BaseStatus status, StatusOperation operation = 0)
        {
            string name = Source.Name.ToLower();
            var value = status.Registry[name];
            if (value != null)
            {
                var inputSources = ParentOrDefault<IProvideInputSources>();
                if (inputSources != null)
                {
                    // The stored id is matched as text against each source's AbsoluteId. An id
                    // with no matching source resolves to null.
                    var sourceValue = inputSources.Sources.FirstOrDefault(x => x.AbsoluteId.ToString() == value.ToString());
                    status.Registry[name] = sourceValue;
                }
                else
                {
                    // With no source provider, any stored selection is cleared rather than
                    // restored.
                    status.Registry[name] = null;
                }
            }

            // The registry entry is replaced with the resolved source object before the base
            // applies the status.
            base.SetStatus(status, operation);
        }

        /// <inheritdoc />
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                result = m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }


        public virtual IProvideAvailableSourcesWrappers GetAvailableSourcesProvider()
        {
            return null;
        }

        /// <summary>
        /// Whether the device this block belongs to is linked to a remote device (the networked
        /// source's session rests on it).
        /// </summary>
        public virtual bool IsLinked()
        {
            return RootEntity is IRemoteableEntity remoteable && remoteable.IsLinked;
        }
    }
}
