using System.ComponentModel;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Extensions.EQCurves.Curves;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using AverageEnum = DalroVio.CurvesAnalyzer.Enums.AverageEnum;
using DalroVio.CurvesAnalyzer.Interfaces;
using DalroVio.CurvesAnalyzer.Models.Results;
using DalroVio.CurvesOperations.Enums;
using DalroVio.CurvesOperations.Extensions;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Graphics;
using DalroVio.MVVM.Windows.Collections;
using Xunit;

namespace Armonia.Tests.EQCurves;

[Collection("Caliburn IoC")]
public class CurvesTests
{
    // The host's custom-curve library that every curve looks up: no equalizer curves here.
    private class Provider : IProvideCustomCurves
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public ReadOnlyCaliburnBindableCollection<ICustomCurve> CustomCurves { get; } = new(new BindableCollection<ICustomCurve>());
        public ReadOnlyCaliburnBindableCollection<ICustomCurve> SelectedCustomCurves => CustomCurves;
        public ICustomCurve SelectedCustomCurve => null;
        public ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves { get; } = new();
        public string LastSelectedEqId { get; set; } = "";
        public bool IsEqInteractionEnabled { get; set; } = true;
        public string EqInteractionDisabledReason { get; set; }
        public void AddCustomCurve(ICustomCurve curve) { }
        public void RemoveCustomCurve(ICustomCurve curve) { }
        public void RemoveCustomCurve(IEnumerable<ICustomCurve> curves) { }
        public void SelectCustomCurve(ICustomCurve curve) { }
        public void SelectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
        public void DeselectCustomCurve(ICustomCurve curve) { }
        public void DeselectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
        public void DeselectAllCustomCurves() { }
    }

    public CurvesTests()
    {
        var provider = new Provider();
        IoC.GetInstance = (type, key) => type == typeof(IProvideCustomCurves) ? provider : null;
    }

    private static List<Point> Line(params double[] ys) => ys.Select((y, i) => new Point(100.0 * (i + 1), y)).ToList();

    private static CustomEQCurve Curve(string name, params double[] magnitude) =>
        new(name, Line(magnitude), Line(magnitude.Select(_ => 10.0).ToArray()), Line(magnitude.Select(_ => 1.0).ToArray()));

    // Export a curve as a Smaart file and import it back, as the curve library does: the same
    // points, named after the trace.
    [Fact]
    public void Smaart_ExportThenImport_KeepsPoints()
    {
        var curve = Curve("A", -3, 0, 2.5);
        var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "A.trf");
        Assert.True(new DalroVio.SmaartFileSupport.SmaartFile(curve).WriteSmaartFile(path));

        var imported = new SmaartImportedCurve(DalroVio.SmaartFileSupport.SmaartFile.GetSmaartFile(path));

        Assert.False(imported.IsSpectrum);
        Assert.Equal(new[] { -3, 0, 2.5 }, imported.Magnitude.Points.Select(p => Math.Round(p.Y, 3)));
        Assert.Equal(new[] { 10.0, 10, 10 }, imported.Phase.Points.Select(p => Math.Round(p.Y, 3)));
    }

    // Export as CSV and import back: points of all three series return.
    [Fact]
    public void Csv_ExportThenImport_KeepsPoints()
    {
        var text = new StringWriter();
        Curve("A", -3, 0, 2.5).WriteCsv(text);

        var imported = new ImportedEQCurve("A");
        imported.ReadCsv(new StringReader(text.ToString()));

        Assert.Equal(Line(-3, 0, 2.5), imported.Magnitude.Points);
        Assert.Equal(Line(10, 10, 10), imported.Phase.Points);
        Assert.Equal(Line(1, 1, 1), imported.Coherence.Points);
    }

    // A text or CSV table with a header line: a frequency and magnitude only table has no phase
    // and full coherence.
    [Theory]
    [InlineData(true, "Frequency (Hz)\tMagnitude (dB)\n100\t-1.5\n200\t2\n")]
    [InlineData(false, "Frequency,Magnitude\n100,-1.5\n200,2\n")]
    public void Table_Import_ReadsColumns(bool isText, string table)
    {
        var curve = new ImportedEQCurve("T");
        if (isText) curve.ReadText(new StringReader(table));
        else curve.ReadCsv(new StringReader(table));

        Assert.Equal(Line(-1.5, 2), curve.Magnitude.Points);
        Assert.Empty(curve.Phase.Points);
        Assert.Equal(Line(1, 1), curve.Coherence.Points);
    }

    // The stored-curves cache keeps each curve's settings as text; the name is not kept, it is
    // the stored file's name.
    [Fact]
    public void SettingsDictionary_RoundTrip()
    {
        var curve = new ImportedEQCurve("X") { StoredFilePath = "/store/Kick.trf", HFDisplay = 8000, IsMagnitudeVisible = true, CurveColor = DalroVio.Graphics.Media.Color.Crimson };
        var dictionary = curve.ToDictionary();

        var restored = new ImportedEQCurve(dictionary);

        Assert.False(dictionary.ContainsKey("Name"));
        Assert.Equal(("Kick", 8000.0, true, curve.CurveColor), (restored.Name, restored.HFDisplay, restored.IsMagnitudeVisible, restored.CurveColor));
    }

    // Renaming an imported curve renames its stored file; a clash with another file picks a free name.
    [Fact]
    public void ImportedCurve_Rename_MovesFileToFreeName()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "a.xml"), "");
        File.WriteAllText(Path.Combine(dir, "b.xml"), "");
        var curve = new ImportedEQCurve("a") { StoredFilePath = Path.Combine(dir, "a.xml") };

        curve.Name = "b";

        Assert.False(File.Exists(Path.Combine(dir, "a.xml")));
        Assert.True(File.Exists(curve.StoredFilePath));
        Assert.NotEqual(Path.Combine(dir, "b.xml"), curve.StoredFilePath);
        Assert.Equal(Path.GetFileNameWithoutExtension(curve.StoredFilePath), curve.Name);
    }

    // A live "A op B" curve is computed at once and follows its source curves.
    [Fact]
    public void LiveMath_Average_FollowsSources()
    {
        var a = Curve("A", 0, 2, 4);
        var b = Curve("B", 2, 4, 6);
        var live = new LiveMathOperationCurve(MathOperation.Average, a, b);

        Assert.Equal(Line(1, 3, 5), live.Magnitude.Points);
        Assert.Equal("Live Average: A & B", live.Name);

        b.SetPoints(Line(4, 6, 8), b.Phase.Points, b.Coherence.Points);
        Assert.Equal(Line(2, 4, 6), live.Magnitude.Points);
    }

    // A Smaart analyzer with one measurement: its status and data as given.
    private class Analyzer : ICurvesAnalyzer
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public GetCurveStatusResult Status;
        public GetCurveDataResult Data;
        public IAnalyzerEndpoint ConnectedEndpoint => null;
        public IReadOnlyObservableList<IAnalyzerEndpoint> DiscoveredAnalyzers => null;
        public string Id => "a";
        public string Name => "a";
        public bool Connect(IAnalyzerEndpoint endpoint) => true;
        public bool Disconnect() => true;
        public void Discovery() { }
        public double? ExecuteFindDelay(CurveInfos curveInfos) => null;
        public GetCurveDataResult GetCurveData(CurveInfos curveInfos) => Data;
        public GetLiveCurvesResult GetCurves() => null;
        public GetCurveStatusResult GetCurveStatus(CurveInfos curveInfos) => Status;
        public GetGeneratorStatusResult GetGeneratorStatus() => null;
        public bool SetCurveAverage(CurveInfos curveInfos, AverageEnum state) => true;
        public bool SetCurveDelayCompensation(CurveInfos curveInfos, double value) => true;
        public bool SetCurveDelayTracking(CurveInfos curveInfos, bool state) => true;
        public bool SetCurvePlayStatus(CurveInfos curveInfos, bool state) => true;
        public bool SetGeneratorLevel(double level) => true;
        public bool SetGeneratorPlayStatus(bool state) => true;
    }

    // A live Smaart curve takes the analyzer's status, then, while playing, its data: bins over
    // 300 dB are dropped, a missing phase is 0 and a missing coherence 1.
    [Fact]
    public void SmaartLive_UpdateFromAnalyzer_TakesStatusAndData()
    {
        var analyzer = new Analyzer
        {
            Status = new GetCurveStatusResult(false, 2.5, true, default, null),
            Data = new GetCurveDataResult(new float[] { 100, 200, 300 }, new float[] { -1, 400, 3 }, new float[0], new float[0])
        };
        var curve = new SmaartLiveCurve(analyzer, new CurveInfos("M", false, "Tab"));

        Assert.True(curve.UpdateFromAnalyzer());

        Assert.Equal((false, 2.5, true), (curve.DelayTracking, curve.DelayCompensation, curve.IsPlay));
        Assert.Equal(new[] { new Point(100, -1), new Point(300, 3) }, curve.Magnitude.Points);
        Assert.Equal(new[] { new Point(100, 0), new Point(300, 0) }, curve.Phase.Points);
        Assert.Equal(new[] { new Point(100, 1), new Point(300, 1) }, curve.Coherence.Points);
    }
}
