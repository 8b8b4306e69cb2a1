/*
 * Unlocked designer state naming a group whose members are highlighted; in it, ToggleHighlight
 * does not change any membership.
 */
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;

namespace DalroVio.Controls.Designer.States
{
    public class GroupHighlightState : UnlockedState
    {
        private readonly IGroup m_Group;

        public IGroup Group { get { return (m_Group); } }

        public GroupHighlightState(IGroup group)
        {
            m_Group = group;
        }
    }
}
