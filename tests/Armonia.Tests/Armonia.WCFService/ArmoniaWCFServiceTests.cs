using System.Collections.Generic;
using Armonia.WCFService;
using Armonia.WCFService.Common;
using DalroVio.Audio.Common.WCFService.Common;
using DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;
using Xunit;

namespace Armonia.Tests.WCFService
{
    public class ArmoniaWCFServiceTests
    {
        private static LogicalProcessingGroup[] ValidGroups() =>
            new[] { new LogicalProcessingGroup { DSPs = new[] { new DSP { Inputs = new[] { new InputChannel { OutputChannels = new OutputChannel[0] } } } } } };

        // The request reaches the audio system's handler; Set asks for advanced groups, Update does not.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SetAndUpdateHandOnToHandler(bool set)
        {
            var service = new ArmoniaWCFService();
            SystemSettingsEventArgs seen = null;
            EventHandler<SystemSettingsEventArgs> handler = (s, e) => { seen = e; e.Executed = true; };
            if (set) service.SetProcessingConfigurationInvoked += handler; else service.UpdateProcessingConfigurationInvoked += handler;
            var groups = ValidGroups();
            var result = set ? service.SetProcessingConfiguration(groups) : service.UpdateProcessingConfiguration(groups);
            Assert.Equal(ErrorCode.Success, result[0].Code);
            Assert.Equal(ErrorLevel.NoError, result[0].Level);
            Assert.Same(groups[0], seen.Clusters[0]);
            Assert.Equal(set, seen.CreateAdvancedGroups);
        }

        // A handler that does not report Executed leaves the reply a failure.
        [Fact]
        public void NotExecutedIsGeneralFailure()
        {
            var service = new ArmoniaWCFService();
            service.SetProcessingConfigurationInvoked += (s, e) => { };
            var result = service.SetProcessingConfiguration(ValidGroups());
            Assert.Equal(ErrorCode.GeneralFailure, result[0].Code);
            Assert.Equal(ErrorLevel.Error, result[0].Level);
        }

        // The argument checks: a missing array, group, DSP list, input list or output list is an invalid argument.
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void MalformedGroupsAreInvalidArgument(int broken)
        {
            var groups = ValidGroups();
            if (broken == 0) groups = null;
            else if (broken == 1) groups[0] = null;
            else if (broken == 2) groups[0].DSPs = null;
            else if (broken == 3) groups[0].DSPs[0].Inputs = null;
            else groups[0].DSPs[0].Inputs[0].OutputChannels = null;
            var service = new ArmoniaWCFService();
            Assert.Equal(ErrorCode.InvalidArgument, service.SetProcessingConfiguration(groups)[0].Code);
            Assert.Equal(ErrorCode.InvalidArgument, service.UpdateProcessingConfiguration(groups)[0].Code);
        }

        // Version, supported types, schema and the current configuration come from the handlers.
        [Fact]
        public void QueriesReturnHandlerData()
        {
            var service = new ArmoniaWCFService();
            Assert.Equal(ErrorCode.Success, service.GetServerVersion(out var v)[0].Code);
            Assert.Equal((1, 0), (v.Major, v.Minor));

            var type = new DSPTypeInfo { UniqueTypeName = "T1" };
            var schema = new DSPSchema();
            service.GetSupportedDeviceTypesInvoked += (s, e) => e.DspSupported.Add(type);
            service.GetDeviceTypeSchemaInvoked += (s, e) => { if (e.DspRequested == type) e.DspSchema = schema; };
            var group = ValidGroups()[0];
            service.GetProcessingConfigurationInvoked += (s, e) => e.SystemConfiguration.Add(group);

            Assert.Equal(ErrorCode.Success, service.GetSupportedDeviceTypes(out var types)[0].Code);
            Assert.Same(type, Assert.Single(types));
            service.GetDeviceTypeSchema(type, out var got);
            Assert.Same(schema, got);
            Assert.Equal(ErrorCode.Success, service.GetProcessingConfiguration(out var cfg)[0].Code);
            Assert.Same(group, Assert.Single(cfg));
        }

        // With no audio system attached the queries fail and hand out nothing.
        [Fact]
        public void QueriesWithoutHandlerFail()
        {
            var service = new ArmoniaWCFService();
            Assert.Equal(ErrorCode.GeneralFailure, service.GetSupportedDeviceTypes(out var types)[0].Code);
            Assert.Null(types);
            Assert.Equal(ErrorCode.GeneralFailure, service.GetDeviceTypeSchema(new DSPTypeInfo(), out var schema)[0].Code);
            Assert.Null(schema);
            Assert.Equal(ErrorCode.GeneralFailure, service.GetProcessingConfiguration(out var groups)[0].Code);
            Assert.Null(groups);
        }
    }
}
