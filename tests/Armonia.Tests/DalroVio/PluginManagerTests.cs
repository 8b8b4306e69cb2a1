using System.Reflection;
using System.Reflection.Emit;
using DalroVio.Diagnostics.Logging;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class PluginManagerTests
    {
        private sealed class Host : IPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public string PluginsDirectory => null;
        }

        // The scan gets a plugin assembly of its own: the test assembly references framework assemblies
        // (ASP.NET Core) that only the application's own references make resolvable, so the finder rejects it.
        private static string EmitPluginAssembly()
        {
            var builder = new PersistedAssemblyBuilder(new AssemblyName("TestPlugins"), typeof(object).Assembly);
            builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(PluginAssemblyAttribute).GetConstructor(Type.EmptyTypes), Array.Empty<object>()));
            var module = builder.DefineDynamicModule("TestPlugins");
            var baseCtor = typeof(Plugin).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(IPluginHost) });
            var info = typeof(PluginInformationAttribute);
            void Define(string type, MethodAttributes ctorAccess, string name = null, int priority = 0, string version = "1.0")
            {
                var tb = module.DefineType(type, TypeAttributes.Public, typeof(Plugin));
                if (name != null)
                    tb.SetCustomAttribute(new CustomAttributeBuilder(info.GetConstructors()[0], new object[] { Guid.NewGuid().ToString(), name, typeof(Plugin) },
                        new[] { info.GetProperty("LoadPriority"), info.GetProperty("Version") }, new object[] { priority, version }));
                var il = tb.DefineConstructor(ctorAccess, CallingConventions.Standard, new[] { typeof(IPluginHost) }).GetILGenerator();
                il.Emit(OpCodes.Ldarg_0); il.Emit(OpCodes.Ldarg_1); il.Emit(OpCodes.Call, baseCtor); il.Emit(OpCodes.Ret);
                tb.CreateType();
            }
            Define("LowPriorityTestPlugin", MethodAttributes.Assembly, "Low", 1, "1.2.3");
            Define("HighPriorityTestPlugin", MethodAttributes.Assembly, "High", 9);
            Define("PublicCtorTestPlugin", MethodAttributes.Public, "Public"); // invalid: the constructor must be non-public
            Define("UndecoratedTestPlugin", MethodAttributes.Assembly);        // invalid: no plugin information
            var folder = Directory.CreateTempSubdirectory().FullName;
            builder.Save(Path.Combine(folder, "TestPlugins.dll"));
            return folder;
        }

        [Fact]
        public void FindPlugins_ReturnsDecoratedPluginsByPriority_WarnsOnInvalidOnes_AndActivates()
        {
            var tokens = PluginManager.FindPlugins<Plugin>(EmitPluginAssembly(), out var messages);

            Assert.True(tokens.Length == 2, string.Join(" | ", messages));
            Assert.Equal(new[] { "High", "Low" }, tokens.Select(t => t.Name));
            Assert.Equal(new Version(1, 2, 3), tokens[1].Version);
            Assert.Contains(messages, m => m.Contains("PublicCtorTestPlugin") && m.Contains("non-public"));
            Assert.Contains(messages, m => m.Contains("UndecoratedTestPlugin") && m.Contains("not decorated"));

            var host = new Host();
            var plugin = tokens[1].Activate(host, out _);

            Assert.Equal("LowPriorityTestPlugin", plugin.GetType().Name);
            Assert.Same(host, typeof(Plugin).GetProperty("Host", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plugin));
            Assert.Contains(plugin, PluginManager.ActivePlugins);
            Assert.Throws<InvalidOperationException>(() => tokens[1].Activate(host, out _));
        }

        [Theory]
        [InlineData(typeof(string), "1.0")]
        [InlineData(typeof(Plugin), "one")]
        public void PluginInformation_RejectsNonPluginBaseTypesAndBadVersions(Type baseType, string version)
        {
            Assert.ThrowsAny<ArgumentException>(() => new PluginInformationAttribute(Guid.NewGuid().ToString(), "x", baseType) { Version = version });
        }
    }
}
