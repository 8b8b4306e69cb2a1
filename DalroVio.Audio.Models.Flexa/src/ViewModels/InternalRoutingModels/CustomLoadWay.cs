/*
 * Represents one way of a custom-load speaker, holding an associated item that keeps a bridged
 * pair and the parent's coherence in step.
 */
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Windows.Enums;

namespace DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels
{
    public class CustomLoadWay : PropertyChangedBase
    {
        private object m_associatedItem;

        public CustomLoadWay(CustomLoadSpeaker parent)
        {
            Parent = parent;
        }

        public CustomLoadSpeaker Parent { get; private set; }

        public WayState State { get; set; }

        public object AssociatedItem
        {
            get { return m_associatedItem; }
            set
            {
                if (m_associatedItem == value) return;
                // When this way is bridged, the value is also written to the way whose Index is
                // one higher, and the equality check above ends the chain; setting X on bridged
                // way 2 also sets X on way 3.
                m_associatedItem = value;

                // Summing the bridged way to the master way
                if (IsBridged)
                {
                    // We are sure that only a bridge after can be selected
                    var bridgedWay = Parent.Ways.FirstOrDefault(x => x.Index == Index + 1);

                    // And the associated item to the same item
                    if (bridgedWay != null)
                        bridgedWay.AssociatedItem = value;
                }

                // Needs a non-null Parent; runs after the bridged way is updated, so coherence
                // sees both ways.
                Parent.UpdateIsCoherent();
                NotifyOfPropertyChange("AssociatedItem");
            }
        }

        public int Index { get; set; }

        public int IndexForUser
        {
            // One-based for display: Index 0 shows as 1.
            get { return Index + 1; }
        }

        public bool IsBridged { get; set; }

        public bool IsBridgeSlave { get; set; }

        public string Name { get; set; }
    }
}
