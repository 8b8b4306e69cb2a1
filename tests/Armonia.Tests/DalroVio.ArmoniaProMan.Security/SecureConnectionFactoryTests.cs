using DalroVio;
using DalroVio.ArmoniaProMan.Security;
using Xunit;

namespace Armonia.Tests.ArmoniaProManSecurity
{
    public class SecureConnectionFactoryTests
    {
        [Theory]
        [InlineData(FirmwareUpdateType.Standard)]
        [InlineData(FirmwareUpdateType.XSeries)]
        public void OnlyFlexaUpdates_GetASecureConnection(FirmwareUpdateType updateType)
        {
            Assert.Null(SecureConnectionFactory.GetSecureConnection(updateType, "127.0.0.9"));
        }
    }
}
