using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.Measurement;
using Xunit;

namespace Armonia.Tests.Measurement
{
    public class MeasurementResultTests
    {
        [Fact]
        public void CsvExportReadsBackIntoAResult()
        {
            var m = new DalroVio.Audio.Test.Measurement.Measurement("Vout") { Measures = "Vout", PassLowerLimits = "1", PassUpperLimits = "2", Channels = enMeasurementChannels.CH3_4 };
            var start = new TimeStamp();
            var result = new MeasurementResult(2, 5, 0, 3, m, "d", new List<string> { "1,5", "1.7" }, start);
            string csv = result.ToCSV(start, ";");

            var back = new MeasurementResult();
            back.GetCSV(csv, ";");
            Assert.Equal("2/5/0/3", back.TestplanReference.AsString());
            Assert.Equal(enMeasurementChannels.CH3_4, back.Measurement.Channels);
            Assert.Equal(new[] { "1.5", "1.7" }, back.MeasurementValues);
            Assert.Equal("MEASUREMENT Name= 'Vout' Lower= 1 Upper= 2 Channels= CH3_4", m.EncodeCommandString());
        }

        // The elapsed time keeps its decimal point under a decimal-comma culture, so a
        // comma-separated line reads back into the same columns.
        [Fact]
        public void CsvWithCommaSeparatorUnderACommaCultureKeepsItsColumns()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("it-IT");
                var m = new DalroVio.Audio.Test.Measurement.Measurement("Vout") { Measures = "Vout", PassLowerLimits = "1", PassUpperLimits = "2", Channels = enMeasurementChannels.CH3_4 };
                var start = new DateTime(2024, 1, 1);
                var result = new MeasurementResult(2, 5, 0, 3, m, "d", new List<string> { "1.7" }, new TimeStamp(start.AddSeconds(1.5)));

                var back = new MeasurementResult();
                back.GetCSV(result.ToCSV(new TimeStamp(start), ","), ",");
                Assert.Equal(enMeasurementChannels.CH3_4, back.Measurement.Channels);
                Assert.Equal(new[] { "1.7" }, back.MeasurementValues);
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void TooFewColumnsOrAnUnknownChannelAreRejected()
        {
            Assert.Throws<IndexOutOfRangeException>(() => new MeasurementResult().GetCSV("a;0;1/2/3/4;1;2", ";"));
            Assert.Throws<ArgumentException>(() => new MeasurementResult().GetCSV("a;0;1/2/3/4;1;2;CH99", ";"));
        }
    }
}
