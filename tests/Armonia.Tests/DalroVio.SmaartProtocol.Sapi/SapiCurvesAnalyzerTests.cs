using System.Net;
using System.Net.Sockets;
using DalroVio.CurvesAnalyzer.Models;
using DalroVio.CurvesAnalyzer.Models.Results;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.MessageParts;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Sapi;
using DalroVio.SmaartProtocol.Sapi.Commands;
using DalroVio.SmaartProtocol.Sapi.Operations;
using Xunit;
using SapiEnums = DalroVio.SmaartProtocol.Sapi.Enums;

namespace Armonia.Tests.SmaartProtocolSapi
{
    public class SapiCurvesAnalyzerTests
    {
        // A Smaart peer on 127.0.0.1 that answers every request with reply(request).
        static SapiCurvesAnalyzer Connect(Func<SAPI_MESSAGE, SAPI_MESSAGE> reply)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Factory.StartNew(() =>
            {
                using var client = listener.AcceptTcpClient();
                listener.Stop();
                var stream = client.GetStream();
                var header = new byte[8];
                while (stream.ReadAtLeast(header, 8, false) == 8)
                {
                    var body = new byte[BitConverter.ToInt32(header, 4)];
                    stream.ReadExactly(body);
                    var request = new SAPI_MESSAGE();
                    request.ReadBytes(header.Concat(body).ToArray());
                    stream.Write(reply(request).GetBytes());
                }
            }, TaskCreationOptions.LongRunning);
            var analyzer = new SapiCurvesAnalyzer();
            Assert.True(analyzer.Connect(new AnalyzerEndpoint("127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port, "peer")));
            return analyzer;
        }

        static SAPI_MESSAGE Reply(SAPI_MESSAGE request, params (string, object)[] parameters) =>
            new SAPI_MESSAGE(request.Command, parameters.ToDictionary(p => p.Item1, p => p.Item2));

        [Fact]
        public void GetCurvesListsTheMembersOfBothCurrentGroups()
        {
            using var analyzer = Connect(request =>
            {
                bool xfer = request.Parameters["Type"] == "1";
                return request.Command == SAPI_CMDS.SapiCmdGroupGetCurrent
                    ? Reply(request, ("Type", request.Parameters["Type"]), ("Group", xfer ? "Gx" : "Gs"))
                    : Reply(request, ("Type", request.Parameters["Type"]), ("Group", request.Parameters["Group"]),
                        ("Num", xfer ? 2 : 1), ("Members", xfer ? "A,B" : "S"), ("Running", "A"));
            });

            var curves = analyzer.GetCurves().Curves;

            Assert.Equal(new[] { new CurveInfos("A", false, "Gx"), new CurveInfos("B", false, "Gx"), new CurveInfos("S", true, "Gs") }, curves);
        }

        [Fact]
        public void GetCurveDataAsksTheSpectrumGroupAndReturnsFrequencyFirst()
        {
            using var analyzer = Connect(request =>
            {
                var reply = Reply(request, ("Meas", "S"), ("Type", 1), ("Group", "Gs"), ("State", 1), ("FFT", 1024), ("Avg", 0),
                    ("Window", "w"), ("SR", 48000), ("BD", 24), ("DevMea", "d"), ("ChMea", "c"), ("CalOffset", 0f), ("Band", 0),
                    ("Timestamp", 1000L));
                reply.Error = request.Parameters["Type"] == "0" ? SAPI_ERRORS.SapiErrNoError : SAPI_ERRORS.SapiErrInvalidParams;
                reply.DataBlock = new SAPI_DATA_BLOCK();
                reply.DataBlock.Buffers.Add(new SAPI_DATA_BUFFER { DataType = SAPI_DATA_TYPE.SapiDataFreq, Data = new List<float> { 20, 40 } });
                reply.DataBlock.Buffers.Add(new SAPI_DATA_BUFFER { DataType = SAPI_DATA_TYPE.SapiDataMag, Data = new List<float> { -3, -6 } });
                reply.DataBlock.Buffers.Add(new SAPI_DATA_BUFFER { DataType = SAPI_DATA_TYPE.SapiDataPhase, Data = new List<float> { 0, 0 } });
                return reply;
            });

            var data = analyzer.GetCurveData(new CurveInfos("S", true, "Gs"));

            Assert.Equal(new float[] { 20, 40 }, data.Frequencies);
            Assert.Equal(new float[] { -3, -6 }, data.Magnitude);
        }

        // A measurement start is answered with the measurement and its type, which is a measurement type (live transfer).
        [Fact]
        public void MeasurementStartReplyGivesTheMeasurementType()
        {
            using var analyzer = Connect(request => Reply(request, ("Meas", "A"), ("Type", 4)));

            var operation = analyzer.ExecuteCommand<MeasurementOperation>(new MeasurementStartCommand(SapiEnums.SAPI_GROUP_TYPE.SapiGroupXfer, "A"));

            Assert.True(operation.IsValid);
            Assert.Equal(SapiEnums.SAPI_MEAS_TYPE.SapiMeasXfer, operation.MeasurementType);
        }

        [Theory]
        [InlineData("none", true)]
        [InlineData("error", false)]
        [InlineData("otherCommand", false)]
        [InlineData("badValue", false)]
        [InlineData("missingKey", false)]
        public void GeneratorStatusNeedsAnErrorFreeCompleteReplyToItsCommand(string fault, bool expected)
        {
            using var analyzer = Connect(request =>
            {
                var reply = Reply(request, ("Gain", fault == "badValue" ? "loud" : "-12.5"), ("State", 1),
                    ("DevOut", "d"), ("ChOut1", "1"), ("ChOut2", "2"), ("Noise", "Pink"));
                if (fault == "missingKey") reply.Parameters.Remove("Noise");
                if (fault == "error") reply.Error = SAPI_ERRORS.SapiErrInternal;
                return fault == "otherCommand" ? new SAPI_MESSAGE(SAPI_CMDS.SapiCmdGeneratorStart, null) : reply;
            });

            var status = analyzer.GetGeneratorStatus();

            Assert.Equal(expected, status != null);
            if (expected) Assert.Equal(new GetGeneratorStatusResult(true, "Pink", -12.5), status);
        }
    }
}
