/*
 * Holds a speaker's ways for custom loading and tracks whether their associated items are
 * coherent.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;

namespace DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels
{
    public class CustomLoadSpeaker : PropertyChangedBase
    {
        private bool m_isCoherent;
        private List<CustomLoadWay> m_ways;

        public int Index { get; set; }

        public List<CustomLoadWay> Ways
        {
            get { return m_ways; }
            set
            {
                if (m_ways == value) return;
                m_ways = value;
                // Only replacing the list recomputes coherence here; item changes rely on
                // CustomLoadWay calling UpdateIsCoherent.
                UpdateIsCoherent();
                NotifyOfPropertyChange("Ways");
            }
        }

        public bool IsCoherent
        {
            get { return m_isCoherent; }
            private set
            {
                if (m_isCoherent == value) return;
                m_isCoherent = value;
                NotifyOfPropertyChange("IsCoherent");
            }
        }

        public void UpdateIsCoherent()
        {
            // Coherent means a non-empty list where every way has an item or none has; two ways
            // with one assigned give false, as does a null or empty list.
            IsCoherent = Ways != null
                            && Ways.Any()
                            && (Ways.All(x => x.AssociatedItem != null)
                                || Ways.All(x => x.AssociatedItem == null));
        }
    }
}
