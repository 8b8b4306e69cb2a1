using System.ComponentModel;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Extensions.EQCurves;
using DalroVio.Audio.Extensions.EQCurves.Curves;
using DalroVio.Collections.Threading;
using DalroVio.CurvesOperations.Extensions;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Graphics;
using DalroVio.MVVM.Windows.Collections;
using Xunit;

namespace Armonia.Tests.EQCurves;

[Collection("Caliburn IoC")]
public class CurvesManagerTests
{
    // The host's custom-curve library, keeping what the curve library hands it.
    private class Library : IProvideCustomCurves
    {
        private readonly BindableCollection<ICustomCurve> m_curves = new();
        public Library() { CustomCurves = new(m_curves); }
        public event PropertyChangedEventHandler PropertyChanged;
        public ReadOnlyCaliburnBindableCollection<ICustomCurve> CustomCurves { get; }
        public ReadOnlyCaliburnBindableCollection<ICustomCurve> SelectedCustomCurves => CustomCurves;
        public ICustomCurve SelectedCustomCurve => null;
        public ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves { get; } = new();
        public string LastSelectedEqId { get; set; } = "";
        public bool IsEqInteractionEnabled { get; set; } = true;
        public string EqInteractionDisabledReason { get; set; }
        public void AddCustomCurve(ICustomCurve curve) => m_curves.Add(curve);
        public void RemoveCustomCurve(ICustomCurve curve) => m_curves.Remove(curve);
        public void RemoveCustomCurve(IEnumerable<ICustomCurve> curves) { foreach (var c in curves.ToList()) m_curves.Remove(c); }
        public void SelectCustomCurve(ICustomCurve curve) { }
        public void SelectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
        public void DeselectCustomCurve(ICustomCurve curve) { }
        public void DeselectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
        public void DeselectAllCustomCurves() { }
    }

    // Import: a measured curve file is read into the library the EQ views show; an unknown
    // format or a file without points is refused and the library stays as it was.
    [Fact]
    public void ImportCurve_AddsAReadableCurveToTheLibrary_AndRefusesOthers()
    {
        var saved = IoC.GetInstance;
        var library = new Library();
        IoC.GetInstance = (type, key) => type == typeof(IProvideCustomCurves) ? library : null;
        try
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            List<Point> line(params double[] ys) => ys.Select((y, i) => new Point(100.0 * (i + 1), y)).ToList();
            var text = new StringWriter();
            new CustomEQCurve("Room", line(-3, 0, 2.5), line(10, 10, 10), line(1, 1, 1)).WriteCsv(text);
            var good = Path.Combine(dir, "Room.csv");
            File.WriteAllText(good, text.ToString());
            var empty = Path.Combine(dir, "Empty.csv");
            File.WriteAllText(empty, "no points here\n");
            var unknown = Path.Combine(dir, "Room.abc");
            File.WriteAllText(unknown, text.ToString());

            var manager = CurvesManager.Istance;
            Assert.True(manager.ImportCurve(good, storeCurve: false));
            Assert.False(manager.ImportCurve(empty, storeCurve: false));
            Assert.False(manager.ImportCurve(unknown, storeCurve: false));

            var curve = Assert.Single(library.CustomCurves);
            Assert.Equal("Room", curve.Name);
            Assert.Equal(3, curve.Magnitude.Points.Count());
        }
        finally
        {
            IoC.GetInstance = saved;
        }
    }
}
