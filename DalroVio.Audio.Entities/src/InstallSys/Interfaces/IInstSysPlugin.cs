using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Entities.InstallSys.Enums;

namespace DalroVio.Audio.Entities.InstallSys.Interfaces
{
	/// <summary>
	/// A plug-in whose data are deployed to the installation system together with the layout: it
	/// says whether it has anything to deploy and whether that is ready, exports and imports its
	/// data in the deploy folder, compares them with what the found devices hold, and names the
	/// web-socket messages it handles.
	/// </summary>
	public interface IInstSysPlugin
	{
		/// <summary>
		/// The name of the plug-in's part of the installation system data.
		/// </summary>
		string InstSysId { get; }

		bool HasSomethingToDeploy();

		bool CanBeDeployed(bool showMessageBox);

		bool ExportToFolder(string path);

		bool ImportFromFolder(string path);

		Task<InstSysDesyncSeverity> DataMatchesReadConfig(List<InstSysRemoteDevice> found);

		IEnumerable<(WebSocketProtocol, Action<string>)> GetWsProtocols();
	}
}
