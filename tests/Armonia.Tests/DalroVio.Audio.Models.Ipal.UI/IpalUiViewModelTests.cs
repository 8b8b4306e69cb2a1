using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Models.Ipal;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.MVVM;
using DalroVio.Utilities;
using Xunit;
using IpalEntity = DalroVio.Audio.Models.Ipal.IPAL.IPAL;

namespace Armonia.Tests.IpalUI
{
    // The channel's equalizer registers with the host's custom-curve library through the process-wide provider.
    [Collection("Caliburn IoC")]
    public class IpalUiViewModelTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public IpalUiViewModelTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerFilterTests.Curves)) });

        public void Dispose()
        {
            ProviderField.SetValue(null, m_previousProvider);
            // The view models made here leave the process-wide cache; disposing them needs WPF, which this host lacks.
            try { ViewModelManager.EmptyCache(Guid.Empty); } catch (FileNotFoundException) { }
            ViewModelManager.ResetLastRemovedGuid();
        }


        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // An IPAL as the IPAL plug-in's model creates it.
        private static IpalEntity NewIpal()
            => (IpalEntity)((EntityModelPlugin)Activator.CreateInstance(typeof(IPALSeriesPlugin), BindingFlags.NonPublic | BindingFlags.Instance,
                null, new object[] { new Host() }, null)!).Models.Single(m => m.UniqueId == "IPAL MOD 1.0").CreateEntity(null);

        // The options window's advanced page (the channel's view model, as OptionsWindowViewModel
        // takes it): an edit stays pending (ShouldApply) and leaves the channel as it is until Apply writes it;
        // Reset takes the channel's values back and drops the edit.
        [Fact]
        public void AdvancedOptionEdit_StaysPendingUntilApplied_AndResetDropsIt()
        {
            var ipal = NewIpal();
            var options = ipal.Channel.GetViewModel<AdvancedOptionsViewModel>();
            options.Reset();
            Assert.False(options.ShouldApply());

            var threshold = ipal.Channel.Gate.Threshold.EditableState;
            options.Gate.Threshold.Value = threshold - 5;
            Assert.True(options.ShouldApply());
            Assert.Equal(threshold, ipal.Channel.Gate.Threshold.EditableState);

            options.Reset();
            Assert.False(options.ShouldApply());
            Assert.Equal(threshold, options.Gate.Threshold.Value);

            options.Gate.Threshold.Value = threshold - 5;
            options.Apply();
            Assert.Equal(threshold - 5, ipal.Channel.Gate.Threshold.EditableState);
            Assert.False(options.ShouldApply());
        }

        // The advanced page's efficiency protection is checked, reset and applied with the rest.
        [Fact]
        public void AdvancedEfficiencyProtectionEdit_IsPending_ResetAndApplied()
        {
            var ipal = NewIpal();
            var options = ipal.Channel.GetViewModel<AdvancedOptionsViewModel>();
            options.Reset();
            var enable = ipal.Channel.EfficiencyProtection.Enable.EditableState;

            options.EfficiencyProtection.Enable.Value = !enable;
            Assert.True(options.ShouldApply());
            options.Reset();
            Assert.Equal(enable, options.EfficiencyProtection.Enable.Value);

            options.EfficiencyProtection.Enable.Value = !enable;
            options.Apply();
            Assert.Equal(!enable, ipal.Channel.EfficiencyProtection.Enable.EditableState);
            Assert.False(options.ShouldApply());
        }

        // Limiters: the RMS voltage limiter's spare flag switched to input mode gives its threshold
        // and attack time the input-mode ranges; switched back, the limiter's own ranges (looked up by their ids) return.
        [Fact]
        public void RmsLimiterInputMode_SwapsTheRanges_AndBack()
        {
            var limiter = NewIpal().Channel.VoltageRMSLimiter;
            var ownThreshold = limiter.Threshold.StateDetails;
            var ownAttack = limiter.AttackTime.StateDetails;
            var view = limiter.GetViewModel<IPALLimiterViewModel>();

            view.SpareEnable0 = true;
            Assert.Same(IPALVoltageRMSLimiter.InputModeThresholdSd, limiter.Threshold.StateDetails);
            Assert.Same(IPALVoltageRMSLimiter.InputModeAttacktimeSd, limiter.AttackTime.StateDetails);

            view.SpareEnable0 = false;
            Assert.Same(ownThreshold, limiter.Threshold.StateDetails);
            Assert.Same(ownAttack, limiter.AttackTime.StateDetails);
        }

        // Without the IPAL licence (the licence server refuses) the advanced view is not offered,
        // and asking for it on a unit locked with a password leaves it shut.
        [Fact]
        public void WithoutTheLicence_AdvancedViewStaysShut()
        {
            var ipal = NewIpal();
            ipal.LockPassword.EditableState = IPALLockingManager.CryptLockPassword("1234");
            var details = ipal.GetViewModel<GeneralDetailsViewModel>();

            Assert.False(details.CanAdvancedView);
            details.IsAdvancedViewEnabled = true;
            Assert.False(details.IsAdvancedViewEnabled);
        }
    }
}
