/*
 * Defines the input equalizer base. When its children are initialized it adds three editable
 * layers, built by an overridable factory. Its gain and delay components are built from state
 * details looked up by descriptor. It also sets an equalizer-wide limit of 256 filters, which
 * editable layers check before adding a whole graphical filter set, and it reports the modes of
 * its editable layers in layer order.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using Equalizer = DalroVio.Audio.Models.Equalizers.Equalizer;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.InputEqualizer
{
    public abstract class InputEqualizer : Equalizer
    {
        #region Equalizer abstraction implementation

        protected override string GetEqualizerName()
        {
            return "Input Eq";
        }

        protected override string GetContainerName()
        {
            return "Input" + base.GetContainerName();
        }

        protected override void InitializeChildren()
        {
            base.InitializeChildren();

            // Exactly three editable layers follow the base children; subclasses can change the
            // layer type through GenerateEditableLayer but not the count.
            for (var i = 0; i < 3; i++)
            {
                Add(GenerateEditableLayer());
            }
        }

        protected virtual InputEqualizerEditableLayer GenerateEditableLayer()
        {
            return new InputEqualizerEditableLayer();
        }

        protected override IEditableComponent<double> CreateGainComponent()
        {
            return new EditableComponent<double>(this, GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerGainStateDescriptor.Instance));
        }

        protected override IEditableComponent<double> CreateDelayComponent()
        {
            return new EditableComponent<double>(this, GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerDelayStateDescriptor.Instance));
        }
        #endregion

        #region Methods

        /// <summary>Check if a filter can be added to the equalizer</summary>
        /// <returns><c>True</c> if the filter can be added</returns>
        public virtual bool CanAddFilter()
        {
            // The comparison is strict: with 255 filters one more is allowed, with 256 none is.
            return GetFiltersCount() < 256;
        }

        public bool CanAddFilters(int filtersCount)
        {
            // The bound is inclusive for a batch: with 226 filters, adding 30 reaches 256 and is
            // allowed, while adding 31 is not.
            return GetFiltersCount() + filtersCount <= 256;
        }

        public IEnumerable<LayerMode> GetEditableLayersModes()
        {
            // Layers of other types are skipped, so the sequence keeps layer order but can be
            // shorter than Layers.
            return Layers.Where(l => l is InputEqualizerEditableLayer).Select(l => ((InputEqualizerEditableLayer) l).Mode.EditableState);
        }
        #endregion
    }
}
