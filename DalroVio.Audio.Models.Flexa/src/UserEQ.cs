
/*
 * Implements the user equalizer of an input processing line on top of the biquad equalizer base.
 * The constructor adds one main layer, and InnerInitialize fills it with parametric filters up to
 * that layer's limit. Layers from zone equalizers can be linked in as read-only copies and
 * unlinked again, with at most one copy per source layer. GetOthersEq finds the user equalizers of
 * other input lines tied to the same speakers and subscribes to those speakers' changes, which
 * DisposeComponents undoes. Shading is read from the enclosing input line and reset on it.
 */
using DalroVio.Audio.Common.Equalizers;

using DalroVio.Audio.Common.Equalizers.Filters;

using DalroVio.Audio.Common.Equalizers.Interfaces;

using DalroVio.Audio.Common.Interfaces;

using DalroVio.Audio.Common.Windows.Zones;

using DalroVio.Audio.Models.Flexa.Blocks.Zones;

using DalroVio.Entities;

using DalroVio.Entities.Components;

using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Base;

using DalroVio.Globalization;

using DalroVio.Collections.ObjectModel;

using System;

using System.Collections;

using System.Collections.Generic;

using System.Collections.ObjectModel;

using System.ComponentModel;

using System.Linq;



using ILayer = DalroVio.Audio.Common.Equalizers.Interfaces.ILayer;
namespace DalroVio.Audio.Models.Flexa
{
    public class UserEQ : BiquadEqualizer, IProvideShading, IUserEq
    {
        /// <summary>
        /// Finds the nearest InputProcessingLine ancestor and returns its shading component, or
        /// null when this equalizer is not inside one.
        /// </summary>
        public IEditableComponent<double> ProvideShading
        {
            get
            {
                InputProcessingLine slp = this.ParentOrDefault<InputProcessingLine>();

                return slp == null ? null : slp.Shading.Shading;
            }
        }




        public UserEQ(string blockId, IComponentContainer parent, Audio.Common.Components.Gain gain, Audio.Common.Components.Delay delay, Audio.Common.Components.Enable delayEnable, Audio.Common.Components.Polarity polarity, int filterPerLayer)
            : base(blockId, parent, gain, delay, delayEnable, polarity)
        {
            this.ContextTag = "User Equalizer";

            // The single main layer gets id 0 and no predefined components, and InnerInitialize
            // later reads it back as Layers[0].
            Add(new userEqLayer("Layer ", "Layers.", 0, null, filterPerLayer, this));
        }




        /// <summary>
        /// Passes a speaker's Ways change on as a change of the same name on this equalizer, so
        /// bindings here see it; other speaker properties are ignored.
        /// </summary>
        private void speaker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Speaker.Ways))
            {
                OnPropertyChanged(nameof(Speaker.Ways));
            }
        }
        
        /// <summary>
        /// Returns true when a read-only copy of the given source layer is already present.
        /// </summary>
        private bool ContainsReadOnlyLayer(ILayer layer)
        {
            ReadOnlyLayer _;
            return TryGetReadOnlyLayer(layer, out _);
        }

        /// <summary>
        /// Only a layer whose equalizer is a zone equalizer maps to a read-only zone layer with a
        /// new zone identifier; any other kind returns null.
        /// </summary>
        private ReadOnlyLayer CreateAsReadOnly(ILayer layer, Layer destinationLayer, IDictionary<uint, uint> table)
        {
            switch (layer.Equalizer) 
            {
                case IZoneEqualizer _:
                    return new InputReadonlyZoneLayer(layer, destinationLayer, GenerateLayerIdentifier("zone"), table, 4, this);
            }

            return null;
        }

        private bool TryGetReadOnlyLayer(ILayer layer, out ReadOnlyLayer readOnlyLayer)
        {
            // Searches only read-only zone layers, compares the source by reference and returns
            // the first match.
            foreach(InputReadonlyZoneLayer zil in Layers.OfType<InputReadonlyZoneLayer>().Where(l => l.LinkSourceLayer == layer))
            {
                readOnlyLayer = zil;
                return true;
            }

            readOnlyLayer = null;
            return false;
        }

        protected override void DisposeComponents()
        {
            // The direct cast throws if the root is not a Flexa. Every speaker is unsubscribed,
            // including speakers that GetOthersEq never subscribed to, because removing a handler
            // that was never added has no effect.
            Flexa f = (Flexa)RootEntity;
            
            foreach(Speaker speaker in f.Speakers)
            {
                speaker.PropertyChanged -= speaker_PropertyChanged;
            }


            base.DisposeComponents();
        }

        protected override string GetEqualizerName()
        {
            return "User Eq";
        }

        /// <summary>
        /// The register is static, so all instances share it; its keys are enum values.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<System.Enum, IStateDetails>();
        protected override IStateDetails<T> GetStateDetailsInternal<T>(System.Enum objectId)
        {
            IStateDetails<T> res;

            // An id found in the register takes priority over the base lookup. If the stored
            // details belong to a different type, the as cast yields null instead of throwing.
            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                res = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                res = base.GetStateDetailsInternal<T>(objectId);
            }

            return res;
        }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            // Assumes the first layer is the main layer added in the constructor. Filters are
            // numbered Filters.0 up to MaxFiltersNumber - 1; for example, a limit of 8 gives 0 to
            // 7.
            Layer mainLayer = (Layer)Layers[0];

            for (int i = 0; i < mainLayer.MaxFiltersNumber; i++)
            {
                Filter filter = GenerateFilter("Filters." + i, mainLayer);

                mainLayer.AddBlock(filter);
            }
        }




        /// <summary>
        /// The main layer's title follows the user-given name of the speaker on the enclosing input
        /// line.
        /// </summary>
        private class userEqLayer : Layer
        {
            /// <summary>
            /// The title is null when there is no enclosing line, speaker or name component.
            /// </summary>
            public override string Title => this.ParentOrDefault<InputProcessingLine>()?.Speaker?.SpeakerNameUser?.EditableState;

            public userEqLayer(string blockDesc, string blockId, int? id, System.Collections.Generic.IEnumerable<DalroVio.Entities.Components.IComponent> components, int filterPerLayer, IComponentContainer parent)
                : base(blockDesc, blockId, id, components, filterPerLayer, parent)
            {
            }

            private void spkName_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only changes to the name's EditableState raise a Title change.
                if (e.PropertyName == nameof(EditableComponent<string>.EditableState))
                {
                    OnPropertyChanged(nameof(Title));
                }
            }

            protected override void DisposeComponents()
            {
                // Unsubscribes from the same name component that
                // OnMainBlockInitializationsCompleted subscribed to.
                Audio.Common.Components.StringComponent speakerCategory = this.ParentOrDefault<InputProcessingLine>()?.Speaker?.SpeakerNameUser;

                if (speakerCategory != null)
                {
                    speakerCategory.PropertyChanged -= spkName_PropertyChanged;
                }


                base.DisposeComponents();
            }

            public override void OnMainBlockInitializationsCompleted()
            {
                Audio.Common.Components.StringComponent speakerCategory = this.ParentOrDefault<InputProcessingLine>()?.Speaker?.SpeakerNameUser;

                if (speakerCategory != null)
                {
                    // Removing the handler before adding it keeps a single subscription even if
                    // this method runs more than once.
                    speakerCategory.PropertyChanged -= spkName_PropertyChanged;
                    speakerCategory.PropertyChanged += spkName_PropertyChanged;
                }


                base.OnMainBlockInitializationsCompleted();
            }
        }



        /// <summary>
        /// Only layers whose equalizer is a zone equalizer can be linked.
        /// </summary>
        public bool CanLink(ILayer layer)
        {
            return layer.Equalizer is IZoneEqualizer;
        }

        public override Filter GenerateFilter(string filterId, Layer layer)
        {
            // The filter is created with no components and initialized here, so callers receive a
            // ready filter to add to a layer.
            ParametricFilter newFilter = new ParametricFilter(filterId, null, layer);

            newFilter.Initialize();

            return newFilter;
        }

        /// <summary>
        /// Collects wrappers around the user equalizers of other input lines. Returns an empty
        /// collection when the root, its speakers or its input lines are missing.
        /// </summary>
        public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
        {
            SimpleObservableCollection<EqualizerWrapper> roEq = new SimpleObservableCollection<EqualizerWrapper>();


            Flexa flexa = (Flexa)RootEntity;

            ObservableCollection<Speaker> speakers = flexa?.Speakers;
            ObservableCollection<ISignalProcessingLine> inputLines = flexa?.InputProcessing?.ProcessingLines;

            if (flexa == null || speakers == null || inputLines == null)
            {
                return roEq;
            }

            foreach (Speaker speaker in speakers)
            {
                int speakerIndex;

                // A speaker with no ways is skipped entirely and is not subscribed to.
                var firstWay = speaker.Ways.FirstOrDefault();

                if (firstWay != null)
                {
                    // The index comes from the speaker of the first way. For example, index 3
                    // selects every input line with GlobalIndex 3, and this equalizer's own line
                    // is skipped.
                    speakerIndex = firstWay.Speaker.GlobalIndex;

                    foreach (InputProcessingLine inputLine in inputLines.OfType<InputProcessingLine>().Where(x => x.GlobalIndex == speakerIndex))
                    {
                        UserEQ userEQ = inputLine.UserEQ;

                        if (userEQ == this)
                        {
                            continue;
                        }

                        roEq.Add(new EqualizerWrapper(userEQ, false, false, true));
                    }

                    // Removing and then re-adding the handler means repeated calls leave one
                    // handler per speaker, which DisposeComponents later removes.
                    speaker.PropertyChanged -= speaker_PropertyChanged;
                    speaker.PropertyChanged += speaker_PropertyChanged;
                }
            }

            return roEq;
        }

        public bool LinkLayers(ILayer sourceLayer, Layer destinationLayer)
        {
            if (CanLink(sourceLayer))
            {
                // Linking the same source a second time throws instead of adding a second copy.
                if (ContainsReadOnlyLayer(sourceLayer))
                {
                    throw new System.InvalidOperationException("The same input equalizer layer cannot be merged twice");
                }

                // CanLink has already confirmed a zone equalizer, so a layer is always created
                // here; no index table is passed.
                var newLayer = CreateAsReadOnly(sourceLayer, destinationLayer, null);

                // The new layer joins this equalizer before its own initialization runs.
                Add(newLayer);
                newLayer.Initialize();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false when the source has no linked copy; otherwise it removes that copy and
        /// returns true.
        /// </summary>
        public bool UnLinkLayers(ILayer sourceLayer)
        {
            if (ContainsReadOnlyLayer(sourceLayer))
            {
                TryGetReadOnlyLayer(sourceLayer, out ReadOnlyLayer roLayer);

                Remove(roLayer);

                return true;
            }

            return false;
        }


        public override void Reset()
        {
            base.Reset();

            // After the base reset, shading on the enclosing input line goes back to its default
            // value. Each step of the chain is null-checked, and nothing happens when the parent
            // is not an input line.
            if (Parent is InputProcessingLine line)
            {
                if (line.Shading != null && line.Shading.Shading != null && line.Shading.Shading.StateDetails != null)
                {
                    line.Shading.Shading.EditableState = line.Shading.Shading.StateDetails.Default;
                }
            }
        }
    }
}
