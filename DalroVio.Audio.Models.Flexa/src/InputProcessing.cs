using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Input process.
    /// </summary>
    public class InputProcessing : GenericProcessingLinesGroupBlock
    {
        private int m_activeInputLines;

        /// <inheritdoc />
        public InputProcessing(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
        }

        /// <summary>
        /// Gets or sets the active input lines.
        /// </summary>
        /// <value>
        /// The active input lines.
        /// </value>
        public int ActiveInputLines
        {
            get => m_activeInputLines;
            set
            {
                // Notification fires only on a real change, so assigning the current count raises
                // no PropertyChanged.
                if (value == m_activeInputLines)
                {
                    return;
                }
                m_activeInputLines = value;
                OnPropertyChanged(nameof(ActiveInputLines));
            }
        }
    }
}
