/*
 * Base for every node in the finder tree. It holds the name, the filter visibility flag and the
 * parent link, and orders nodes by a natural, case-insensitive comparison of their names.
 */
using Armonia.UI.OfflineObjectsFinder;
using DalroVio.Utilities;


namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
    public abstract class ModelComponent : IModelComponent
    {
        public bool HiddenByFilter { get; set; }

        public string Name { get; }

        public IModelComponent Parent { get; private set; }

        public virtual string SearchDisplayName => Name;

        protected ModelComponent(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }

        public virtual int CompareTo(IModelComponent other)
        {
            return NaturalStringComparer.OrdinalIgnoreCase.Compare(Name, other.Name);
        }

        /// <summary>
        /// The parent can be set only once, and later calls return false. ModelCategory.AddChild
        /// relies on this to refuse a component that is already placed under another node.
        /// </summary>
        public virtual bool SetParent(IModelComponent parent)
        {
            if (Parent != null)
                return false;

            Parent = parent;
            return true;
        }
    }
}
