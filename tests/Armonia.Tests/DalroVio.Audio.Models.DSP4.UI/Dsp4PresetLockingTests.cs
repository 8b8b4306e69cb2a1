using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioModels;
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.Dsp4UI
{
    // The DSP4's equalizers take the host's custom-curve library from the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class Dsp4PresetLockingTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public Dsp4PresetLockingTests()
            => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerSyncTests.Curves), typeof(AudioCommonWindows.AoipPatchableTests.CultureHost)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // Preset locking panel: the Lock button puts the typed password's code into that area's locker
        // (SetLockCode: locker.Lock(password.ExtractCodeFromPassword())); the unlock prompt opens the area only for
        // the same password, and an area locked alone leaves the other areas' checks on their own (unlocked) codes.
        [Fact]
        public void AreaLockedWithAPassword_OpensOnlyForThatPassword()
        {
            using var dsp4 = (DSP4)new DSP4Model().CreateEntity(null);

            Assert.True(dsp4.SourceLockCode.Lock("1234".ExtractCodeFromPassword()));

            Assert.True(dsp4.IsSourceLocked);
            Assert.False(dsp4.IsOutputEqLocked || dsp4.IsChannelLocked);
            Assert.True(dsp4.CheckSourceLockCode("1234".ExtractCodeFromPassword()));
            Assert.False(dsp4.CheckSourceLockCode("4321".ExtractCodeFromPassword()));
            Assert.False(dsp4.CheckOutputEqLockCode("1234".ExtractCodeFromPassword()));
            Assert.False(dsp4.CheckChannelLockCode("1234".ExtractCodeFromPassword()));
        }
    }
}
