using System.Reflection;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.SpeakersLibrary.ViewModels.Options;
using DalroVio.Interfaces;
using DalroVio.Plugins;
using Xunit;
using IHostApplication = Armonia.Common.Services.IHostApplication;

namespace Armonia.Tests.SpeakersLibrary;

[Collection("Caliburn IoC")]
public class GreyBoxOptionItemTests
{
    public class Info : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args) => method.Name == "get_CommonDocsDirectory" ? "/docs" : null;
    }

    // Library paths option: the speakers-library folders are read from the plug-in's configuration,
    // the default one falling back to the shared documents folder; applying stores them, and an extra path
    // left empty stores its subfolder search as off.
    [Fact]
    public void LibraryPaths_ReadFromTheConfigurationWithTheDefaultFolder_AndStoredBack()
    {
        var saved = IoC.GetInstance;
        IoC.GetInstance = (type, key) =>
            type == typeof(IHostApplication) ? DispatchProxy.Create<IHostApplication, Info>()
            : type == typeof(IApplicationInfo) ? DispatchProxy.Create<IApplicationInfo, Info>() : null;
        try
        {
            var config = new PluginConfiguration();
            config.Fields["GreyBoxAdditionalPresetPath1"] = "/extra";
            var item = new GreyBoxOptionItem(config);
            Assert.Equal((Path.Combine("/docs", "SpeakersLibrary"), "/extra", "", true, false),
                (item.DefaultUserPresetPath, item.AdditionalPath1, item.AdditionalPath2, item.RecursiveDefaultPath, item.RecursiveAdditionalPath1));

            item.RecursiveAdditionalPath2 = true;
            item.ApplyOption();
            Assert.Equal(("/extra", false), ((string)config.Fields["GreyBoxAdditionalPresetPath1"], (bool)config.Fields["RecursiveAdditionalPath2"]));
        }
        finally
        {
            IoC.GetInstance = saved;
        }
    }
}
