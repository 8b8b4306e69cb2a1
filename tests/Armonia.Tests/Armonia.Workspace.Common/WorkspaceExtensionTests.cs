using Armonia.Workspace.Common.Extensions;
using Xunit;

namespace Armonia.Tests.WorkspaceCommon
{
    public class WorkspaceExtensionTests
    {
        [Theory]
        [InlineData(typeof(ICollection<>), typeof(string), typeof(List<string>))]
        [InlineData(typeof(IDictionary<,>), typeof(int), typeof(Dictionary<string, int>))]  // the closure may sit at any argument position
        [InlineData(typeof(ICollection<>), typeof(double), null)]
        public void FindsTheFirstTypeClosingTheGenericInterfaceOverTheType(Type generic, Type closure, Type expected)
        {
            var types = new[] { typeof(object), typeof(List<string>), typeof(Dictionary<string, int>) };

            Assert.Equal(expected, types.FindTypeImplementingAGenericInterfaceClosure(generic, closure));
        }

        [Fact]
        public void RemoveAllEmptiesAList()
        {
            System.Collections.IList list = new List<int> { 1, 2, 3 };
            list.RemoveAll();
            Assert.Empty(list);
        }
    }
}
