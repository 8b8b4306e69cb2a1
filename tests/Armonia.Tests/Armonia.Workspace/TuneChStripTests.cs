using System.Reflection;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Tune.EqSub;
using Caliburn.Micro;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Collections.ObjectModel;
using Xunit;

namespace Armonia.Tests.Workspace;

[Collection("Caliburn IoC")]
public class TuneChStripTests
{
    public class Eq : DispatchProxy
    {
        public bool ProcessesLikeOthers = true;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name == nameof(IEqualizer.IsProcessingEqual))
                return ProcessesLikeOthers && ((Eq)args[0]).ProcessesLikeOthers;
            if (method.Name == "get_Layers") // the linker walks the layers: none here
                return new SimpleReadOnlyObservableCollection<ILayer>(new System.Collections.ObjectModel.ObservableCollection<ILayer>());
            var type = method.ReturnType;
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    private static T Make<T>(bool processesLikeOthers = true)
    {
        var eq = DispatchProxy.Create<T, Eq>();
        ((Eq)(object)eq).ProcessesLikeOthers = processesLikeOthers;
        return eq;
    }

    [Fact]
    public void SelectedEqualizers_AreEditableTogetherOnlyOfOneKind_AndReportMismatch()
    {
        var projects = DispatchProxy.Create<IAudioSystemManagementService, ConfigMainsTests.Projects>();
        var getInstance = IoC.GetInstance;
        IoC.GetInstance = (type, key) => type == typeof(IAudioSystemManagementService) ? projects : null;
        var workspace = new Armonia.Workspace.ViewModels.Workspace();
        var state = new TuneChStrip(workspace);
        var chStrip = Assert.IsType<ChStrip>(state.RubberBand);
        var eqController = chStrip.EQController;
        // the strip's gain and delay controllers detach from the project service in their finalizer, which would
        // run after IoC has moved on: they are disposed while it still answers
        chStrip.GainController.Dispose();
        chStrip.DelayController.Dispose();
        IoC.GetInstance = getInstance;
        eqController.Activate();

        state.SelectRange(new object[] { Make<IUserEq>(), Make<IUserEq>(), "not an equalizer" });
        Assert.Equal(2, eqController.SelectedItems.Count);
        Assert.True(eqController.CanEdit);
        Assert.False(eqController.IsMismatch);

        state.SelectItem(Make<IUserEq>(processesLikeOthers: false));
        Assert.True(eqController.CanEdit);
        Assert.True(eqController.IsMismatch);

        // a user equalizer beside a zone equalizer: the kinds differ, no joint edit
        state.ClearSelectedItems();
        state.SelectRange(new object[] { Make<IUserEq>(), Make<IZoneEqualizer>() });
        Assert.False(eqController.CanEdit);

        // two equalizers that process alike open one editor over the workspace, linked
        state.ClearSelectedItems();
        state.SelectRange(new object[] { Make<IUserEq>(), Make<IUserEq>() });
        eqController.EditEqualizers();
        var editor = Assert.IsType<EqualizerMultiEditViewModel>(workspace.ActiveViewModel);
        Assert.True(editor.IsActive);
        workspace.ActiveViewModel = null;
        Assert.False(editor.IsActive);

        eqController.Deactivate(true);
        Assert.False(eqController.CanEdit);
        Assert.Empty(eqController.SelectedItems);
    }

    [Fact]
    public void EqMode_BandActivatesItsControllerOnTheModesSelection()
    {
        var state = new TuneEQ(null);
        var band = Assert.IsType<EQ>(state.RubberBand);
        band.Activate();
        state.SelectRange(new object[] { Make<IUserEq>(), Make<IUserEq>() });
        Assert.True(band.EQController.CanEdit);
        band.Deactivate(true);
        Assert.False(band.EQController.CanEdit);
    }
}
