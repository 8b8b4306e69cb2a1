/*
 * Builds a single-layer dynamic equalizer block whose bands are DynamicEqParametricFilter
 * instances, and adds a lock control whose edits are sent to the device as lock configuration
 * commands. When a status is loaded, the layer 0 filter entries and the current bands go to a
 * preset helper, and the base equalizer then applies the adjusted status. It can also list the
 * dynamic equalizers of the other ways in the same Flexa root block.
 */
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Commands;
using DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Helpers;

using System.Collections.Generic;
using System;
using DalroVio.Entities.Components;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa
{
    public class DynamicEQ : BiquadEqualizer, ISupportLockProcessArea
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

        public LockerComponent<string> LockingComponent { get; private set; }

        public LockableRemoteableComponent.FireableLockingComponent<string> LockingState { get; private set; }

        public LockingType TempLocking { get; set; }

        // Constructor(s)

        public DynamicEQ(string blockId, IComponentContainer parent, int filtersCount)
            : base(blockId, null, parent)
        {
            ContextTag = "Dynamic Equalizer";
			// Note that this EQ has a single layer
            Add(new Layer("Layer ", "Layers.", 0, null, filtersCount, this));
        }

        /// <summary>
        /// Runs base initialization first, then builds the lock code holder and the lock state that
        /// wraps it. LockingComponent must exist before LockingState because it is passed into that
        /// constructor. AddComponent then registers the lock state as a child of this block.
        /// </summary>
        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            LockingComponent = new LockerComponent<string>(this, GetStateDetails<string>(Common.Components.StateDetailsEnum.LockingCode));
            LockingState = new LockableRemoteableComponent.FireableLockingComponent<string>(LockingComponent, this,
                GetStateDetails<bool>(Common.Components.StateDetailsEnum.LockingArea), LockingStateInvokeCommand, x => { }, nameof(LockingState));
            // Lock edits are sent to the device only outside initialization.
            LockingState.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            AddComponent(LockingState);
        }

        // Abstract member implementation
        protected override string GetEqualizerName()
        {
            return "Dynamic Eq";
        }

        /// <summary>
        /// Checks the class-wide register first and falls back to the base lookup. Because of the
        /// 'as' cast, a registered entry whose value type is not T yields null instead of throwing.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> r;
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                r = m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                r = base.GetStateDetailsInternal<T>(objectId);
            }

            return r;
        }

        // All you need to do is to create and register here your new Filter TYPE with a unique (per EQ) name
        public override Filter GenerateFilter(string filterId, Layer layer)
        {
            // The band is initialized before it is returned, so the layer receives a filter that
            // is ready to use.
            var r = new DynamicEqParametricFilter(filterId, layer);
            r.Initialize();

            return r;
        }

        #region Others Eq

        /// <summary>
        /// Collects the DynamicEQ of every way of the root Flexa block except this one. The result
        /// is empty when the root is not a Flexa or its Ways is null, and ways whose DynamicEq is
        /// null or of another type are skipped.
        /// </summary>
        public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
        {
            var r = new SimpleObservableCollection<EqualizerWrapper>();

            if (!(RootEntity is Flexa block_)
                || block_.Ways == null)
                return r;

            foreach (var way in block_.Ways)
                if (way.DynamicEq is DynamicEQ eq && eq != this)
                {
                    r.Add(new EqualizerWrapper(eq, false, false, true));
                }
            return r;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            // Reads the layer 0 entry from the incoming status, works on it and writes it back
            // under the same key, so base.SetStatus applies the adjusted layer rather than the raw
            // one.
            var layer0Status = (BaseStatus)status.Registry["layers.0"];

            // Only the current bands of type DynamicEqParametricFilter are handed to the helper,
            // upcast to Filter to match its parameter type.
            var actualFilters = Layers[0].Filters
                .OfType<DynamicEqParametricFilter>()
                .ToList<Filter>();

            // Filters in status
            var presetFilters = layer0Status.Registry.Keys
                .Where(k => k.StartsWith("filters."))
                .ToList();

            SpeakerPresetHelper.PrioritizeEnabledFiltersOrAddDefaultIfMissing(
                layer0Status,
                actualFilters,
                presetFilters);

            status.Registry["layers.0"] = layer0Status;

            base.SetStatus(status, operation);
        }

        #endregion

        #region Locking

        private void LockingStateInvokeCommand(bool value)
        {
            // Sends a Set lock command for this block path with the editable locking state and the
            // code from GetValidCode. The lock state is cast through object to reach that method.
            InvokeCommand(new SetLockConfigCommand(LockingOperation.Set, GetBlockPath(), LockingState.EditableLocking, ((LockableRemoteableComponent.DefaultLockableComponent)(object)LockingState).GetValidCode(), default(float?), default(float?), false));
        }

        #endregion
    }
}
