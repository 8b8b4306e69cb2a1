/*
 * Adapts a PBusX protocol helper to the Nota memory map, exposing one shared instance built from
 * that map, its hidden spare area and fixed numeric settings. On reads it intercepts the MAC
 * address key and turns it into a dedicated operation, passing every other key on to the base
 * handling. Static handlers unpack raw alarm bit words into boolean fields of a slow-readings
 * operation: per channel for inputs and outputs, and once for the machine.
 */
namespace DalroVio.Audio.Protocols.Nota.Helpers
{
	using System.Net.NetworkInformation;
	using Network.Extensions;
	using DalroVio.Audio.Protocols.PBusX;
	using Audio.Common;
	using Audio.Common.Operations;
	using Audio.Common.Flexa.Operations;
	using Audio.Common.Flexa.Nota.MemoryMap;
	using static Audio.Common.Flexa.Nota.MemoryMap.NotaMemoryMap;
	using Audio.Common.Flexa.Helpers;
	using Entities;

	internal class NotaProtocolHelper : PBusXProtocolHelper
	{
		/// <summary>
		/// The constructor is private, so this field is the only instance, and the request classes
		/// reach the helper through it.
		/// </summary>
		public static readonly NotaProtocolHelper Instance = new NotaProtocolHelper();


		private NotaProtocolHelper() : base(
				NotaMemoryMap.Map,
				NotaMemoryMap.HiddenSpareArea,
				4081,
				128,
				ProtocolHelperV1.ToArmonia
			)
		{

		}

		protected override bool HandleArmoniaKeyReadOverride(
			GetValueOperation response,
			RCPAdvReadParametersCollection collection,
			MemoryAreaDetailed memoryArea,
			string armoniaKey,
			out Operation additionalOperation
		)
		{
			if (armoniaKey == "flexa.macaddress")
			{
				// The raw bytes of the read collection become a physical address formatted with
				// colon separators, and ActionResult reports whether any data came back.
				additionalOperation = new GetMacAddressOperation(new PhysicalAddress(collection.Data).ToString(":"))
				{
					ActionRead = response.ActionRead,
					ActionResult = collection.HasData
				};
				return true;
			}
			// Keys other than the MAC address fall through to the base implementation, which sets
			// the out operation and the return value.
			return base.HandleArmoniaKeyReadOverride(response, collection, memoryArea, armoniaKey, out additionalOperation);
		}

		public static void HandleInputAlarms(ReadingsSlowOperation operation, int channel, uint inputAlarmsFlags)
		{
			// Only the listed flags are copied out and other bits in the word are ignored; channel
			// must be a valid index into ChannelAlarmStatuses.
			var inputAlarms = (InputAlarms)inputAlarmsFlags;
			operation.ChannelAlarmStatuses[channel].Clip = inputAlarms.HasFlag(InputAlarms.Clip);
			operation.ChannelAlarmStatuses[channel].PilotToneDetect = inputAlarms.HasFlag(InputAlarms.PilotToneDetect);
		}

		public static void HandleMachineAlarms(ReadingsSlowOperation operation, uint machineAlarmsFlags)
		{
			// This writes the machine-wide AlarmStatus rather than a channel entry, so it takes no
			// channel argument.
			var machineAlarms = (MachineAlarms)machineAlarmsFlags;
			operation.AlarmStatus.GenericHwFault = machineAlarms.HasFlag(MachineAlarms.GenericHwFault);
			operation.AlarmStatus.ModerateOverTemperature = machineAlarms.HasFlag(MachineAlarms.ModerateOverTemperature);
			operation.AlarmStatus.HighOverTemperature = machineAlarms.HasFlag(MachineAlarms.HighOverTemperature);
		}

		public static void HandleOutputAlarms(ReadingsSlowOperation operation, int channel, uint outputAlarmsFlags)
		{
			// Each copied flag overwrites its field on every call, so a bit that has cleared
			// resets the matching status to false.
			var outputAlarms = (OutputAlarms)outputAlarmsFlags;
			operation.ChannelAlarmStatuses[channel].ProtectionUnrecoverable = outputAlarms.HasFlag(OutputAlarms.ProtectionUnrecoverable);
			operation.ChannelAlarmStatuses[channel].LowLoadProt = outputAlarms.HasFlag(OutputAlarms.LowLoadProt);
			operation.ChannelAlarmStatuses[channel].LoadMonitor = outputAlarms.HasFlag(OutputAlarms.LoadMonitor);
		}
	}
}
