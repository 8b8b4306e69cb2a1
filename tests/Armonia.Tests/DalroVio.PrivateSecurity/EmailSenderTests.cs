using DalroVio.PrivateSecurity;
using Xunit;

namespace Armonia.Tests.PrivateSecurity
{
    public class EmailSenderTests
    {
        [Theory]
        [InlineData("", "s", "m")]
        [InlineData(null, "s", "m")]
        [InlineData("a@x.it", null, "m")]
        [InlineData("a@x.it", "s", null)]
        public void MissingFieldsAreRejectedBeforeAnySend(string to, string subject, string message)
        {
            Assert.Throws<Exception>(() => EmailSender.SendEmailToGarsalin("n", to, subject, message));
        }
    }
}
