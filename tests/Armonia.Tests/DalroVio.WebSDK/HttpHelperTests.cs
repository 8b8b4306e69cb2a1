using DalroVio.WebSDK.Helpers;
using Xunit;

namespace Armonia.Tests.WebSDK
{
    public class HttpHelperTests
    {
        [Fact]
        public void QueryStringEncodesValuesInvariantlyAndDropsNulls()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("it-IT");
            try
            {
                Assert.Equal("?q=a+b%26c&gain=1.5", HttpHelper.CreateQueryString(("q", "a b&c"), ("skip", null), ("gain", 1.5)));
                Assert.Null(HttpHelper.CreateQueryString(("skip", null)));
                Assert.Null(HttpHelper.CreateQueryString());
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }
    }
}
