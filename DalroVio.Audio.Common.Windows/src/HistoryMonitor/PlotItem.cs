/*
 * One plotted series that pairs a label and a colour with a history generator. Reference-value and
 * tick calls are forwarded to that generator. Visibility and colour raise change notifications
 * only when the value actually changes, which PlotGroup depends on to enforce its visibility cap.
 */
using DalroVio.Audio.Common.Windows.HistoryMonitor.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

namespace DalroVio.Audio.Common.Windows.HistoryMonitor
{
    public class PlotItem : PropertyChangedBase, IHistoryPlotItem
    {
        /// <summary>
        /// Starts false, so the first time PlotGroup.Add sets it to true, a notification is raised.
        /// </summary>
        private bool m_isVisible;

        private Color m_plotColor;

        /// <summary>
        /// Wraps the component in a HistoryGenerator&lt;double&gt; with the default 600-sample
        /// window and a range taken from its ranged state details.
        /// </summary>
        public PlotItem(string description, IRemoteComponent<double> component, Color color)
            : this(description, new HistoryGenerator<double>(component), color) { }

        public PlotItem(string description, IHistoryGenerator generator, Color color)
        {
            Generator = generator;
            PlotColor = color;
            Description = description;
            // Computed once from the generator's unit: a description "Gain" with unit symbol "dB"
            // gives "Gain (dB)".
            DetailedDescription = string.Format("{0} ({1})", description, generator.UnitMeasure.DefaultSymbol);
        }

        /// <summary>
        /// Gets the <see cref="DalroVio.Audio.Common.Windows.HistoryMonitor.Interfaces.IHistoryGenerator"/> that produces the plotted values.
        /// </summary>
        public IHistoryGenerator Generator { get; private set; }

        public string Description { get; private set; }

        public string DetailedDescription { get; private set; }

        public bool IsVisible
        {
            get => m_isVisible;
            set
            {
                if (m_isVisible == value)
                {
                    return;
                }

                m_isVisible = value;

                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public Color PlotColor
        {
            get => m_plotColor;
            set
            {
                // Color is a struct compared by its channel values, so reassigning an equal colour
                // raises nothing.
                if (m_plotColor == value)
                {
                    return;
                }

                m_plotColor = value;

                OnPropertyChanged(nameof(PlotColor));
            }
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
        /// Calls the plot item to update.
        /// </summary>
        public void Tick(int index, bool redraw)
        {
            // Forwarded whether or not the item is visible.
            Generator.Tick(index, redraw);
        }
    }
}
