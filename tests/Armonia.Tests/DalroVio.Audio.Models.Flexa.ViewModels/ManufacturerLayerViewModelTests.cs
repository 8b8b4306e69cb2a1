using System;
using System.ComponentModel.Composition.Hosting;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Blocks.ManufacturerEq;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.FlexaViewModels
{
    [Collection("Caliburn IoC")]
    public class ManufacturerLayerViewModelTests
    {
        public ManufacturerLayerViewModelTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerFilterTests.Curves)) });

        private sealed class Device : BlockBase
        {
            public Device() : base("device", null) { }

            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) => (IStateDetails<T>)(typeof(T) == typeof(LockingType)
                ? new EnumerableStateDetails<LockingType>(LockingType.Unlocked, LockingType.Unlocked, LockingType.Locked)
                : typeof(T) == typeof(double) ? new NumericalChangeableStateDetails(0, -100, 100, 0.1, 1, DalroVio.Globalization.UnitMeasure.Decibel)
                : typeof(T) == typeof(bool) ? new StateDetails<bool>(false) : (object)new StateDetails<T>(default));
        }

        // A manufacturer-EQ category shows the curve the device reports as active (FLAT: the flat curve, an
        // unknown name: none), and a curve the user picks becomes the category's active curve.
        [Fact]
        public void CategoryFollowsTheActiveCurveAndLoadsTheChosenOne()
        {
            var layer = new ManufacturerEqualizer("Meq", new Device()).CategoryA;
            var near = new ManufacturerEqCurveFile("Near", (DalroVio.Audio.Entities.Status.AudioSystemStatusEntity)null);
            var far = new ManufacturerEqCurveFile("Far", (DalroVio.Audio.Entities.Status.AudioSystemStatusEntity)null);
            layer.CurvesFiles.Add("Near", near);
            layer.CurvesFiles.Add("Far", far);
            var vm = new ManufacturerLayerViewModel { Model = layer };
            Assert.Same(ManufacturerEqCurveFile.Flat, vm.ActiveCurve);

            layer.ActiveCurve.EditableState = "Near";
            Assert.Same(near, vm.ActiveCurve);

            layer.ActiveCurve.EditableState = "Gone";
            Assert.Null(vm.ActiveCurve);

            vm.ActiveCurve = far;
            Assert.Equal("Far", layer.ActiveCurve.EditableState);
            Assert.Same(far, vm.ActiveCurve);
        }
    }
}
