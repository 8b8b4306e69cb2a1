/*
 * Groups finder components under a named node. Its children sit in a thread-safe observable
 * collection that outside code sees only through a read-only view. A new child must pass a
 * duplicate-name check and take this node as its one-time parent before it is inserted in sorted
 * order.
 */
using Armonia.UI.OfflineObjectsFinder;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;

using System.Collections.Generic;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
    public class ModelCategory : ModelComponent, IModelCategory
    {
        private readonly ThreadSafeObservableCollection<IModelComponent> m_children;

        public IThreadSafeReadOnlyObservableList<IModelComponent> Children { get; }

        public ModelCategory(string name) : base(name)
        {
            m_children = new ThreadSafeObservableCollection<IModelComponent>();
            Children = m_children.AsReadOnly();
        }

        public bool AddChild(IModelComponent component)
        {
            // The upgradeable read lock keeps the duplicate check and the insert together, so two
            // concurrent adds of one name cannot both pass. Names compare case-sensitively.
            using (var upgradeableLockToken = m_children.Lock.CreateUpgradeableReadToken())
            {
                upgradeableLockToken.Acquire();

                if (m_children.Any(x => x.Name.Equals(component.Name)))
                    return false;

                if (!component.SetParent(this))
                    return false;

                m_children.AddSorted(component);
                return true;
            }
        }

        public bool RemoveChild(IModelComponent component)
        {
            return m_children.Remove(component);
        }
    }
}
