using System;
using System.IO;
using Armonia.Common.CheckLicense.Impl;
using Xunit;

namespace Armonia.Tests.ArmoniaCommon
{
    public class LicenseServiceTests
    {
        [Fact]
        public void FirstRunIsRecordedOnceAndKeptByLaterRuns()
        {
            var dir = Directory.CreateTempSubdirectory("lic").FullName;
            try
            {
                var path = Path.Combine(dir, "sub", "License.json");
                var first = new LicenseService(path).LoadLicense().License.DateTimeFirstRun;
                Assert.True(File.Exists(path));
                Assert.InRange(first, DateTime.Now.AddMinutes(-1), DateTime.Now);

                System.Threading.Thread.Sleep(20);
                Assert.Equal(first, new LicenseService(path).LoadLicense().License.DateTimeFirstRun);
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
