using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioModels;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.Dsp4Model
{
    // The equalizers of the created DSP4 take the custom-curve library from the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class Dsp4PluginTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public Dsp4PluginTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerSyncTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // The plug-in finder takes the DSP4 plug-in out of its plug-in assembly by its information (the
        // finder itself rejects the assembly here, where its WPF references do not resolve); activated as the plug-in
        // manager does, it hands the DSP4 model to the host, whose model creates the DSP4 with two modules of two
        // output channels, numbered 0 to 3 across the board.
        [Fact]
        public void Dsp4Plugin_RegistersTheModel_WhichCreatesTheBoardWithItsModulesAndChannels()
        {
            Assert.NotNull(typeof(DSP4Plugin).Assembly.GetCustomAttribute<PluginAssemblyAttribute>());
            Assert.True(Plugin.TryGetPluginInformation(typeof(DSP4Plugin), out _, out var name, out var baseType, out _, out _, out _, out _, out _));
            Assert.Equal("DSP4 models", name);
            Assert.True(baseType.IsAssignableFrom(typeof(DSP4Plugin)));

            var host = new Host();
            var plugin = (Plugin)Activator.CreateInstance(typeof(DSP4Plugin), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { host }, null);
            typeof(Plugin).GetMethod("_Activate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
            try
            {
                Assert.True(host.ModelManager.TryGetModel("DSP4", out var model));
                var dsp4 = Assert.IsType<DSP4>(model.CreateEntity(null));

                Assert.Equal(2, dsp4.Modules.Length);
                Assert.Equal(new[] { 0, 1, 2, 3 }, dsp4.Modules.SelectMany(m => m.Channels).Select(c => c.GlobalIndex));
            }
            finally
            {
                typeof(Plugin).GetMethod("_Deactivate", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(plugin, null);
            }
        }
    }
}
