/*
 * Unlocked designer state that carries the group being edited, which group controls compare by
 * reference against their own.
 */
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;

namespace DalroVio.Controls.Designer.States
{
    public sealed class GroupEditState : UnlockedState
    {
        private readonly IGroup m_Group;

        public IGroup Group { get { return (m_Group); } }

        public GroupEditState(IGroup group)
        {
            m_Group = group;
        }
    }
}
