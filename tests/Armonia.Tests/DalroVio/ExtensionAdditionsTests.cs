using System.Reflection;
using System.Reflection.Emit;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Extensions.IL;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class ExtensionAdditionsTests
    {
        public class Base
        {
            public string Text { get; }
            protected Base(string text, int n) { Text = text + n; }
        }

        [Fact]
        public void CreateConstructor_PassesArgumentsToBase()
        {
            var module = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("T1Dyn"), AssemblyBuilderAccess.Run).DefineDynamicModule("T1Dyn");
            TypeBuilder builder = module.DefineType("Derived", TypeAttributes.Public, typeof(Base));
            ILHelper.CreateConstructor(builder, typeof(Base));
            Type derived = builder.CreateType();
            var ctor = derived.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic).Single();
            Assert.Equal("a7", ((Base)ctor.Invoke(new object[] { "a", 7 })).Text);
        }

        [Fact]
        public void TryGetValue_ReadsOnlyValuesOfTheAskedType()
        {
            IDictionary<string, object> registry = new Dictionary<string, object> { ["w"] = 2.5, ["s"] = "x" };
            Assert.True(registry.TryGetValue("w", out double w));
            Assert.Equal(2.5, w);
            Assert.False(registry.TryGetValue("s", out int i));
            Assert.Equal(0, i);
            Assert.False(registry.TryGetValue("missing", out string _));
        }

        [Fact]
        public void ReadEndianess_ReversesBigEndianValue()
        {
            var stream = new MemoryStream(new byte[] { 9, 1, 2, 3, 4 }) { Position = 1 };
            var data = new byte[4];
            Assert.Equal(4, stream.ReadEndianess(data, 0, 4, true));
            Assert.Equal(0x01020304, BitConverter.ToInt32(data, 0));
        }

        [Fact]
        public void MergeItems_AndSubEnumerable_KeepOrder()
        {
            Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { 1 }.Merge(2, 3, 4));
            Assert.Equal(new[] { 2, 3 }, new[] { 1, 2, 3, 4 }.ToSubEnumerable(1, 2));
        }

        [Theory]
        [InlineData(LogMessageType.Debug, LogMessageFilter.Traces, true)]
        [InlineData(LogMessageType.Debug, LogMessageFilter.Informations, false)]
        [InlineData(LogMessageType.DebugSdk, LogMessageFilter.NetworkTraces, true)]
        [InlineData(LogMessageType.DebugSdk, LogMessageFilter.Traces, false)]
        public void DebugTypes_FollowFilterVerbosity(LogMessageType type, LogMessageFilter filter, bool allowed)
        {
            Assert.Equal(allowed, type.IsAllowedBy(filter));
        }
    }
}
