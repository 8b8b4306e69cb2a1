/*
 * Sends hand-picked device commands from one entry point, chosen by keywords in the argument
 * string. Each keyword builds one command object (preset play or store, Ethernet or Wi-Fi setup,
 * ACL group, user or permission edits, or a raw string write) and hands it to the model's
 * InvokeCommand; the lock keyword instead edits an output EQ block's locking state directly and
 * sends nothing.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System;
	using System.Linq;
	using System.ComponentModel.Composition;
	using System.Net;

	using DalroVio.Entities;
	using DalroVio.Entities.Components;
	using DalroVio.Network.Abstraction;
	using DalroVio.Audio.Common.ViewModels;
	using DalroVio.Audio.Common.Flexa.Commands;


	/// <summary>
	/// TestViewModel.
	/// </summary>
	[Export]
	public class TestViewModel : EntityViewModelBase
	{
		#region Constructors
		/// <summary>
		/// TestViewModel.
		/// </summary>
		public TestViewModel()
		{
		}
		#endregion

		#region Members
		#endregion

		#region Attributes
		#endregion

		#region Delegates
		#endregion

		#region Commands
		#endregion

		#region Properties

		#endregion

		#region Events
		#endregion

		#region Methods
		/// <summary>
		/// Matching uses case-sensitive String.Contains, and a null argument throws
		/// NullReferenceException at the first check. Outer keywords are tested in the order LOCK,
		/// USB, ETH, WIFI, GROUP, USER, PERM, CMD RAW and the first hit wins, e.g. "USB ETH" builds
		/// a preset command and never reaches the Ethernet branch.
		/// </summary>
		public void TestCommand(string funcionality)
		{
			Command cmd = null;

			if (funcionality.Contains("LOCK"))
			{
				// Takes the first OutputEQ block on the first way; First throws if that way holds
				// none.
				var ow = this.Model.Ways[0].Blocks.OfType<OutputEQ>().First();

				// Both branches take the lock and flip EditableState; they differ only in setting
				// EditableLocking to Full when the text has "set" and None otherwise.
				if (funcionality.Contains("set"))
				{
					ow.LockingComponent.Lock("testuser");
					ow.LockingState.EditableLocking = LockingType.Full;
					ow.LockingState.EditableState = !ow.LockingState.EditableState;
				}
				else
				{
					ow.LockingComponent.Lock("testuser");
					ow.LockingState.EditableLocking = LockingType.None;
					ow.LockingState.EditableState = !ow.LockingState.EditableState;
				}
				// Leaves before the dispatch at the end, since this path changes the block in
				// place and builds no command.
				return;
			}

			if (funcionality.Contains("USB"))
			{
				// "import" builds a PresetPlayCommand and any other USB text a PresetStoreCommand,
				// both for the live preset and the first memory slot.
				if (funcionality.Contains("import"))
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.PresetPlayCommand(
																PresetType.Live,
																"miciomiciobaubau",
																(byte)PresetMemory.Memory1);
				}
				else
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.PresetStoreCommand(
																PresetType.Live,
																"miciomiciobaubau",
																(byte)PresetMemory.Memory1);

				}
			}

			else if (funcionality.Contains("ETH"))
			{

				// DHCP mode passes null for address, mask and gateway; any other ETH text sends a
				// fixed static configuration.
				if (funcionality.Contains("dhcp"))
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetEthernetConfigCommand(NetworkRouting.Dhcp,
																								null, null, null);
				}
				else
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetEthernetConfigCommand(NetworkRouting.Static,
																								IPAddress.Parse("192.168.5.140"),
																								IPAddress.Parse("255.255.255.0"),
																								IPAddress.Parse("192.168.5.1"));
				}
			}


			else if (funcionality.Contains("WIFI"))
			{
				AccessPointConfig ap = new AccessPointConfig();

				// "On" is tested before the cfg cases, so text holding both switches power instead
				// of configuring; the access-point settings are used only by the cfg branches, and
				// WIFI text matching none of the four leaves cmd null.
				if (funcionality.Contains("On"))
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetWifiPowerCommand(true);
				}
				else if (funcionality.Contains("Off"))
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetWifiPowerCommand(false);
				}
				else if (funcionality.Contains("cfg 2.4"))
				{
					ap.IPAddress = IPAddress.Parse("192.168.0.1");
					ap.SubnetMask = IPAddress.Parse("255.255.255.0");
					ap.Gateway = IPAddress.Parse("192.168.0.1");
					ap.DhcpFrom = IPAddress.Parse("192.168.0.100");
					ap.DhcpTo = IPAddress.Parse("192.168.0.200");

					string NETWORK = "X8-24G-" + this.Model.Serial;

					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetWifiConfigCommand(WifiSecurity.WPA,
																							WifiFrequency.Ghz2_4,
																							WifiChannel.One,
																							1,
																							NETWORK,
																							"IT",
																							"<wifi-passphrase>",
																							ap);
				}

				else if (funcionality.Contains("cfg 5.0"))
				{
					ap.IPAddress = IPAddress.Parse("192.168.0.1");
					ap.SubnetMask = IPAddress.Parse("255.255.255.0");
					ap.Gateway = IPAddress.Parse("192.168.0.1");
					ap.DhcpFrom = IPAddress.Parse("192.168.0.100");
					ap.DhcpTo = IPAddress.Parse("192.168.0.200");

					string NETWORK = "X8-50G-" + this.Model.Serial;

					// Differs from the 2.4 branch only in band, name prefix and the numeric
					// channel argument; both pass WifiChannel.One.
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetWifiConfigCommand(WifiSecurity.WPA,
																							WifiFrequency.Ghz5,
																							WifiChannel.One,
																							36,
																							NETWORK,
																							"IT",
																							"<wifi-passphrase>",
																							ap);
				}
			}

			else if (funcionality.Contains("GROUP"))
			{
				AclGroup group = new AclGroup()
				{
					Enable = true,
					Descritpion = "ricerca e sviluppo",
					Name = "R&D",
				};

				if (funcionality.Contains("create"))
				{
					// After type and operation, SetAclConfigCommand takes permission, user and
					// group in that order; each ACL branch fills only the slot for its type and
					// passes null for the others.
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetAclConfigCommand(DalroVio.Security.AclType.Group,
																								  DalroVio.Security.AclOperation.Create,
																								  null, null, group);
				}
				else if (funcionality.Contains("delete"))
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetAclConfigCommand(DalroVio.Security.AclType.Group,
																								  DalroVio.Security.AclOperation.Delete,
																								  null, null, group);

				}
			}

			else if (funcionality.Contains("USER"))
			{
				AclUser user = new AclUser()
				{
					Enable = true,
					Username = "testuser",
					Password = "<password>",
					Group = "Garsalin",
				};

				if (funcionality.Contains("create"))
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetAclConfigCommand(DalroVio.Security.AclType.User, 
																								  DalroVio.Security.AclOperation.Create,
																								  null, user, null);
				}
				else if (funcionality.Contains("delete"))
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetAclConfigCommand(DalroVio.Security.AclType.User,
																								  DalroVio.Security.AclOperation.Delete,
																								  null, user, null);

				}
			}

			else if (funcionality.Contains("PERM"))
			{
				AclPermission perm = new AclPermission()
				{
					Group = "Garsalin",
					Key = "/Device/Audio/Presets/Live/PreOutputProcess/Channels/Channel-0",
					Permission = DalroVio.Security.AclPermissionSettings.Read | DalroVio.Security.AclPermissionSettings.EditableWrite | DalroVio.Security.AclPermissionSettings.Execute,
				};

				if (funcionality.Contains("set"))
				{
					// "set" maps to a Create operation and "clear" to Delete, both carrying the
					// same key, group and combined Read, EditableWrite and Execute flags.
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetAclConfigCommand(DalroVio.Security.AclType.Key,
																								  DalroVio.Security.AclOperation.Create,
																								  perm, null, null);
				}
				else if (funcionality.Contains("clear"))
				{
					cmd = new DalroVio.Audio.Common.Flexa.Commands.SetAclConfigCommand(DalroVio.Security.AclType.Key,
																								  DalroVio.Security.AclOperation.Delete,
																								  perm, null, null);
				}
			}

			else if(funcionality.Contains("CMD RAW"))
			{
				string mac = "00:21:80:33:44:55";
				// Writes a fixed string value to a device path key through the generic raw-value
				// command.
				var raw = new DalroVio.Audio.Common.Commands.SetStringRawValue(mac, "/Device/Config/Hardware/Model/Mac");
				cmd = raw;
			}
			// Any branch whose sub-keyword did not match leaves cmd null, so no command reaches
			// the model.
			if (cmd != null)
			{
				this.Model.InvokeCommand(cmd);
			}
		}
		#endregion

		#region InternalMethods
		#endregion

		#region OverridedMethods
		#endregion

		#region EventHandlers
		#endregion

		#region Coroutines
		#endregion
	}
}
