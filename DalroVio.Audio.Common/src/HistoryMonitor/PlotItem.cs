/*
 * Pairs a history generator with a description, a colour and a visibility flag for display,
 * forwarding ticks and reference values to the generator. Visibility and colour raise change
 * notifications only when their value actually changes, which PlotGroup relies on to enforce its
 * cap on visible items.
 */
using System.Collections.Generic;
using DalroVio.BaseImplementations;
using DalroVio.Audio.Common.HistoryMonitor.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Graphics.Media;

namespace DalroVio.Audio.Common.HistoryMonitor
{
    public class PlotItem : PropertyChangedBase, IHistoryPlotItem
    {
        private bool m_isVisible;
        private Color m_plotColor;

        public IHistoryGenerator Generator { get; private set; }
        public string Description { get; private set; }
        public string DetailedDescription { get; private set; }

        public bool IsVisible
        {
            get { return m_isVisible; }
            set
            {
                if (m_isVisible == value) return;

                m_isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public Color PlotColor
        {
            get { return m_plotColor; }
            set
            {
                if (m_plotColor == value) return;

                m_plotColor = value;
                OnPropertyChanged("PlotColor");
            }
        }

        /// <summary>
        /// Shorthand for a double remote component that wraps it in a HistoryGenerator with its
        /// defaults: 600 samples and limits from the component's range.
        /// </summary>
        public PlotItem(string description, IRemoteComponent<double> component, Color color)
            : this(description, new HistoryGenerator<double>(component), color)
        {
        }

        public PlotItem(string description, IHistoryGenerator generator, Color color)
        {
            Generator = generator;
            PlotColor = color;

            Description = description;
            // The unit symbol goes in parentheses after the description, so a description Level
            // with symbol dB gives Level (dB).
            DetailedDescription = string.Format("{0} ({1})", description, generator.UnitMeasure.DefaultSymbol);
        }

        public void ClearReferenceValues()
        {
            Generator.ClearReferenceValues();
        }

        public void SetReferenceValues(IEnumerable<double> values)
        {
            Generator.SetReferenceValues(values);
        }

        /// <summary>
        /// Sampling, the window update and the redraw notice all happen in the generator.
        /// </summary>
        public void Tick(int index, bool redraw)
        {
            Generator.Tick(index, redraw);
        }
    }

}
