using System.IO;
using System.Text;
using GarroTo.Communication.Command;
using GarroTo.Communication.Enums;
using GarroTo.Communication.Event;
using Xunit;

namespace Armonia.Tests.GarroTo
{
    public class FramingTests
    {
        static byte[] Frame(string text) => Encoding.ASCII.GetBytes(text).Concat(new byte[] { 0x19, 0x92 }).ToArray();

        [Fact]
        public void EnableCommandFramesCommandParameterAndTerminator()
        {
            var cmd = new BaseEnableCommand("ENA") { Param = EnableStatusEnum.Enable };
            Assert.Equal(Frame("ENA1"), cmd.Serialize());
            cmd.Param = null;
            Assert.Equal(Frame("ENA"), cmd.Serialize());
        }

        [Fact]
        public void ActiveEventParsesOneDigitAndRejectsTheRest()
        {
            var ev = new BaseActiveEvent("ACT");
            ev.LoadParam(Encoding.ASCII.GetBytes("1"));
            Assert.Equal(EnableStatusEnum.Enable, ev.Param);
            Assert.Throws<InvalidDataException>(() => ev.LoadParam(Encoding.ASCII.GetBytes("5")));
            Assert.Throws<InvalidDataException>(() => ev.LoadParam(Encoding.ASCII.GetBytes("10")));
            Assert.Equal(EnableStatusEnum.Enable, ev.Param);
        }
    }
}
