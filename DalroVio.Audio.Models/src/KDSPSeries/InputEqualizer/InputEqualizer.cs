/*
 * Builds the input equalizer on top of the shared equalizer type. It prefixes the base container
 * name with "Input" and appends three editable layers after the base children. Its gain and delay
 * components come from the equalizer's own numerical state details for the input-specific
 * descriptors. It caps filters across the whole equalizer at 256 and can report the mode of each
 * editable layer.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
    public abstract class InputEqualizer : KDSPSeries.Equalizers.Equalizer
    {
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

            // Exactly three layers are added, after whatever the base initialization created;
            // GenerateEditableLayer lets a subclass supply a derived layer type.
            for (int i = 0; i < 3; i++)
            {
                Add(GenerateEditableLayer());
            }
        }

        protected virtual InputEqualizerEditableLayer GenerateEditableLayer()
        {
            return new InputEqualizerEditableLayer();
        }

        protected override Entities.Components.Generic.IEditableComponent<double> CreateGainComponent()
        {
            return new Entities.Components.Base.EditableComponent<double>
            (
                this,
                GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>( Components.Descriptors.InputEqualizerGainStateDescriptor.Instance )
            );
        }

        protected override Entities.Components.Generic.IEditableComponent<double> CreateDelayComponent()
        {
            return new Entities.Components.Base.EditableComponent<double>
            (
                this,
                GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>( Components.Descriptors.InputEqualizerDelayStateDescriptor.Instance )
            );
        }

        public virtual bool CanAddFilter()
        {
            // Strict bound: with 255 filters one more may be added, with 256 none.
            return GetFiltersCount() < 256;
        }

        public bool CanAddFilters( int filtersCount )
        {
            // Inclusive bound for a batch: with 250 filters, adding 6 fits (256) but adding 7 does
            // not.
            return GetFiltersCount() + filtersCount <= 256;
        }

        public IEnumerable<Common.Equalizers.LayerMode> GetEditableLayersModes()
        {
            // Layers of other types are skipped, and the sequence is lazy, so it reflects the
            // layers present when it is enumerated.
            return Layers.Where( l => l is InputEqualizerEditableLayer ).Select( l => ( ( InputEqualizerEditableLayer )l ).Mode.EditableState );
        }
    }
}
