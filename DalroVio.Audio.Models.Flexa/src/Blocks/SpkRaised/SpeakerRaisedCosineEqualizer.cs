/*
 * Builds a speaker equalizer block with one layer of 32 slots whose filters are dual raised-cosine
 * shelf filters. The constructor adds the layer and caches whether the root entity supports the
 * feature. SetStatus validates incoming status with CheckBaseStatusData, clears every layer's
 * filters, and forwards to the base only when supported. GetOthersEq gathers the matching
 * equalizer of other speakers for copying. The nested layer takes its title from the parent
 * speaker's user name and yields the layers of advanced groups the speaker belongs to.
 */
using Newtonsoft.Json.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Groups;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.MVVM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DalroVio.Audio.Common.Groups;

namespace DalroVio.Audio.Models.Flexa.Blocks.SpkRaised;

/// <summary>
/// SpeakerRaisedCosineEqualizer
/// </summary>
public class SpeakerRaisedCosineEqualizer : Equalizer, IRestrictedComponentContainer
{
    #region - Constants -

    /// <summary>
    /// LAYERS_COUNT bounds the constructor loop and LAYER_FILTERS_COUNT is passed as the per-layer
    /// filter count, so one layer with id 0 and 32 filter slots is created.
    /// </summary>
    public const int LAYER_FILTERS_COUNT = 32, LAYERS_COUNT = 1;
    /// <summary>
    /// Used both as the block id given to each layer and as the key prefix that selects layer
    /// entries in a status registry.
    /// </summary>
    public const string LAYERS_PREFIX = "layers.";

    /// <summary>
    /// ID of the restriction that turn off the block
    /// </summary>
    public const String RESTRICT_ID = "raisedcosineeqrestriction";


    #endregion


    #region - Fields -

    /// <summary>
    /// Set once in the constructor; it decides both whether any status is accepted and whether
    /// SetStatus reaches the base.
    /// </summary>
    readonly Boolean m_isSupported;
    /// <summary>
    /// Static, so every instance shares it; it is checked before the base lookup in
    /// GetStateDetailsInternal.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails>? m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

    #endregion


    #region - Properties -
    public Boolean AllowsDefaultCommandSend { get; set; }
    public Boolean AllowsVirtualStatusSet { get; set; }


    /// <summary>
    /// True if it is restricted by another block or feature, or false if not.
    /// </summary>
    [Restricts]
    public Boolean Restricted { get; set; }

    /// <summary>
    /// The Id of the restriction.
    /// </summary>
    public String RestrictId => RESTRICT_ID;
    #endregion


    #region - Constructor -

    /// <summary>
    /// SpeakerRaisedCosineEqualizer
    /// </summary>
    public SpeakerRaisedCosineEqualizer(String blockId, IComponentContainer parent)
        : base(blockId, parent)
    {
        ContextTag = "Input Equalizer";

        for (int i = 0; i < LAYERS_COUNT; i++)
            base.Add(new spkRaiseCosineEqLayer("Layer ", LAYERS_PREFIX, i, LAYER_FILTERS_COUNT, this));

        // Read after the layers are added, using the RootEntity the base exposes.
        m_isSupported = FlexaPlugin.SupportsSpkRaisedCosine(RootEntity);
    }

    #endregion


    #region - Helpers -


    /// <summary>
    /// Gets the equalizer name.
    /// </summary>
    protected override string GetEqualizerName()
    {
        return "Raised Cosine";
    }



    protected override IStateDetails<T>? GetStateDetailsInternal<T>(Enum objectId)
    {
        // Once an id is found here the base lookup is never reached, even when the cast to the
        // requested type fails.
        if (m_stateDetailsRegister.TryGetValue(objectId, out IStateDetails? sd))
        {
            return sd as IStateDetails<T>; // Must Return NULL in case it can NOT cast
        }




        return base.GetStateDetailsInternal<T>(objectId);
    }
    #endregion



    #region - Status  -



    public override Filter GenerateFilter(string filterId, Layer layer)
    {
        // The filter is initialized before being returned, so callers receive it ready to use.
        var filter = new DualRaisedCosineShelfFilter(filterId, null, layer);
        filter.Initialize();
        return filter;
    }


    /// <summary>
    /// Gets the other eq for copy purposes.
    /// </summary>
    public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
    {
        // Find all speakers els

        var others = new SimpleObservableCollection<EqualizerWrapper>();
        // If the root is not a Flexa or has no speakers, an empty collection is returned.
        var speakers = (RootEntity as Flexa)?.Speakers;

        if (speakers is null)
        {
            return others;
        }

        foreach (var spk in speakers)
        {
            // Only the first way of each speaker is examined; speakers with no ways are skipped.
            var way = spk.Ways.FirstOrDefault();

            if (way is null)
            {
                continue;
            }

            SpeakerRaisedCosineEqualizer? other = way.Speaker?.RaisedCosineEqualizer;

            // Only the reference to this instance is excluded, so a null result from the previous
            // line is still wrapped and added.
            if (other == this)
            {
                continue;
            }

            others.Add(new EqualizerWrapper(other, false, false, true));
        }

        return others;
    }


    /// <summary>
    /// Sets the status after checking it is valid against the eq params; it is applied only if the block is supported.
    /// </summary>
    /// <exception cref="InvalidDataException"></exception>
    public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
    {
        // The exception is thrown before any filter is removed, so an invalid status leaves the
        // layers unchanged.
        if (CheckBaseStatusData(status) == BaseStatusData.NotValid)
        {
            throw new InvalidDataException("Status not valid");
        }

        // Filters are cleared even when the block is unsupported, so an unsupported block always
        // ends with empty layers.
        foreach (var layer in Layers.OfType<Layer>())
        {
            layer.RemoveAllFilters();
        }


        if (m_isSupported)
        {
            base.SetStatus(status, operation);
        }
    }


    /// <summary>
    /// Checks if the status is Valid against the eq params.
    /// </summary>
    public BaseStatusData CheckBaseStatusData(BaseStatus status)
    {
        // A supported block accepts any status without inspecting it.
        if (m_isSupported)
        {
            return BaseStatusData.Valid;
        }

        // Example: a key "layers.0" whose registry holds "filters.3" with "enable" true makes the
        // status NotValid; a filter without an "enable" entry leaves isSet false and does not
        // count.
        var layers = status.Registry.Where(x => x.Key.StartsWith(LAYERS_PREFIX));

        foreach (var layer in layers)
        {
            var filters = ((BaseStatus)layer.Value).Registry.Where(x => x.Key.StartsWith("filters."));

            foreach (var filter in filters)
            {
                ((BaseStatus)filter.Value).Registry.TryGetValue<string, object,
                    bool>("enable", out bool isSet);

                if (isSet)
                {
                    return BaseStatusData.NotValid;
                }
            }
        }

        return BaseStatusData.Valid;
    }


    #endregion

    /// <summary>
    /// Layer Class Implementation for Dual Raised cosine eq. 32 filters per layer, with 1 layer.
    /// </summary>
    private class spkRaiseCosineEqLayer : DynamicLayer, IProvideLinkedGroupLayers
    {

        /// <summary>
        /// Null when there is no Speaker ancestor or it has no user name.
        /// </summary>
        public override String Title => this.ParentOrDefault<Speaker>(null)?.SpeakerNameUser?.EditableState;

        /// <summary>
        /// Dynamic Layer Generic Unlimited constructor
        /// </summary>
        public spkRaiseCosineEqLayer(String blockDesc, String blockId, Int32? id, Int32 filterPerLayer, IComponentContainer parent)
            : base(blockDesc, blockId, id, filterPerLayer, parent)
        {
        }

        private void spkName_PropertyChanged(object sender,
                                             PropertyChangedEventArgs e)
        {
            // Only changes to the name's EditableState re-raise Title, since that is the value
            // Title reads.
            if (e.PropertyName == "EditableState")
            {
                OnPropertyChanged(nameof(Title));
            }
        }

        protected override void DisposeComponents()
        {
            // Detaches the same handler that OnMainBlockInitializationsCompleted attaches, so the
            // speaker name no longer references this layer after disposal.
            var speakerName = this.ParentOrDefault<Speaker>(null)?.SpeakerNameUser;

            if (speakerName is not null)
            {
                speakerName.PropertyChanged -= spkName_PropertyChanged;
            }

            base.DisposeComponents();
        }



        public override void OnMainBlockInitializationsCompleted()
        {
            var speakerName = this.ParentOrDefault<Speaker>(null)?.SpeakerNameUser;

            if (speakerName is not null)
            {
                // Removing before adding keeps a single subscription if this method runs more than
                // once.
                speakerName.PropertyChanged -= spkName_PropertyChanged;

                speakerName.PropertyChanged += spkName_PropertyChanged;
            }

            base.OnMainBlockInitializationsCompleted();
        }


        /// <summary>
        /// Iterated lazily: for each groupable of the parent speaker and each advanced group it
        /// belongs to, the group equalizer's raised-cosine layers are yielded. Nothing is yielded
        /// when there is no Speaker ancestor.
        /// </summary>
        public IEnumerable<IDualRaisedCosineLayer> GetLinkedGroupLayers()
        {
            var spk = this.ParentOrDefault<Speaker>(null);

            if (spk is null)
            {
                yield break;
            }

            // Accedere a tutti i groups di questo speaker

            foreach (IGroupable groupable in spk.Groupables)
            {
                foreach (IAdvancedGroup groupElement in groupable.Groups.OfType<IAdvancedGroup>())
                {
                    foreach (var layer in groupElement.Equalizer.Layers.OfType<IDualRaisedCosineLayer>())
                    {
                        yield return layer;
                    }
                }
            }
        }

    }
}
