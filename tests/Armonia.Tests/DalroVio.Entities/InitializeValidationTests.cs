using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.Entities;

public class InitializeValidationTests
{
    // An entity that refuses an initialization answer it cannot take (as the ADAU and DSP4 entities
    // refuse an answer holding a reject): a gain outside the device's range.
    private class CheckingAmp : TestAmp
    {
        public CheckingAmp() : base(new TestModel()) { }
        protected override bool ValidateInitializeCommandResult(Operation operation) => ((GainReport)operation).Gain <= 10;
    }

    // A handled answer the entity refuses fails the initialization instead of completing it.
    [Fact]
    public void RefusedInitializationAnswer_FailsTheInitialization()
    {
        var amp = new CheckingAmp();
        var dev = new TestLinker();
        var log = new List<string>();
        amp.InitializationFailed += (s, a) => log.Add("failed");
        amp.InitializationSucceeded += (s, a) => log.Add("succeeded");

        dev.Link(amp);
        dev.Reply(amp, new GainReport { Gain = 50 });
        Assert.Equal(new[] { "failed" }, log);
        Assert.False(amp.IsInitializing);
    }
}
