/*
 * Data shapes for an equalizer response. OwEqualizerDto holds group-level values, axis ranges, the
 * filter layers and a signal curve. LoadFiltersLayers fills the layers from the live equalizer,
 * copying the editable values of each dual raised cosine shelf filter.
 */
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Dto
{
    [Serializable]
    public class OwEqualizerDto
    {
        public OwEqualizerDto()
        {
            // frequency is never created here and stays null, unlike gain, layers and signal.
            this.gain = new EQ_AxisObject();
            this.layers = new List<EQ_FiltersLayer>();
            this.signal = new EQ_Wave();
        }
        public string name { get; set; }
        public bool muteValue { get; set; }
        public double gainValue { get; set; }
        public double delayValue { get; set; }
        public EQ_AxisObject frequency { get; set; }
        public EQ_AxisObject gain { get; set; }
        public List<EQ_FiltersLayer> layers { get; set; }
        public EQ_Wave signal { get; set; }

        /// <summary>
        /// Appends to the existing list without clearing it, so a second call duplicates the
        /// layers. The layer counter advances for every layer, including layers with no shelf
        /// filters, which produce empty filter lists.
        /// </summary>
        public void LoadFiltersLayers(SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Interfaces.ILayer> layers)
        {
            int layer = 0;
            foreach (var x in layers)
            {
                var cmp = new List<EQ_Filter>();
                foreach (var y in x.Filters.OfType<DualRaisedCosineShelfFilter>())
                {
                    // Each filter id is its index plus 32 times the layer position, matching the
                    // split in EqualizerController. For example, index 6 in layer 2 gives 70.
                    // Filters of other types are skipped.
                    cmp.Add(new EQ_Filter() { id = (uint)(y.Index + layer * 32), enable = y.Enable.EditableState, type = y.Type.EditableState, freq1 = y.FrequencyA.EditableState, gain1 = y.GainA.EditableState, slope1 = y.SlopeA.EditableState, freq2 = y.FrequencyB.EditableState, gain2 = y.GainB.EditableState, slope2 = y.SlopeB.EditableState });
                }
                this.layers.Add(new EQ_FiltersLayer(layer++, cmp));
            }
        }
    }

    [Serializable]
    public class EQ_AxisObject
    {
        public EQ_AxisObject()
        { }
        public int max { get; set; }
        public int min { get; set; }
    }

    [Serializable]
    public class EQ_FiltersLayer
    {
        public EQ_FiltersLayer()
        {
            filters = new List<EQ_Filter>();
        }

        public EQ_FiltersLayer(int m_layer, List<EQ_Filter> m_filters)
        {
            layer = m_layer;
            filters = m_filters;
        }

        public int layer { get; set; }
        public List<EQ_Filter> filters { get; set; }
    }

    /// <summary>
    /// A plain list of WPF points, so it serializes as an array of X/Y pairs.
    /// </summary>
    [Serializable]
    public class EQ_Wave : List<System.Windows.Point>
    {
        public EQ_Wave()
        { }
    }

    [Serializable]
    public class EQ_Filter
    {
        public uint id { get; set; }
        public bool enable { get; set; }
        public DualRaisedCosineShelfType type { get; set; }
        /// <summary>
        /// LoadFiltersLayers never sets flags, so it stays null in those responses.
        /// </summary>
        public string flags { get; set; }
        public double freq1 { get; set; }
        public double gain1 { get; set; }
        public double slope1 { get; set; }
        public double freq2 { get; set; }
        public double gain2 { get; set; }
        public double slope2 { get; set; }
        public EQ_Filter()
        { }
    }

}
