using System.Net;
using System.Net.Sockets;
using DalroVio.CurvesAnalyzer.Models;
using DalroVio.CurvesAnalyzer.Models.Results;
using DalroVio.SmaartProtocol.Dapi;
using DalroVio.SmaartProtocol.Dapi.Commands;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Messages;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.MessageParts;
using DalroVio.SmaartProtocol.Messages;
using Xunit;

namespace Armonia.Tests.SmaartProtocolDapi
{
    public class DapiCurvesAnalyzerTests
    {
        // A Smaart Di peer on 127.0.0.1 that answers every DAPI request with reply(request).
        static DapiCurvesAnalyzer Connect(Func<SAPI_MESSAGE, SAPI_MESSAGE> reply)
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
                    request.ReadBytes(header.Concat(body).ToArray(), new DAPI_PACKETHDR());
                    stream.Write(reply(request).GetBytes(new DAPI_PACKETHDR()));
                }
            }, TaskCreationOptions.LongRunning);
            var analyzer = new DapiCurvesAnalyzer();
            Assert.True(analyzer.Connect(new AnalyzerEndpoint("127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port, "peer")));
            return analyzer;
        }

        static SAPI_MESSAGE Info(SAPI_MESSAGE request, string id) => new SAPI_MESSAGE((int)request.Command, new Dictionary<string, object>
        {
            { "ID", id }, { "Pair", "P1" }, { "State", 1 }, { "FFT", 1024 }, { "Avg", 0 }, { "Window", "w" }, { "SR", 48000 },
            { "BD", 24 }, { "DevMea", "d" }, { "ChMea", "ch" + id }, { "Band", 0 }, { "CalOffset", 0f }, { "Timestamp", 5 },
        });

        [Fact]
        public void CurvesOfTheCurrentPairAreReadBackThroughTheirGroupName()
        {
            using var analyzer = Connect(request =>
            {
                var reply = Info(request, request.Parameters.GetValueOrDefault("ID", "0"));
                reply.DataBlock = new SAPI_DATA_BLOCK();
                reply.DataBlock.Buffers.Add(new SAPI_DATA_BUFFER { DataType = SAPI_DATA_TYPE.SapiDataFreq, Data = new List<float> { 100 } });
                reply.DataBlock.Buffers.Add(new SAPI_DATA_BUFFER { DataType = SAPI_DATA_TYPE.SapiDataMag, Data = new List<float> { -9 } });
                return reply;
            });

            var curves = analyzer.GetCurves().Curves;
            var data = analyzer.GetCurveData(curves[1]);

            Assert.Equal(new[] { "ch0", "ch1", "P1" }, curves.Select(c => c.Name));
            Assert.Equal(DapiCurvesAnalyzer.GetMeasureGroupName("P1", DAPI_MEAS_ID.DapiIDXfer), curves[2].GroupName);
            Assert.Equal((100f, -9f), (data.Frequencies.Single(), data.Magnitude.Single()));
        }

        [Theory]
        [InlineData("P1\u00002", true, "P1", DAPI_MEAS_ID.DapiIDXfer)]
        [InlineData("P1", false, null, DAPI_MEAS_ID.DapiIDMea)]
        [InlineData("P1\u0000x", false, "P1", DAPI_MEAS_ID.DapiIDMea)]
        [InlineData("P\u00001\u00002", false, null, DAPI_MEAS_ID.DapiIDMea)]
        public void GroupNameSplitsIntoPairAndMeasure(string groupName, bool expected, string pair, DAPI_MEAS_ID id)
        {
            Assert.Equal(expected, DapiCurvesAnalyzer.TryGetMeasureIdAndPairName(groupName, out var pairName, out var measureId));
            Assert.Equal((pair, id), (pairName, measureId));
        }

        [Fact]
        public void CurveOfAMalformedGroupIsNotAsked()
        {
            int requests = 0;
            using var analyzer = Connect(request => { requests++; return Info(request, "0"); });

            Assert.Null(analyzer.GetCurveStatus(new CurveInfos("x", true, "no pair")));
            Assert.False(analyzer.SetCurvePlayStatus(new CurveInfos("x", true, "no pair"), true));
            Assert.NotNull(analyzer.GetCurveStatus(new CurveInfos("x", true, "P1\u00000")));
            Assert.Equal(1, requests);
        }

        [Theory]
        [InlineData("0,2", new[] { DAPI_MEAS_ID.DapiIDMea, DAPI_MEAS_ID.DapiIDXfer })]
        [InlineData("1", new[] { DAPI_MEAS_ID.DapiIDRef })]
        public void PairStatusListsTheRunningMeasurements(string running, DAPI_MEAS_ID[] expected)
        {
            using var analyzer = Connect(request => new SAPI_MESSAGE((int)request.Command, new Dictionary<string, object> { { "Running", running } }));

            var status = analyzer.ExecuteCommand<GetPairStatusOperation>(new GetPairStatusCommand("P1"));

            Assert.True(status.IsValid);
            Assert.Equal(expected, status.Running);
        }

        // A running measurement the program does not know makes the pair status invalid instead of failing the reply.
        [Fact]
        public void PairStatusWithAnUnknownMeasurementIsInvalid()
        {
            using var analyzer = Connect(request => new SAPI_MESSAGE((int)request.Command, new Dictionary<string, object> { { "Running", "0,DapiIDNoise" } }));

            var status = analyzer.ExecuteCommand<GetPairStatusOperation>(new GetPairStatusCommand("P1"));

            Assert.False(status.IsValid);
        }
    }
}
