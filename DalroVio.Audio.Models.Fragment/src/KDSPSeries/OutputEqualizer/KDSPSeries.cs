/*
 * Builds and manages an output-equalizer layer that holds a fixed chain of filters: one custom
 * FIR, a general crossover, sixteen parametric filters and a low-frequency crossover. All of these
 * share the abstract filter base defined here. The layer forwards channel-wide operations (link
 * down, realignment, channel-status updates, preset, locking and import parameters) to each filter
 * in list order. It sends custom-filter parameter and tap operations to the first filter, which it
 * casts to the FIR. Property-changed handlers wired during child initialization keep FIR
 * availability and the crossover alignment choices consistent. Status is a registry of per-filter
 * entries keyed by index, and restoring it accepts both the current nested layout and an older
 * flattened layout.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Collections;
using DalroVio.Collections.LinqOverrides;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Common.Operations.CustomFilter;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using IComponent = DalroVio.Entities.Components.IComponent;


#nullable enable

namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
    /// <summary>
    /// Base for every filter in the layer: adds a lock component, stores its state in the filter
    /// status, and provides hooks the layer reaches through internal underscore wrappers that call
    /// protected virtual On methods.
    /// </summary>
    public abstract class KDSPOutputEqualizerFilter : EditableFilter, ILockableComponentContainer<ushort>
    {
        /// <summary>
        /// Called from InitializeComponents, so each derived filter chooses the concrete locking
        /// component it exposes.
        /// </summary>
        protected abstract RemoteableComponent<LockingType> CreateLockingComponent();

        /// <summary>
        /// Assigned only in InitializeComponents, so it is unset until component initialization has
        /// run.
        /// </summary>
        public RemoteableComponent<LockingType> Locking { get; private set; }

        IEditableComponent<LockingType> ILockableComponentContainer.Locking => Locking;
        ILockerComponent IProtectedComponentContainer.Locker => Locker;
        /// <summary>
        /// Not held by the filter: it is resolved through layer, equalizer and channel on each
        /// access, so filters in the same channel share the channel lock code.
        /// </summary>
        public ILockerComponent<ushort> Locker => Layer.Equalizer.Channel.ChannelLockCode;

        /// <summary>
        /// The output-equalizer layer the filter belongs to, typed as such.
        /// </summary>
        public new KDSPOutputEqualizerLayer Layer => (KDSPOutputEqualizerLayer)base.Layer;

        /// <summary>
        /// Writes a version marker of 1 and the lock state as a byte, so SetStatus can tell this
        /// layout from the older one that stored the enum itself.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);
            status.Registry["version"] = 1;
            status.Registry["lock"] = (byte)Locking.EditableState;
            return status;
        }
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            object value;
            var version = 0;

            // A missing key leaves version at 0; a value present but not boxed as int makes this
            // cast throw.
            if (status.Registry.TryGetValue("version", out value))
            {
                version = (int)value;
            }

            // Versioned layout: the lock is stored as a byte, and a value of any other type is
            // ignored, leaving the current lock state unchanged.
            if (version > 0)
            {
                if (status.Registry.TryGetValue("lock", out value) && value is byte)
                {
                    Locking.EditableState = (LockingType)(byte)value;
                }
            }
            else
            {
                // Unversioned layout: the lock was stored as a LockingType value, so only that
                // type is accepted here.
                if (status.Registry.TryGetValue("lock", out value) && value is LockingType)
                {
                    Locking.EditableState = (LockingType)value;
                }
            }
        }

        protected override void InitializeComponents()
        {
            Locking = CreateLockingComponent();
        }
        /// <summary>
        /// Locking is the only component this base reports.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return Locking;
        }

        internal void _RealignRemoteStateFromEditableState()
        {
            OnRealignRemoteStateFromEditableState();
        }
        protected virtual void OnRealignRemoteStateFromEditableState()
        {
        }

        internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            return OnUpdateChannelStatusOperationHandler(operation);
        }
        /// <summary>
        /// The default reports true; because the layer ORs all results, any filter that does not
        /// override this makes the layer report true.
        /// </summary>
        protected virtual bool OnUpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            return true;
        }
        internal void _OnLinkDown()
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

        public void ImportParameters(ChannelParametersCollection collection)
        {
            OnImportParameters(collection);
        }
        protected virtual void OnImportParameters(ChannelParametersCollection collection)
        {
        }
    }

    /// <summary>
    /// Exposes the layer's filters as typed properties and coordinates them; most methods iterate
    /// Filters and cast each child to KDSPOutputEqualizerFilter.
    /// </summary>
    public sealed class KDSPOutputEqualizerLayer : Layer
    {
        #region Constructors and Private/Protected methods

        internal KDSPOutputEqualizerLayer() : base(19)
        {
        }

        /// <summary>
        /// The KDSP output equalizer the layer belongs to, typed as such.
        /// </summary>
        public new KDSPOutputEqualizer Equalizer => (KDSPOutputEqualizer)base.Equalizer;

        /// <summary>
        /// The layer builds and restores its children's status entries itself in GetStatus and
        /// SetStatus.
        /// </summary>
        protected override bool GetIsChildrenStatusHost()
        {
            return true;
        }

        /// <summary>
        /// Order matters: the FIR must come first because CustomFIR and the custom-filter handlers
        /// read Filters.First(), and the resulting order (FIR, crossover, sixteen parametric,
        /// low-frequency crossover) fixes the id0 to id18 status keys.
        /// </summary>
        protected override void InitializeChildren()
        {
            base.InitializeChildren();

            CustomFIRFilter customFIR = new CustomFIRFilter();
            Add(customFIR);

            CrossoverFilter crossoverFilter1 = new CrossoverFilter(CrossoverFilterKind.General);
            Add(crossoverFilter1);

            for (int index = 0; index < 16; index++)
            {
                Add(new ParametricFilter(index));
            }

            CrossoverFilter crossoverFilter2 = new CrossoverFilter(CrossoverFilterKind.LowFrequence);
            Add(crossoverFilter2);

            // Handlers are attached after the filters are added; both crossovers share one
            // alignment handler.
            customFIR.Enable.PropertyChanged += OnCustomFIREnablePropertyChanged;
            crossoverFilter1.Alignment.PropertyChanged += OnCrossoverFilterAlignmentPropertyChanged;
            crossoverFilter2.Alignment.PropertyChanged += OnCrossoverFilterAlignmentPropertyChanged;
        }

        /// <summary>
        /// Choosing a NoFIR alignment on either crossover makes the FIR unavailable. Leaving a
        /// NoFIR alignment restores it only if no crossover still uses one. Example: crossover 1 at
        /// LowPassNoFIR, crossover 2 at HighPassNoFIR; crossover 1 moves off NoFIR, the scan still
        /// finds crossover 2, so the FIR stays unavailable.
        /// </summary>
        void OnCrossoverFilterAlignmentPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IEditableComponent.EditableState)))
            {
                // Assumes the component raises the generic event args carrying old and new
                // alignment values; other args would make this cast throw.
                var args = (PropertyChangedEventArgs<CrossoverFilterAlignment>)e;

                if ((args.NewValue == CrossoverFilterAlignment.HighPassNoFIR) || (args.NewValue == CrossoverFilterAlignment.LowPassNoFIR))
                {
                    var customFIR = (CustomFIRFilter)Filters.First();
                    customFIR._SetIsAvailable(false);
                }
                else if ((args.OldValue == CrossoverFilterAlignment.HighPassNoFIR) || (args.OldValue == CrossoverFilterAlignment.LowPassNoFIR))
                {
                    // FirstOrDefault returning null means no crossover is still on a NoFIR
                    // alignment, which is the condition for the FIR to become available again.
                    var isAvailable = Filters.FirstOrDefault(filter =>
                    {
                        if (filter is CrossoverFilter)
                        {
                            var crossover = (CrossoverFilter)filter;

                            return (crossover.Alignment.EditableState == CrossoverFilterAlignment.LowPassNoFIR) || (crossover.Alignment.EditableState == CrossoverFilterAlignment.HighPassNoFIR);
                        }

                        return false;
                    }) is null;

                    var customFIR = (CustomFIRFilter)Filters.First();
                    customFIR._SetIsAvailable(isAvailable);
                }
            }
        }
        /// <summary>
        /// Enabling the FIR replaces each crossover's alignment choices with the details from
        /// CrossoverNoFIRAlignmentStateDescriptor. Disabling it restores those from
        /// CrossoverAlignmentStateDescriptor.
        /// </summary>
        void OnCustomFIREnablePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IEditableComponent.EditableState)))
            {
                if (((PropertyChangedEventArgs<bool>)e).NewValue)
                {
                    foreach (var filter in Filters.OfType<CrossoverFilter>())
                    {
                        filter.Alignment.UpdateStateDetails(Equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverNoFIRAlignmentStateDescriptor.Instance));
                    }
                }
                else
                {
                    foreach (var filter in Filters.OfType<CrossoverFilter>())
                    {
                        filter.Alignment.UpdateStateDetails(Equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverAlignmentStateDescriptor.Instance));
                    }
                }
            }
        }

        /// <summary>
        /// Prefers a nested status stored under "id{n}". Otherwise it rebuilds one from flattened
        /// keys "id{n}_name", for example with id 3, "id3_gain" becomes "gain". The trailing
        /// underscore keeps id 1 from taking id 10's keys. With no match it returns an empty
        /// status.
        /// </summary>
        private static BaseStatus ExtractChildStatus(BaseStatus layerStatus, int id)
        {
            if (layerStatus.Registry.TryGetValue($"id{id}", out BaseStatus childStatus))
            {
                return childStatus;
            }
            else
            {
                childStatus = new BaseStatus();

                foreach (var entry in layerStatus.Registry)
                {
                    var key = $"id{id}" + "_";

                    if (entry.Key.StartsWith(key))
                    {
                        var name = entry.Key.Remove(0, key.Length);
                        childStatus.Registry[name] = entry.Value;
                    }
                }

                return childStatus;
            }
        }

        #endregion

        #region Public properties methods

        /// <summary>
        /// Relies on the FIR being the first child, as InitializeChildren arranges.
        /// </summary>
        public CustomFIRFilter CustomFIR => (CustomFIRFilter)Filters.First();

        #endregion

        #region Other interfaces implementations

        /// <summary>
        /// Uses the non-short-circuiting OR, so every filter handles the operation even after one
        /// has returned true.
        /// </summary>
        internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            bool result = false;

            // The explicit foreach cast throws if any child is not a KDSPOutputEqualizerFilter.
            foreach (KDSPOutputEqualizerFilter filter in Filters)
            {
                result |= filter._UpdateChannelStatusOperationHandler(operation);
            }

            return result;
        }
        internal bool _UpdateCustomFilterParametersOperationHandler(UpdateCustomFilterParameters operation)
        {
            return ((CustomFIRFilter)Filters.First())._UpdateCustomFilterParameters(operation);
        }
        internal bool _UpdateCustomFilterTapsOperationHandler(UpdateCustomFilterTaps operation)
        {
            return ((CustomFIRFilter)Filters.First())._UpdateCustomFilterTaps(operation);
        }
        internal void _OnLinkDown()
        {
            foreach (KDSPOutputEqualizerFilter filter in Filters)
            {
                filter._OnLinkDown();
            }
        }
        internal void _RealignRemoteStateFromEditableState()
        {
            foreach (KDSPOutputEqualizerFilter filter in Filters)
            {
                filter._RealignRemoteStateFromEditableState();
            }
        }
        internal void _PopulatePresetParameters(ChannelParametersCollection collection)
        {
            foreach (KDSPOutputEqualizerFilter filter in Filters)
            {
                filter._PopulatePresetParameters(collection);
            }
        }
        internal void _PopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
            foreach (KDSPOutputEqualizerFilter filter in Filters)
            {
                filter._PopulateLockingParameters(collection);
            }
        }

        public void ImportParameters(ChannelParametersCollection collection)
        {
            foreach (KDSPOutputEqualizerFilter filter in Filters)
            {
                filter.ImportParameters(collection);
            }
        }

        #endregion

        #region IStatusAware

        /// <summary>
        /// Writes version 1, the amplifier model's device family id, and each filter's status
        /// nested under "id0", "id1" and so on, numbered in list order.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var registry = new BaseStatus { Id = StatusHelper.GetContainerFullName(this) };
            registry.Registry["Version"] = 1;
            registry.Registry.Add("DeviceFamilyId", Equalizer.Channel.Module.Amplifier.Model.DeviceFamily.ID);

            var index = 0;
            foreach (IStatusAware filter in Filters)
            {
                BaseStatus filterStatus = filter.GetStatus(operation);
                registry.Registry.Add("id" + index, filterStatus);
                index++;
            }
            return registry;
        }
        /// <summary>
        /// Restores status from either the nested layout or the older layout, which left out the
        /// FIR; a version other than 0 or 1 leaves every filter untouched.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            var version = 0;
            if (status.Registry.TryGetValue("Version", out var value))
            {
                version = (int)value;
            }

            if (version == 0)
            {
                // The older layout numbered filters without the FIR, so the index advances only
                // for non-FIR children. For example, legacy id0 goes to the general crossover, id1
                // to id16 go to the parametric filters, and id17 goes to the low-frequency
                // crossover.
                var iFilterIndex = 0;
                foreach (IStatusAware filter in Filters)
                {
                    if (!(filter is CustomFIRFilter))
                    {
                        var filterStatus = ExtractChildStatus(status, iFilterIndex);
                        filter.SetStatus(filterStatus, operation);
                        iFilterIndex++;
                    }
                }
            }
            else if (version == 1)
            {
                // Version 1 indices match GetStatus one to one, with the FIR at id0.
                var iFilterIndex = 0;
                foreach (Filter filter in Filters)
                {
                    var filterStatus = ExtractChildStatus(status, iFilterIndex);
                    filter.SetStatus(filterStatus, operation);
                    iFilterIndex++;
                }
            }
        }

        #endregion
    }
}
