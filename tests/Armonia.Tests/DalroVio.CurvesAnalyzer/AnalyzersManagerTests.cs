using DalroVio.CurvesAnalyzer;
using DalroVio.SmaartProtocol.Dapi;
using DalroVio.SmaartProtocol.Sapi;
using Xunit;

namespace Armonia.Tests.CurvesAnalyzer
{
    public class AnalyzersManagerTests
    {
        [Fact]
        public void OneRegisteredAnalyzerIsActiveAtATime()
        {
            var manager = new AnalyzersManager();
            var sapi = new SapiCurvesAnalyzer();
            var changes = new List<string>();
            manager.PropertyChanged += (_, e) => changes.Add(e.PropertyName);

            Assert.True(manager.RegisterAnalyzer(sapi));
            Assert.True(manager.RegisterAnalyzer(new DapiCurvesAnalyzer()));
            Assert.False(manager.RegisterAnalyzer(new SapiCurvesAnalyzer()));
            Assert.False(manager.RegisterAnalyzer(null));
            Assert.Equal(new[] { "SAPI", "DAPI" }, manager.AvailableAnalyzers.Select(a => a.Id));

            Assert.False(manager.ActivateAnalyzer("LIVE"));
            Assert.True(manager.ActivateAnalyzer("SAPI"));
            Assert.Same(sapi, manager.ActiveAnalyzer);
            Assert.True(manager.ActivateAnalyzer("DAPI"));
            Assert.Equal("DAPI", manager.ActiveAnalyzer.Id);

            Assert.True(manager.UnregisterAnalyzer("DAPI"));
            Assert.Null(manager.ActiveAnalyzer);
            Assert.False(manager.UnregisterAnalyzer("DAPI"));
            Assert.Equal(new[] { "SAPI" }, manager.AvailableAnalyzers.Select(a => a.Id));
            Assert.Equal(3, changes.Count(c => c == "ActiveAnalyzer"));
        }
    }
}
