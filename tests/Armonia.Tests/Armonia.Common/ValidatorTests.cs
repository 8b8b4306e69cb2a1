using Armonia.Common.Validators;
using Xunit;

namespace Armonia.Tests.ArmoniaCommon;

public class ValidatorTests
{
    // Typed text of a Dante device name: letters, digits and hyphens only.
    [Theory]
    [InlineData("Amp-01", true)]
    [InlineData("Amp 01", false)]
    [InlineData("Amp_01", false)]
    [InlineData("Àmp", false)]
    [InlineData("", false)]
    public void DanteNameTakesLettersDigitsAndHyphens(string text, bool valid)
    {
        Assert.Equal(valid, DanteNameValidator.Instance.ValidateTextInput(text));
    }

    // A TX channel label refuses '=', '@', '.', tabs and returns.
    [Theory]
    [InlineData("Left Main_1", true)]
    [InlineData("L=R", false)]
    [InlineData("out@1", false)]
    [InlineData("ch.1", false)]
    [InlineData("a\tb", false)]
    public void TxChannelLabelRefusesDanteReservedCharacters(string text, bool valid)
    {
        Assert.Equal(valid, DanteTxChannelLabelValidator.Instance.ValidateTextInput(text));
    }
}
