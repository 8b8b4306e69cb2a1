/*
 * Contributes no models or resources. It registers recurring device queries with the audio system
 * and sets the amplifier realign mode. OnCreateDefaultConfiguration writes each minimum delay as a
 * TimeSpan string and the realign mode as a byte. OnActivate reads them back through TryGetDelay
 * and TryGetSilentRealignMode, falling back to the static defaults when a key is missing or
 * unusable. If the host is not an IAudioPluginHost, it logs a warning and adds no invocations, but
 * it still sets the realign mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DalroVio.Audio.Common.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows;
using DalroVio.Plugins;
using DalroVio.Audio.Windows;
using DalroVio.Windows.Extensions;
using DalroVio.Diagnostics.Logging;

using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.KFRONT;


namespace DalroVio.Audio.Models.Plugins
{
	[PluginInformation("5CAC1C87-6026-482B-9128-87115AC2C7F5", "Periodic invocations", typeof(EntityModelPlugin), 
        Author = "Alex Carter",
        Description = "Dummy plugin used add periodic invocations",
        Version = "1.0.0.0",
        Signature = "0654900CF409A85C29914F2836D4C5B858399858D4113809CC55002A44BEDF0619859A3FC7AA533612CD23C57EBB27C2E9534DAE1F9FB9DDCE947A5BD0B159D2D128CF069983FD463F7130C5E7896AF780A145D6DA1680C5402272FE666A5343E2E990BA4BCE8BEE22BCB38A152E72C7D6358A5795E9C8E9B06772A50A5F1E3D")]
	public class PeriodicInvocationsPlugin : WpfEntityModelPlugin
	{
		public override IEnumerable<ResourceDictionary> Resources
		{
			// An empty sequence; this plugin registers nothing visual.
			get { yield break; }
		}

		public override IEnumerable<IEntityModel> Models
		{
			// An empty sequence, so the host gets no entity models from this plugin.
			get { yield break; }
		}

		protected PeriodicInvocationsPlugin(IEntityModelPluginHost host)
			: base(host)
		{
		}

	    /// <summary>
	    /// These defaults serve twice: as the values written to the default configuration, and as
	    /// fallbacks in OnActivate. For example, 0.5 seconds is written as "00:00:00.5000000",
	    /// which TimeSpan.TryParse reads back as the same half second.
	    /// </summary>
	    private static readonly TimeSpan m_MinGetStatusDelay = TimeSpan.FromSeconds(0.5);
        /// <summary>
        /// Zero seconds, so the default puts no minimum gap on meter requests.
        /// </summary>
        private static readonly TimeSpan m_MinGetMetersDelay = TimeSpan.FromSeconds(0);
        private static readonly TimeSpan m_MinGetDSPMetersDelay = TimeSpan.FromSeconds(0.4);
	    private static readonly TimeSpan m_MinGetVoltagesDelay = TimeSpan.FromSeconds(30);
	    private static readonly TimeSpan m_MinGetKAESOPStatusDelay = TimeSpan.FromSeconds(5);
	    private static readonly TimeSpan m_MinGetIEC60849StatusCRCsDelay = TimeSpan.FromSeconds(20);
        private static readonly TimeSpan m_MinGetIEC60849ReadingsDelay = TimeSpan.FromSeconds(30);
	    private static readonly TimeSpan m_MinGetNameDelay = TimeSpan.FromSeconds(20);
	    private static readonly TimeSpan m_MinGetPresetNameDelay = TimeSpan.FromSeconds(2);
		
		protected override void OnCreateDefaultConfiguration(PluginConfiguration configuration)
		{
			base.OnCreateDefaultConfiguration(configuration);

            // The values are stored as strings because TryGetDelay accepts only string values it
            // can parse. Each key here must match the key read in OnActivate, or the fallback is
            // used.
            configuration.Fields["MinGetStatusDelay"] = m_MinGetStatusDelay.ToString();
            configuration.Fields["MinGetMetersDelay"] = m_MinGetMetersDelay.ToString();
            configuration.Fields["MinGetDSPMetersDelay"] = m_MinGetDSPMetersDelay.ToString();
            configuration.Fields["MinGetVoltagesDelay"] = m_MinGetVoltagesDelay.ToString();
            configuration.Fields["MinGetKAESOPStatusDelay"] = m_MinGetKAESOPStatusDelay.ToString();
		    configuration.Fields["MinGetNameDelay"] = m_MinGetNameDelay.ToString();
            configuration.Fields["MinGetPresetNameDelay"] = m_MinGetPresetNameDelay.ToString();
            // These two keys have no "Delay" suffix, and the reads for the IEC60849 commands use
            // these same exact names.
            configuration.Fields["MinGetIEC60849StatusCRCs"] = m_MinGetIEC60849StatusCRCsDelay.ToString();
            configuration.Fields["MinGetIEC60849Readings"] = m_MinGetIEC60849ReadingsDelay.ToString();

			// Stored as a byte because TryGetSilentRealignMode accepts only a boxed byte; storing
			// the enum value itself would fail that check and fall back.
			configuration.Fields["SilentRealignMode"] = (byte)SilentRealignMode.StartupOnly;
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			// Null when the host does not implement IAudioPluginHost, which leads to the warning
			// branch.
			var audioHost = Host as IAudioPluginHost;
			if (audioHost != null)
			{
                // Each registration pairs a new command instance with the same
                // DefaultCanInvokePredicate and a delay taken from configuration or the matching
                // default.
                audioHost.AudioSystem.AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetStatus(), RemoteableEntity.DefaultCanInvokePredicate, TryGetDelay("MinGetStatusDelay", m_MinGetStatusDelay)));
                audioHost.AudioSystem.AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetMeters(), RemoteableEntity.DefaultCanInvokePredicate, TryGetDelay("MinGetMetersDelay", m_MinGetMetersDelay)));
                // The namespace-qualified name picks the KDSP meters command, not the unqualified
                // GetMeters registered just above.
                audioHost.AudioSystem.AddPeriodicInvoke(new PeriodicInvokeCommandData(new Audio.Common.Commands.KDSP.GetMeters(), RemoteableEntity.DefaultCanInvokePredicate, TryGetDelay("MinGetDSPMetersDelay", m_MinGetDSPMetersDelay)));
                audioHost.AudioSystem.AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetVoltages(), RemoteableEntity.DefaultCanInvokePredicate, TryGetDelay("MinGetVoltagesDelay", m_MinGetVoltagesDelay)));
				audioHost.AudioSystem.AddPeriodicInvoke(new PeriodicInvokeCommandData(new Audio.Common.Commands.KAESOP.GetStatus(), RemoteableEntity.DefaultCanInvokePredicate, TryGetDelay("MinGetKAESOPStatusDelay", m_MinGetKAESOPStatusDelay)));
			    audioHost.AudioSystem.AddPeriodicInvoke(new PeriodicInvokeCommandData(new DalroVio.Audio.Common.Commands.GetName(), RemoteableEntity.DefaultCanInvokePredicate, TryGetDelay("MinGetNameDelay", m_MinGetNameDelay)));
                audioHost.AudioSystem.AddPeriodicInvoke(new PeriodicInvokeCommandData(new DalroVio.Audio.Common.Commands.KFRONT.GetPresetName(MemoryTypeEnum.Product, 255), RemoteableEntity.DefaultCanInvokePredicate, TryGetDelay("MinGetPresetNameDelay", m_MinGetPresetNameDelay)));
                audioHost.AudioSystem.AddPeriodicInvoke(new PeriodicInvokeCommandData(new DalroVio.Audio.Common.Commands.IEC60849.GetParametersCRC(), RemoteableEntity.DefaultCanInvokePredicate, TryGetDelay("MinGetIEC60849StatusCRCs", m_MinGetIEC60849StatusCRCsDelay)));
                audioHost.AudioSystem.AddPeriodicInvoke(new PeriodicInvokeCommandData(new DalroVio.Audio.Common.Commands.IEC60849.GetReadings(), RemoteableEntity.DefaultCanInvokePredicate, TryGetDelay("MinGetIEC60849Readings", m_MinGetIEC60849ReadingsDelay)));
			}
			else
			{
				// In this branch no periodic command is added, but execution continues to set the
				// realign mode.
				Host.LogManager.Write(LogMessageType.Warning, "Could not add periodic invocations to the audio system since the plugin Host does not implement " + typeof(IAudioPluginHost).Name);
			}

			// Runs after the host check whichever branch was taken, with StartupOnly used when the
			// configured value is missing or invalid.
			Amplifier.RealignMode = TryGetSilentRealignMode("SilentRealignMode", SilentRealignMode.StartupOnly);
		}

		private SilentRealignMode TryGetSilentRealignMode(string key, SilentRealignMode fallbackValue)
		{
			object valueObject;
			// The byte check runs before the cast, so the cast only ever unboxes a byte. A value
			// stored as an int, for example, fails the check and returns fallbackValue.
			// Enum.IsDefined then rejects numbers that have no named SilentRealignMode member.
			if (Configuration.Fields.TryGetValue(key, out valueObject) && valueObject != null && valueObject is byte && Enum.IsDefined(typeof(SilentRealignMode), (SilentRealignMode)valueObject))
			{
				return (SilentRealignMode)valueObject;
			}

			return fallbackValue;
		}

		private TimeSpan TryGetDelay(string key, TimeSpan fallbackValue)
		{
		    TimeSpan value;
            object valueObject;
            // "as string" yields null for any value that is not a string, and TryParse fails on
            // null. So "00:00:05" gives five seconds, while an unparsable string or a boxed number
            // returns fallbackValue.
            if (Configuration.Fields.TryGetValue(key, out valueObject) && valueObject != null && TimeSpan.TryParse(valueObject as string, out value))
            {
                return value;
            }
            return fallbackValue;
		}
	}
}
