using DalroVio.Audio.Common.Windows.Validators;
using DalroVio.Controls.Interfaces;
using Xunit;

namespace Armonia.Tests.AudioCommonWindows
{
    public class DanteValidatorsTests
    {
        // The device-name box lets through letters, digits and hyphens only; empty text is refused.
        [Theory]
        [InlineData("Amp-01", true)]
        [InlineData("", false)]
        [InlineData("Amp 01", false)]
        [InlineData("Amp_01", false)]
        [InlineData("Amp.01", false)]
        public void DeviceName_TypedText(string text, bool valid)
        {
            ITextInputValidator validator = DanteNameValidator.Instance;
            Assert.Equal(valid, validator.ValidateTextInput(text));
        }

        // The TX-label box refuses '=', '@', '.', tab and carriage return; anything else, even empty text, passes.
        [Theory]
        [InlineData("Left 1", true)]
        [InlineData("", true)]
        [InlineData("a=b", false)]
        [InlineData("me@host", false)]
        [InlineData("ch.1", false)]
        [InlineData("a\tb", false)]
        public void TxChannelLabel_TypedText(string text, bool valid)
        {
            ITextInputValidator validator = DanteTxChannelLabelValidator.Instance;
            Assert.Equal(valid, validator.ValidateTextInput(text));
        }
    }
}
