/*
 * Turns the PROJECT_INFO setting of a device on or off by writing one raw string, and reads
 * whether the cloud gateway is enabled. Both write methods send through remoteable's active link
 * when it has one. Otherwise they send through the entity's login-conditioned synchronous command.
 * They report success only when the reply is an AggregatedOperation whose first element is a
 * ReportAccept without warnings.
 */
using System;
using System.Linq;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Extensions;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Extensions;

namespace DalroVio.Audio.Models.Flexa.Helpers
{
	public static class UniversoSupportHelper
	{
		public static bool DisableUniverso(RemoteEntity entity, RemoteableEntity remoteable)
		{
			// Disabling writes an empty string to the PROJECT_INFO path.
			var command = new SetStringRawValue(string.Empty,
			                                    "/Device/Config/PROJECT_INFO");
			Operation operation;
			// The link path ignores the invoke result and judges only the returned operation. The
			// login path returns false as soon as the command fails.
			if (remoteable != null && remoteable.IsLinkActive)
			{
				remoteable.InvokeCommandSynchronous(command, out operation);
			}
			else if (!entity.ExecuteSyncLoginConditionedCommand(command, out operation))
			{
				return false;
			}

            // A non-aggregated reply, an empty aggregate, or a first element that is not a
            // ReportAccept all count as failure, as does ReportAccept.WithWarnings.
            var aggregated = operation as AggregatedOperation;
            if (aggregated != null)
            {
	            var accepted = aggregated.Operations.ElementAtOrDefault(0) as ReportAccept;
                return accepted != null && !(accepted is ReportAccept.WithWarnings);
            }

            return false;
		}

		public static bool EnableUniverso(RemoteEntity entity, RemoteableEntity remoteable, Guid siteId, System.Collections.Generic.List<(string Id, string Name, string Password)> otherDevices)
		{
            // Enabling writes the site id in "D" format, 32 hex digits in hyphenated groups of
            // 8-4-4-4-12.
            var command = new SetStringRawValue(siteId.ToString("D"),
                                                "/Device/Config/PROJECT_INFO");
            Operation operation;
            if (remoteable != null && remoteable.IsLinkActive)
            {
                remoteable.InvokeCommandSynchronous(command, out operation);
            }
            else if (!entity.ExecuteSyncLoginConditionedCommand(command, out operation))
            {
                return false;
            }

            var aggregated = operation as AggregatedOperation;
            if (aggregated != null)
            {
	            var accepted = aggregated.Operations.ElementAtOrDefault(0) as ReportAccept;
                return accepted != null && !(accepted is ReportAccept.WithWarnings);
            }

            return false;
		}

		public static bool HasUniversoProtocolEnabled(RemoteEntity entity)
		{
			// Waits for a ReadingsSlowOperation and returns its CloudGatewayEnabled flag. A
			// missing operation, ArmInfoSlow or flag yields true.
			return entity.WaitSpontaneousOperation<ReadingsSlowOperation>()?.ArmInfoSlow?.CloudGatewayEnabled ?? true;
		}
	}
}
