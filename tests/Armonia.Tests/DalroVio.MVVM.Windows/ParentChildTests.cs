using System.Collections;
using Caliburn.Micro;
using DalroVio.MVVM.Windows.Extensions;
using Xunit;

namespace Armonia.Tests.MvvmWindows
{
    public class ParentChildTests
    {
        private sealed class Node : IParent, IChild
        {
            public Node(string name, params Node[] children)
            {
                Name = name;
                Children = children;
                foreach (var child in children)
                    child.Parent = this;
            }
            public string Name { get; }
            public Node[] Children { get; }
            public object Parent { get; set; }
            public IEnumerable GetChildren() => Children;
            public override string ToString() => Name;
        }

        private static readonly Node Leaf = new("b1");
        private static readonly Node Root = new("root", new Node("a", new Node("a1", new Node("a1x")), new Node("a2")), new Node("b", Leaf));

        [Theory]
        // Depth-first lists a node's children before going down into the first of them.
        [InlineData(IParentExtensions.TraversalMode.DepthFirst, "a b a1 a2 a1x b1")]
        [InlineData(IParentExtensions.TraversalMode.BreadthFirst, "a b a1 a2 b1 a1x")]
        public void GetChildrenFlattened_VisitsInTheGivenOrder(IParentExtensions.TraversalMode mode, string expected)
        {
            Assert.Equal(expected, string.Join(" ", Root.GetChildrenFlattened(mode).Cast<Node>()));
        }

        [Fact]
        public void FindUp_StartsWithTheChildThenWalksItsParentsThroughThePredicate()
        {
            Assert.Equal("b1 b root", string.Join(" ", Leaf.FindUp<Node>()));
            Assert.Equal("b", string.Join(" ", Leaf.FindParents<Node>(n => n.Name.Length == 1)));
        }

        [Fact]
        public void SyncParent_KeepsTheParentOfAMovedChild_AndClearsARemovedOne()
        {
            var parent = new Node("p");
            var items = new BindableCollection<Node>();
            parent.SyncParent(items);
            Node first = new("x"), second = new("y");
            items.Add(first);
            items.Add(second);

            items.Move(0, 1);
            Assert.Same(parent, first.Parent);
            Assert.Same(parent, second.Parent);

            items.Remove(first);
            Assert.Null(first.Parent);
        }
    }
}
