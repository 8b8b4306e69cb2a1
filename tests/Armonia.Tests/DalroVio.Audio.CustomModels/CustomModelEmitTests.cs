using System.Reflection;
using System.Reflection.Emit;
using DalroVio.Audio.CustomModels;
using DalroVio.Audio.CustomModels.Core;
using DalroVio.Audio.CustomModels.Core.Extensions;
using DalroVio.Audio.CustomModels.Core.Interfaces;
using DalroVio.Entities.Interfaces;
using Xunit;

namespace Armonia.Tests.CustomModels;

public class BaseModelForEmit
{
    public virtual string Name => "Base";
    public virtual int SortingIndex => 1;
    public virtual string FirmwareModelIdentifier => "FW";
}

public interface IEmitGain { double Gain { get; } }

public class CustomModelEmitTests
{
    private static readonly ModuleBuilder Module = AssemblyBuilder
        .DefineDynamicAssembly(new AssemblyName("EmitTests"), AssemblyBuilderAccess.Run).DefineDynamicModule("m");

    // The getters a derived custom model gets: overridden values (converted to the property type),
    // a base value with a suffix, an added interface and an explicit interface property.
    [Fact]
    public void DerivedModel_ReturnsTheOverriddenValues()
    {
        var tb = Module.DefineType("EmitModel", TypeAttributes.Public, typeof(BaseModelForEmit));
        tb.DefineDefaultConstructor(MethodAttributes.Public);
        tb.OverrideGetProperty(typeof(BaseModelForEmit), "Name", "Custom");
        tb.OverrideGetProperty(typeof(BaseModelForEmit), "SortingIndex", "7");
        tb.OverrideGetPropertyConcatBase(typeof(BaseModelForEmit), "FirmwareModelIdentifier", "_ABC");
        tb.CreateProperty<string>(nameof(IProvideOriginalModelId.OriginalModelId), m => m.EmitReturnValue("U7"));
        tb.AddInterfaceImplementation(typeof(IProvideOriginalModelId));
        tb.CreateExplicitGetProperty("Gain", "2.5", typeof(IEmitGain));
        tb.AddInterfaceImplementation(typeof(IEmitGain));

        var model = (BaseModelForEmit)Activator.CreateInstance(tb.CreateType());

        Assert.Equal("Custom", model.Name);
        Assert.Equal(7, model.SortingIndex);
        Assert.Equal("FW_ABC", model.FirmwareModelIdentifier);
        Assert.Equal("U7", ((IProvideOriginalModelId)model).OriginalModelId);
        Assert.Equal(2.5, ((IEmitGain)model).Gain);
    }

    private class RecordingLoader : ICustomModelsLoader
    {
        public readonly List<(string Id, string BasePath)> Added = new();
        public bool AddCustomModel(CustomModelInfo modelDetails, string basePath)
        {
            Added.Add((modelDetails.UniqueId, basePath));
            return modelDetails.UniqueId != "BAD";
        }
    }

    // A package's model file is read from the install folder and each model handed to the loader;
    // one refused model fails the step.
    [Theory]
    [InlineData("U1", true)]
    [InlineData("BAD", false)]
    public void LoadCustomModelAction_HandsTheModelsToTheLoader(string secondId, bool expected)
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(dir, "m"));
        File.WriteAllText(Path.Combine(dir, "m", "a.xml"),
            $"<Models><Model><UniqueId>U0</UniqueId></Model><Model><UniqueId>{secondId}</UniqueId></Model></Models>");
        var loader = new RecordingLoader();
        LoadCustomModelAction.Loader = loader;
        try
        {
            var result = new LoadCustomModelAction("m/a.xml").Install(dir, dir, dir);
            Assert.Equal(expected, result.Result);
            Assert.Equal(new[] { ("U0", Path.Combine(dir, "m")), (secondId, Path.Combine(dir, "m")) }, loader.Added);
        }
        finally
        {
            LoadCustomModelAction.Loader = null;
            Directory.Delete(dir, true);
        }
    }
}
