using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class FirmwareVersionsTests
    {
        // Each board is compared by its own rule (exact minor, build, full KDSP version); unknown and "NA" boards are
        // skipped, and the strictest requirement of all listed boards is reported.
        [Fact]
        public void BoardsAreComparedByTheirOwnRule_StrictestRequirementWins()
        {
            var boards = new Dictionary<string, string>
            {
                { BoardCodes.XuC, "1.8.0" },
                { BoardCodes.DSP4uC, "1.5.8" },
                { BoardCodes.DSPC, "1.1.9" },
                { BoardCodes.KDSP, "5.3.8-3040" },
                { "OTHER", "0.1" },
                { BoardCodes.DSPD, BoardCodes.NotAvailable },
            };

            Assert.False(FirmwareVersions.BoardFwVersionsUpToDate(boards, out var outOfDate, out var required));
            Assert.Equal(enVersionRequired.FwVersionSpecificRequired, required);
            Assert.Equal(new[] { "XuC", "DSPC", "KDSP" }, outOfDate.Select(b => b.Board));
            Assert.Equal(new[] { "1.7", "1.2", "5.3.8.3041" }, outOfDate.Select(b => b.Version));

            Assert.True(FirmwareVersions.BoardFwVersionsUpToDate(new Dictionary<string, string> { { BoardCodes.KDSP, "5.3.8-3041" } }, out outOfDate, out required));
            Assert.Empty(outOfDate);
        }
    }
}
