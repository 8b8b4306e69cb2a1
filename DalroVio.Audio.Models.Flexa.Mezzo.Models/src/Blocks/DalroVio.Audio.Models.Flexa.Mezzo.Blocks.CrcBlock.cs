using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands.PBusCommands;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Mezzo.Models;

namespace DalroVio.Audio.Models.Flexa.Mezzo.Blocks
{
	///<summary><para>CRC block</para></summary>
	public class CrcBlock : BlockBase, IProvideInitCommand
	{
		//
		// Initialization

		///<summary><para>Read Crcs Command</para></summary>
		public Command InitCommand => MezzoBasedModel.ReadCrcsCommand;

		///<summary>
		///<para>Crc Name</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> NameCrc { get; private set; }

		///<summary>
		///<para>Crc Locking</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> LockingCrc { get; private set; }

		///<summary>
		///<para>Crc Line Out Config</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> LineOutConfigCrc { get; private set; }

		///<summary>
		///<para>Crc Network Config</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> NetworkConfigCrc { get; private set; }

		///<summary>
		///<para>Amplifier Input Ref</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> AmplifierInputRefCrc { get; private set; }

		///<summary>
		///<para>Crc Sources</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> SourcesCrc { get; private set; }

		///<summary>
		///<para>Crc Matrix</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> MatrixCrc { get; private set; }

		///<summary>
		///<para>Crc User Common</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> UserCommonCrc { get; private set; }

		///<summary>
		///<para>Crc User Eq</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> UserEqCrc { get; private set; }

		///<summary>
		///<para>Crc Speaker Layout</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> SpeakerLayoutCrc { get; private set; }

		///<summary>
		///<para>Crc Way Common</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> WayCommonCrc { get; private set; }

		///<summary>
		///<para>Crc Way Eq</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> WayEqCrc { get; private set; }

		///<summary>
		///<para>Crc Way Limiters</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> WayLimitersCrc { get; private set; }

		///<summary>
		///<para>Crc Way Damping</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> WayDampingCrc { get; private set; }

		///<summary>
		///<para>Crc Way Diagnostic</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> WayDiagnosticCrc { get; private set; }

		///<summary>
		///<para>Crc Way Autosetup Apply</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> WayAutosetupApplyCrc { get; private set; }

		///<summary>
		///<para>Crc Dante Routing</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> DanteRoutingCrc { get; private set; }

		///<summary>
		///<para>Crc  Auto Setup Param Way 1</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> AutoSetupParamWay1Crc { get; private set; }

		///<summary>
		///<para>Crc Auto Setup Param Way 2</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> AutoSetupParamWay2Crc { get; private set; }

		///<summary>
		///<para>Crc Auto Setup Param Way 3</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> AutoSetupParamWay3Crc { get; private set; }

		///<summary>
		///<para>Crc Auto Setup Param Way 4</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> AutoSetupParamWay4Crc { get; private set; }

		///<summary>
		///<para>Zones Common Crc</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> ZonesCommonCrc { get; private set; }

		///<summary>
		///<para>Zones Eq Crc</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> ZonesEqCrc { get; private set; }

		///<summary>
		///<para>Gpi Config Crc</para>
		///<para>Type: RemoteComponent&lt;ushort></para>
		///</summary>
		public RemoteComponent<ushort> GpiConfigCrc { get; private set; }

		/// <summary>
		/// Creates one checksum component per configuration area, each starting at the default
		/// value of zero. The name passed to each component is also the key looked up in the
		/// device's reported checksums, so it must match the device's naming exactly.
		/// </summary>
		public CrcBlock(string blockId, IComponentContainer parent) : base(blockId, parent)
		{
			// This key has no "crc." prefix, unlike the others. Lookups use the key as written
			// here.
			NameCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "flexa.name");
			LockingCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.locking");
			LineOutConfigCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.lineoutconfig");
			NetworkConfigCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.networkconfig");
			AmplifierInputRefCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.amplifierinputref");
			SourcesCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.sources");
			MatrixCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.matrix");
			UserCommonCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.usercommon");
			UserEqCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.usereq");
			SpeakerLayoutCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.speakerlayout");
			WayCommonCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.waycommon");
			WayEqCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.wayeq");
			WayLimitersCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.waylimiters");
			WayDampingCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.waydamping");
			WayDiagnosticCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.waydiagnostic");
			WayAutosetupApplyCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.wayautosetupapply");
			DanteRoutingCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.danterouting");
			AutoSetupParamWay1Crc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.autosetupparams.way.0");
			AutoSetupParamWay2Crc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.autosetupparams.way.1");
			AutoSetupParamWay3Crc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.autosetupparams.way.2");
			AutoSetupParamWay4Crc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.autosetupparams.way.3");
			ZonesCommonCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.zones.common");
			ZonesEqCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.zones.eq");
			GpiConfigCrc = new RemoteComponent<ushort>(this, new StateDetails<ushort>(default), "crc.flexa.gpiconfig");
		}

		/// <summary>
		/// Lists every checksum component in a fixed order. The names added to the read request
		/// follow this order. A checksum created in the constructor but left out here is never
		/// compared, so its area is never read again.
		/// </summary>
		private IEnumerable<IRemoteComponent<ushort>> getCrcCompList()
		{
			yield return NameCrc;
			yield return LockingCrc;
			yield return LineOutConfigCrc;
			yield return NetworkConfigCrc;
			yield return AmplifierInputRefCrc;
			yield return SourcesCrc;
			yield return MatrixCrc;
			yield return UserCommonCrc;
			yield return UserEqCrc;
			yield return SpeakerLayoutCrc;
			yield return WayCommonCrc;
			yield return WayEqCrc;
			yield return WayLimitersCrc;
			yield return WayDampingCrc;
			yield return WayDiagnosticCrc;
			yield return WayAutosetupApplyCrc;
			yield return DanteRoutingCrc;
			yield return AutoSetupParamWay1Crc;
			yield return AutoSetupParamWay2Crc;
			yield return AutoSetupParamWay3Crc;
			yield return AutoSetupParamWay4Crc;
			yield return ZonesCommonCrc;
			yield return ZonesEqCrc;
			yield return GpiConfigCrc;
		}

		/// <summary>
		/// Compares one component with its reported checksum. Returns the component name when the
		/// area must be read again; otherwise returns null.
		/// </summary>
		private string tryUpdateCrc(IRemoteComponent<ushort> crcComponent,
			IReadOnlyDictionary<string, ushort> values)
		{
			// A checksum missing from the report leaves the component unchanged and triggers no
			// read.
			if (!values.TryGetValue(crcComponent.Name, out ushort value))
				return null;
			// While the block is initializing, stored values are only filled in. Every checksum
			// differs from the starting zero at that point, so comparing them would ask for every
			// area to be read at once.
			if (IsInitializing())
			{
				crcComponent.UpdateRemoteState(value);
				return null;
			}
			// An unchanged checksum means the area's values are still current, so nothing is
			// requested.
			if (crcComponent.RemoteState == value)
				return null;
			// The new value is stored before the name is returned. The same checksum reported
			// again later therefore matches and does not trigger a second read.
			crcComponent.UpdateRemoteState(value);
			return crcComponent.Name;
		}

		/// <summary>
		/// Handles a checksum report from the device. It builds a single read request covering
		/// every area whose checksum changed since the last report. Nothing is compared or stored
		/// while sending is paused.
		/// </summary>
		public void HandleCrcsOperation(ReadCrcOperation o)
		{
			// While sending is paused, the whole report is ignored and no stored checksum is
			// updated. Changes made during the pause are picked up by the first report handled
			// afterwards.
			if (((Flexa)RootEntity).PauseCommandSend)
				return;
			// Reports are also ignored for 2000 ms after the pause ends. For example, a pause
			// ending at 10.000 s means reports are handled again only after 12.000 s, since
			// exactly 2000 ms still counts as within the window.
			if ((DateTime.UtcNow - ((Flexa)RootEntity).LastStopPauseCommand).TotalMilliseconds <= 2000)
				return;
			var readSubAreaValues = new List<string>();
			foreach (var crc in getCrcCompList())
			{
				var subComp = tryUpdateCrc(crc, o.Crc);
				if (subComp != null)
					readSubAreaValues.Add(subComp);
			}

			// When no checksum changed, no command is sent.
			if (readSubAreaValues.Count == 0)
				return;
			// One command carries all changed area names, rather than one command per area.
			var readCmd = new ReadSubAreasValuesCommand(readSubAreaValues.ToArray());
			InvokeCommand(readCmd);
		}
	}
}
