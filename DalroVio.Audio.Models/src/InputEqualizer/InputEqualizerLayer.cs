/*
 * Shared base of the editable and read-only input equalizer layers. It holds a layer-mode
 * component, which a subclass factory creates during component initialization, and it finds the
 * layer's position among the equalizer's layers. GetId reads the Id of the two input equalizer
 * filter kinds. IsIdAvailable uses the same kinds to check a candidate id against every input
 * layer of the equalizer, and the subclasses' id generation and adding rely on these helpers.
 */
using System;
using System.Linq;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Models.Equalizers;
using Layer = DalroVio.Audio.Models.Equalizers.Layer;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.InputEqualizer
{
    public abstract class InputEqualizerLayer : Layer, IAdvancedLayer
    {
        #region Properties

        /// <summary>
        /// Null until InitializeComponents runs; it is then set once from CreateModeComponent and
        /// registered with AddComponent.
        /// </summary>
        public IReadOnlyComponent<LayerMode> Mode { get; private set; }
        #endregion

        #region Methods

        public abstract bool CanBeGraphical();

        public abstract bool SetMode(LayerMode value);
        #endregion

        /// <summary>
        /// This constructor gives the layer a new composite frequency response generator.
        /// </summary>
        protected InputEqualizerLayer(int maxFiltersNumber)
            : this(new CompositeFrequencyResponseGenerator(), maxFiltersNumber)
        {
        }

        protected InputEqualizerLayer(CompositeFrequencyResponseGenerator frequencyResponseGenerator, int maxFiltersNumber)
            : base(frequencyResponseGenerator, maxFiltersNumber)
        {
        }

        #region BaseContainer abstraction implementation

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            Mode = CreateModeComponent();

            AddComponent(Mode);
        }

        protected abstract IReadOnlyComponent<LayerMode> CreateModeComponent();
        #endregion

        protected int GetIndex()
        {
            // The layers are compared by reference, and -1 is returned when this layer is not in
            // the equalizer's list.
            var index = 0;
           
            foreach (var l in Equalizer.Layers)
            {
                if (l == this)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        protected override string GetContainerName()
        {
            // The displayed number is one-based: the first layer gets " 1", and a layer not found
            // in the list gets " 0" because GetIndex returns -1.
            return base.GetContainerName() + " " + (GetIndex() + 1);
        }

        protected abstract uint GenerateFilterId();

        #region Helpers

        protected uint GetId(IFilter filter)
        {
            if (filter is InputEqualizerEditableFilter editableFilter)
            {
                return editableFilter.Id;
            }

            if (filter is InputEqualizerReadOnlyFilter readOnlyFilter)
            {
                return readOnlyFilter.Id;
            }

            // Any other filter type has no id here and raises NotSupportedException.
            throw new NotSupportedException("The filter type '" + filter.GetType() + "' is not supported");
        }

        protected bool IsIdAvailable(uint id)
        {
            if (Equalizer != null)
            {
                // Only input layers are scanned. A read-only layer is checked against its
                // read-only filters and an editable layer against its editable filters, so an id
                // counts as free only if none of those filters uses it.
                foreach (var layer in Equalizer.Layers.Where(l => l is InputEqualizerLayer).Cast<InputEqualizerLayer>())
                {
                    if (layer is InputEqualizerReadOnlyLayer readOnlyLayer)
                    {
                        if (readOnlyLayer.Filters.FirstOrDefault(f => f is InputEqualizerReadOnlyFilter readOnlyFilter && id == readOnlyFilter.Id) != null)
                        {
                            return false;
                        }
                    }

                    if (layer is InputEqualizerEditableLayer editableLayer)
                    {
                        if (editableLayer.Filters.FirstOrDefault(f => f is InputEqualizerEditableFilter editableFilter && id == editableFilter.Id) != null)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                // A layer that is not attached cannot check ids, so it throws instead of reporting
                // the id as free.
                throw new InvalidOperationException("The layer should be already attached to an equalizer!");
            }

            return true;
        }
        #endregion
    }
}
