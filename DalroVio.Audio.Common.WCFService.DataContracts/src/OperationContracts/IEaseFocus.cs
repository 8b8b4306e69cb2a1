using System;
using System.Linq;
using System.ServiceModel;
using DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;
using DalroVio.Audio.Common.WCFService.Common;

namespace DalroVio.Audio.Common.WCFService.OperationContracts
{
	/// <summary>
	/// Operation and parameter names form the WCF message layout, so renaming either breaks clients
	/// built against this contract. Out values come back in the same reply as the returned
	/// messages, so a caller can check each message's Level and Code before using them.
	/// </summary>
	[ServiceContract]
	public interface IEaseFocus
	{
		/// <summary>
		/// This API is used to setup Input Chain configuration in the server.
		/// This is used to setup the DSP initially.
		/// </summary>
		/// <param name="groups">The configuration to be loaded into server</param>
		/// <returns>An array of confirmation/error messages</returns>
		[OperationContract]
		ReturnMessage[] SetProcessingConfiguration(LogicalProcessingGroup[] groups);


		/// <summary>
		/// This API is used to update already configured Input Chain configuration in the server.
		/// This is used to update the existing configuration in the DSP.
		/// </summary>
		/// <param name="groups">The configuration to be loaded into server</param>
		/// <returns>An array of confirmation/error messages</returns>
		[OperationContract]
		ReturnMessage[] UpdateProcessingConfiguration(LogicalProcessingGroup[] groups);


		/// <summary>
		/// Used to find out the version of the server
		/// </summary>
		/// <param name="v">the server version</param>
		[OperationContract]
		ReturnMessage[] GetServerVersion(out Common.Version v);


		/// <summary>
		/// Provides list DSP types supported by the server.
		/// </summary>
		[OperationContract]
		ReturnMessage[] GetSupportedDeviceTypes(out DSPTypeInfo[] typeInfos);


		/// <summary>
		/// Provides capabilities information for a given DSP type.
		/// </summary>
		[OperationContract]
		 ReturnMessage[] GetDeviceTypeSchema(DSPTypeInfo typeInfo, out DSPSchema schema);


		/// <summary>
		/// Reads existing configuration from the target
		/// </summary>
		/// <returns>An array of configuration group</returns>
		[OperationContract]
		ReturnMessage[] GetProcessingConfiguration(out LogicalProcessingGroup[] groups);
	}
}
