using System.ServiceModel;
using DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration;
using DalroVio.Audio.Common.WCFService.Common;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;

namespace DalroVio.Audio.Common.WCFService.OperationContracts
{
    /// <summary>
    /// Every operation returns a ReturnMessage array, so callers read results from one uniform
    /// place.
    /// </summary>
    [ServiceContract]
    public interface IEaseFocus
    {
        [OperationContract]
        ReturnMessage[] SetProcessingConfiguration(LogicalProcessingGroup[] groups);

        [OperationContract]
        ReturnMessage[] UpdateProcessingConfiguration(LogicalProcessingGroup[] groups);

        [OperationContract]
        ReturnMessage[] GetServerVersion(out Version v);

        [OperationContract]
        ReturnMessage[] GetSupportedDeviceTypes(out DSPTypeInfo[] typeInfos);

        /// <summary>
        /// The schema describes the settings layout for the one device type passed in.
        /// </summary>
        [OperationContract]
        ReturnMessage[] GetDeviceTypeSchema(DSPTypeInfo typeInfo, out DSPSchema schema);

        [OperationContract]
        ReturnMessage[] GetProcessingConfiguration(out LogicalProcessingGroup[] groups);
    }
}
