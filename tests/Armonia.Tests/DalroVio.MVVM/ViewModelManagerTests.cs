using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using Xunit;

namespace Armonia.Tests.Mvvm;

[Collection("Caliburn IoC")] // the view-model cache is process-wide
public class ViewModelManagerTests
{
    private class Model : IViewModelable, IProvideViewModelGroupId
    {
        public Guid ViewModelGroupId { get; init; }
    }

    private class SelfMadeModel : Model, ISupportMVVM
    {
        public IViewModel GetViewModel() => new Vm { Model = this };
    }

    private class Vm : IViewModel, IDisposable
    {
        public IViewModelable Model { get; set; }
        public bool Disposed { get; private set; }
        public void Dispose() => Disposed = true;
    }

    [Fact]
    public void ViewModels_AreCachedPerModel_AndDroppedWithTheirGroup()
    {
        var group = Guid.NewGuid();
        var model = new Model { ViewModelGroupId = group };
        var other = new Model { ViewModelGroupId = Guid.NewGuid() };

        var vm = ViewModelManager.GetViewModel<Vm>(model);
        Assert.Same(model, vm.Model);
        Assert.Same(vm, ViewModelManager.GetViewModel<Vm>(model));
        var otherVm = ViewModelManager.GetViewModel<Vm>(other);
        Assert.NotSame(vm, otherVm);

        ViewModelManager.EmptyCache(group);
        Assert.True(vm.Disposed);
        Assert.False(otherVm.Disposed);
        // The removed group gets no view model until the removal is forgotten.
        Assert.Null(ViewModelManager.GetViewModel<Vm>(model));
        Assert.Same(otherVm, ViewModelManager.GetViewModel<Vm>(other));

        ViewModelManager.ResetLastRemovedGuid();
        var fresh = ViewModelManager.GetViewModel<Vm>(model);
        Assert.NotNull(fresh);
        Assert.NotSame(vm, fresh);
    }

    [Fact]
    public void ModelThatBuildsItsViewModel_IsAskedInsteadOfTheConstructor_AndNullGivesNone()
    {
        var model = new SelfMadeModel { ViewModelGroupId = Guid.NewGuid() };

        var vm = ViewModelManager.GetViewModel<Vm>(model);

        Assert.Same(model, vm.Model);
        Assert.Same(vm, ViewModelManager.GetViewModel<Vm>(model));
        Assert.Null(ViewModelManager.GetViewModel<Vm>(null));
    }
}
