using DalroVio.Audio.Features.ImpedanceMonitor;
using Xunit;

namespace Armonia.Tests.ImpedanceMonitor;

public class LoadImpedanceValuesTests
{
    private static float[] Fill(int count, float value) => Enumerable.Repeat(value, count).ToArray();

    [Fact]
    public void FullSweep_CompletesAndTurnsVarianceIntoQuality()
    {
        var values = new LoadImpedanceValues();
        values.AddValues(Fill(128, 8), LoadImpedanceValues.ValueTypes.Magnitude);
        values.AddValues(Fill(128, 45), LoadImpedanceValues.ValueTypes.Phase);
        Assert.False(values.IsCompleted);
        values.AddValues(Fill(128, 4), LoadImpedanceValues.ValueTypes.Variance);

        Assert.True(values.IsCompleted);
        Assert.All(values.Variance, v => Assert.Equal(0.75f, v, 5));
    }

    [Fact]
    public void LaterValues_DoNotConvertTheVarianceAgain()
    {
        var values = new LoadImpedanceValues();
        values.AddValues(Fill(128, 8), LoadImpedanceValues.ValueTypes.Magnitude);
        values.AddValues(Fill(128, 45), LoadImpedanceValues.ValueTypes.Phase);
        values.AddValues(Fill(128, 4), LoadImpedanceValues.ValueTypes.Variance);
        values.AddValues(Fill(128, 1000), LoadImpedanceValues.ValueTypes.Frequency);

        Assert.All(values.Variance, v => Assert.Equal(0.75f, v, 5));
    }

    [Theory]
    [InlineData(0, true)]     // the frequency list may be absent
    [InlineData(64, false)]   // a partial frequency list keeps the sweep open
    [InlineData(128, true)]
    public void FrequencyCount_DecidesCompletion(int frequencies, bool completed)
    {
        var values = new LoadImpedanceValues();
        values.AddValues(Fill(frequencies, 1000), LoadImpedanceValues.ValueTypes.Frequency);
        values.AddValues(Fill(128, 8), LoadImpedanceValues.ValueTypes.Magnitude);
        values.AddValues(Fill(128, 0), LoadImpedanceValues.ValueTypes.Phase);
        values.AddValues(Fill(128, 4), LoadImpedanceValues.ValueTypes.Variance);
        Assert.Equal(completed, values.IsCompleted);
    }

    [Fact]
    public void ZeroMagnitude_GivesZeroVarianceInsteadOfDividing()
    {
        var values = new LoadImpedanceValues();
        values.AddValues(Fill(128, 0), LoadImpedanceValues.ValueTypes.Magnitude);
        values.AddValues(Fill(128, 0), LoadImpedanceValues.ValueTypes.Phase);
        values.AddValues(Fill(128, 9), LoadImpedanceValues.ValueTypes.Variance);
        Assert.All(values.Variance, v => Assert.Equal(0f, v));
    }
}
