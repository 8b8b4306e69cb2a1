/*
 * Presents several layers as one read-only layer whose filters are read-only copies of every
 * filter in those layers. The constructor copies the current filters and subscribes to each source
 * layer's filter collection and property changes. From then on the copy list follows adds,
 * removes, replaces and resets in the sources. Title, the reference and the link come from the
 * first layer, and Description is the text all source descriptions share at their start.
 * DisposeComponents removes the subscriptions again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Equalizers
{
    public class MergedReadOnlyLayer : Layer, ILinkedReadOnlyLayer
    {
        #region Fields
        /// <summary>
        /// Source layers in the order given. Index 0 is the reference layer, so this is expected to
        /// hold at least one layer.
        /// </summary>
        private readonly Layer[] m_layers;
        #endregion

        #region Properties
        /// <summary>
        /// Raised again whenever any source layer's Description changes, since each of them feeds
        /// the shared prefix.
        /// </summary>
        public override string Description => getCommonPart(m_layers.Select(x => x.Description).ToArray()).Trim();
        public override string Title => m_layers[0].Title;

        /// <summary>
        /// If the first layer is itself a linked read-only layer, its link source is passed
        /// through; otherwise the first layer is the source. LinkTargetLayer below follows the same
        /// rule.
        /// </summary>
        public ILayer LinkSourceLayer => (ReferenceLayer as ILinkedReadOnlyLayer)?.LinkSourceLayer ?? ReferenceLayer;

        public ILayer LinkTargetLayer => (ReferenceLayer as ILinkedReadOnlyLayer)?.LinkTargetLayer ?? ReferenceLayer;

        public ILayer ReferenceLayer => m_layers[0];
        #endregion

        #region Constructors
        /// <summary>
        /// The filter capacity is the sum of the source capacities, so two layers of 8 filters give
        /// room for 16 copies.
        /// </summary>
        public MergedReadOnlyLayer(Layer[] toMergeLayers, string blockDesc, string blockId, IComponentContainer parent)
            : base(blockDesc, blockId, toMergeLayers.Sum(x => x.MaxFiltersNumber), parent)
        {
            m_layers = toMergeLayers;

            foreach (var layer in toMergeLayers)
            {
                // Each handler added here is removed again in DisposeComponents; otherwise the
                // source layers would keep calling into this layer after disposal.
                layer.PropertyChanged += mergeLayer_PropertyChanged;
                layer.Filters.CollectionChanged += filters_CollectionChanged;

                foreach (var filter in layer.Filters.OfType<Filter>())
                {
                    // Each copy is created with this layer as its parent, so the copy lives here
                    // while its ReferenceFilter points back at the source filter.
                    Add(filter.AsReadOnly(this));
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Keeps the copy list in step with whichever source layer raised the event. Copies are
        /// matched to sources through ReadOnlyFilter.ReferenceFilter.
        /// </summary>
        private void filters_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        foreach (Filter filter in e.NewItems.OfType<Filter>())
                        {
                            this.Add(filter.AsReadOnly(this));
                        }
                    }

                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (var filter in e.OldItems.OfType<Filter>())
                        {
                            // Only the first copy whose ReferenceFilter is the removed filter is
                            // dropped; a filter with no copy here is skipped.
                            var toRemoveFilter = Filters.OfType<ReadOnlyFilter>().FirstOrDefault(x => x.ReferenceFilter == filter);

                            if (toRemoveFilter != null)
                            {
                                this.Remove(toRemoveFilter);
                            }
                        }
                    }

                    break;

                // A replace is handled as a remove of the old items followed by an add of the new
                // ones.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    if (e.OldItems != null)
                    {
                        foreach (var filter in e.OldItems.OfType<Filter>())
                        {
                            var toRemoveFilter = Filters.OfType<ReadOnlyFilter>().FirstOrDefault(x => x.ReferenceFilter == filter);

                            if (toRemoveFilter != null)
                            {
                                this.Remove(toRemoveFilter);
                            }
                        }
                    }

                    if (e.NewItems != null)
                    {
                        foreach (Filter filter in e.NewItems.OfType<Filter>())
                        {
                            Add(filter.AsReadOnly(this));
                        }
                    }

                    break;

                // A reset from any one source clears every copy and rebuilds them from all source
                // layers, because the event does not say which filters survived.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    foreach (var item in this.Filters.OfType<Filter>().ToList())
                    {
                        this.Remove(item);
                    }

                    foreach (var layer in m_layers)
                    {
                        foreach (var filter in layer.Filters.OfType<Filter>())
                        {
                            this.Add(filter.AsReadOnly(this));
                        }
                    }
                    
                    break;

                // Moves leave the copies as they are, so their order can drift from the source
                // order.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Only Title and Description are forwarded, renamed to this layer's own properties. Title
        /// is raised for a change in any source, even though only the first one supplies it.
        /// </summary>
        private void mergeLayer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Title))
            {
                OnPropertyChanged(nameof(Title));
            }
            else if (e.PropertyName == nameof(Description))
            {
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Builds the longest prefix that every string shares, one character position at a time,
        /// stopping at the first position where a string is too short or differs. For "Left
        /// Channel" and "Left Speaker" it returns "Left ", which Description trims to "Left".
        /// </summary>
        private string getCommonPart(params string[] strings)
        {
            var index = 0;

            var returnStringBuilder = new StringBuilder();

            var stop = false;

            do
            {
                char? commonChar = null;

                foreach(var str in strings)
                {
                    if (str.Length <= index || (commonChar != null && commonChar != str[index]))
                    {
                        stop = true;
                        // Clearing the character here keeps the partly matched position out of the
                        // result.
                        commonChar = null;

                        break;
                    }
                    else
                    {
                        commonChar = str[index];
                    }   
                }

                index++;

                if (commonChar != null)
                {
                    returnStringBuilder.Append(commonChar);
                }
            }
            while (!stop);

            return returnStringBuilder.ToString();
        }

        protected override void DisposeComponents()
        {
            foreach (var layer in m_layers)
            {
                layer.PropertyChanged -= mergeLayer_PropertyChanged;
                layer.Filters.CollectionChanged -= filters_CollectionChanged;
            }

            base.DisposeComponents();
        }
        #endregion
    }
}
