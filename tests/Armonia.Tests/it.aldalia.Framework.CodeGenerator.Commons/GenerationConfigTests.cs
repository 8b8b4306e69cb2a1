using it.aldalia.Framework.CodeGenerator.Commons;
using Xunit;

namespace Armonia.Tests.CodeGeneratorCommons
{
    public class GenerationConfigTests
    {
        [Fact]
        public void ConfigSelectsLayersPerTypeAsTheGeneratorReadsThem()
        {
            var c = new GenerationConfig(new[] { "Foo", "Bar" });
            c.ToBeGenerated["Foo", Layer.BIZ] = true;
            c.ToBeGenerated["Bar", Layer.BIZ] = true;
            c.ToBeGenerated["Bar", Layer.DTO] = true;
            c.ToBeGenerated["Foo", Layer.DAO] = true;
            c.ToBeGenerated["Foo", Layer.DAO] = false;

            Assert.Equal(new[] { Layer.BIZ, Layer.DTO }, c.ToBeGenerated.Layers);
            Assert.True(c.ToBeGenerated["Bar", Layer.DTO]);
            Assert.False(c.ToBeGenerated["Foo", Layer.DAO]);
            Assert.False(c.ToBeGenerated["Foo", Layer.DTO]);
        }

        [Fact]
        public void UnknownTypesAndTypeListChangesAreRefused()
        {
            var names = new List<string> { "Foo" };
            var c = new GenerationConfig(names);
            names.Add("Bar");

            Assert.Throws<KeyNotFoundException>(() => c.ToBeGenerated["Bar", Layer.BIZ]);
            Assert.Throws<KeyNotFoundException>(() => c.ToBeGenerated["Bar", Layer.BIZ] = true);
            Assert.Throws<NotSupportedException>(() => c.TypeNames.Add("Bar"));
            Assert.Equal(new[] { "Foo" }, c.TypeNames);
        }

        [Theory]
        [InlineData(Layer.DAO, true)]
        [InlineData(Layer.EntitiesShared, true)]
#pragma warning disable CS0618
        [InlineData(Layer.ServiceProxy, false)]
        [InlineData(Layer.Proxy, false)]
#pragma warning restore CS0618
        public void AllLayersLeaveOutTheDeprecatedOnes(Layer layer, bool inAll)
        {
            Assert.Equal(inAll, Layer.ALL.HasFlag(layer));
        }
    }
}
