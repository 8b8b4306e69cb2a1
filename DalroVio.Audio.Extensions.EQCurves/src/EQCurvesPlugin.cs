/*
 * Plugin entry point for the EQ curves feature. Its static constructor fixes the default
 * stored-curves folder under the application's common documents directory, which CurvesManager
 * falls back to. On activation it hands the plugin configuration to both curve managers, builds
 * the curves view model with its icon, registers an options group, and gives the view model to the
 * workspace. Before the configuration is saved, both managers write their caches into it.
 */
using Armonia.Common;
using Armonia.UI.Options;
using Armonia.UI.ViewModels.Options;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Extensions.EQCurves.Localization;
using DalroVio.Audio.Extensions.EQCurves.ViewModels;
using DalroVio.Interfaces;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Plugins;
using System;
using System.IO;
using System.Reflection;

namespace DalroVio.Audio.Extensions.EQCurves
{
    [PluginInformation(PLUGIN_GUID,
         "Interactive Tuning",
         typeof(AudioSuitePlugin),
         Author = "Alex Rivera",
         Version = "2.2.3.16",
         Signature = "771DF33CB5CAC8D42E6AF22804F12B4AB7ABA5BD001CE4FE6FCC65369515D0B9C71271BD2BB6014538ACDE98E317BCEB0B53A83815C767FBBDB0087E81B5CC74DB2AF040CB191196F7FD3B4C66F184928F45FF8A98F64E290C01257ED6BA3DD3A4C1AA5D1625293CE2F01B24C0628A4321AFB6DD559C2AFE356C209B541A163A",
         LoadPriority = 30)]
    public class EQCurvesPlugin : AudioSuitePlugin
    {
        #region Constructor

        /// <summary>
        /// Runs before the type is first used, so the IoC container must already provide
        /// IApplicationInfo at that point.
        /// </summary>
        static EQCurvesPlugin()
        {
            {
                var customDataPath = IoC.Get<IApplicationInfo>().CommonDocsDirectory;
                DefaultStoredCurvesPath = Path.Combine(customDataPath, "Stored Curves");
            }
        }

        protected EQCurvesPlugin(IAudioPluginHost host) : base(host)
        {
        }

        #endregion Constructor

        #region Fields

        public const string PLUGIN_GUID = "cc492f59-404a-4223-a29a-8c4b29911f7e";
        public static readonly string DefaultStoredCurvesPath;

        #endregion Fields

        #region Methods

        protected override void OnActivate()
        {
            base.OnActivate();

            var aName = Assembly.GetExecutingAssembly().GetName().Name;
            Uri iconUri = new Uri($"pack://application:,,,/{aName};component/Resources/{"EQCurves.png"}");

            // Both singletons get the configuration here; CurvesManager ignores later calls and
            // reads its saved curve cache at this moment.
            CurveFoldersManager.Istance.SetPluginConfiguration(Configuration);
            CurvesManager.Istance.SetPluginConfiguration(Configuration);

            var curves = IoC.Get<EQCurves.ViewModels.EQCurves>().SetLocalized(x => x.DisplayName, TextKeysEqCurves.Name);
            curves.ImageUri = iconUri;
            var options = IoC.Get<IOptionsPane>();
            var group = new OptionItemGroup(new Guid(PLUGIN_GUID)).SetLocalized(x => x.DisplayName, TextKeysEqCurves.Name);
            group.Priority = 15;
            var curvesOptions = new EQCurvesOptionItem(Configuration).SetLocalized(x => x.DisplayName, TextKeysEqCurves.Name);
            group.Items.Add(curvesOptions);
            options.Groups.Add(group);
            // The same options item sits in the options pane and on the view model, so both share
            // one object built from Configuration.
            curves.EQCurvesOptions = curvesOptions;
            IoC.Get<IWorkspace>().InteractiveTuningPlugin = curves;
        }

        protected override void OnConfigurationSaving()
        {
            // Both caches are written into the configuration fields before the base method runs.
            CurveFoldersManager.Istance.SaveFoldersCache();
            CurvesManager.Istance.SaveStoredCurvesCache();
            base.OnConfigurationSaving();
        }

        #endregion Methods
    }
}
