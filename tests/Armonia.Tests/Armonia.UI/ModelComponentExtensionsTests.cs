using System.Collections.Generic;
using System.Linq;
using Armonia.UI.OfflineObjectsFinder;
using DalroVio.Collections.Threading;
using Xunit;

namespace Armonia.Tests.UI
{
    public class ModelComponentExtensionsTests
    {
        private class Node : IModelDetail, IModelCategory
        {
            private readonly ThreadSafeObservableCollection<IModelComponent> m_children = new ThreadSafeObservableCollection<IModelComponent>();
            public Node(string name, params Node[] children) { Name = name; foreach (var c in children) m_children.Add(c); }
            public IModelComponent Parent => null;
            public string Name { get; }
            public bool HiddenByFilter { get; set; }
            public bool SetParent(IModelComponent parent) => false;
            public bool FilterMatch(string filter) => Name.Contains(filter);
            public int CompareTo(IModelComponent other) => string.CompareOrdinal(Name, other.Name);
            public IThreadSafeReadOnlyObservableList<IModelComponent> Children => m_children.AsReadOnly();
            public bool AddChild(IModelComponent component) => false;
            public bool RemoveChild(IModelComponent component) => false;
        }

        private class Detail : IModelDetail
        {
            public Detail(string name) { Name = name; }
            public IModelComponent Parent => null;
            public string Name { get; }
            public bool HiddenByFilter { get; set; }
            public bool SetParent(IModelComponent parent) => false;
            public bool FilterMatch(string filter) => Name.Contains(filter);
            public int CompareTo(IModelComponent other) => string.CompareOrdinal(Name, other.Name);
        }

        private class Category : IModelCategory
        {
            private readonly ThreadSafeObservableCollection<IModelComponent> m_children;
            public Category(params IModelComponent[] children) { m_children = new ThreadSafeObservableCollection<IModelComponent>(children); }
            public IModelComponent Parent => null;
            public string Name => "cat";
            public bool HiddenByFilter { get; set; }
            public bool SetParent(IModelComponent parent) => false;
            public int CompareTo(IModelComponent other) => 0;
            public IThreadSafeReadOnlyObservableList<IModelComponent> Children => m_children.AsReadOnly();
            public bool AddChild(IModelComponent component) => false;
            public bool RemoveChild(IModelComponent component) => false;
        }

        // Details come out depth first in container order, categories replaced by their details.
        [Fact]
        public void EnumeratesDetailsDepthFirst()
        {
            var tree = new List<IModelComponent> { new Detail("a"), new Category(new Detail("b"), new Category(new Detail("c"))), new Detail("d") };
            Assert.Equal(new[] { "a", "b", "c", "d" }, tree.EnumerateModelDetails().Select(d => d.Name));
        }

        // A node that is both a detail and a category is yielded itself, then its children.
        [Fact]
        public void DetailCategoryYieldsItselfThenChildren()
        {
            var tree = new List<IModelComponent> { new Node("p", new Node("q")) };
            Assert.Equal(new[] { "p", "q" }, tree.EnumerateModelDetails().Select(d => d.Name));
        }
    }
}
