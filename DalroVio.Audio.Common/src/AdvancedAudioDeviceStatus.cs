using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents the advanced status of an audio device.
	/// </summary>
	public class AdvancedAudioDeviceStatus : AudioDeviceStatus
	{
		/// <summary>
		/// These dictionaries are keyed by a byte identifier, and callers only ever see them
		/// through read-only wrappers.
		/// </summary>
		private readonly Dictionary<byte, ushort> m_CRCs;

		private readonly List<byte> m_Components;

		private readonly Dictionary<byte, ushort> m_Counters;
		private readonly bool m_HasBeenTouched;

		private readonly InputRouting m_InputRouting;

		private readonly bool m_IsDSPEnabled;
		private readonly bool m_IsHardwareOn;
		private readonly bool m_IsKAESOPBackupSignalNeeded;

		private readonly bool m_IsKDSPBackupSignalNeeded;

		/// <summary>
		/// This is a raw byte, so it stays within 0 to 255 and carries no unit scaling.
		/// </summary>
		private readonly byte m_MaxMainsCurrent;

		/// <summary>
		/// Gets a value indicating whether the hardware is powered on.
		/// </summary>
		public bool IsHardwareOn => m_IsHardwareOn;

		/// <summary>
		/// Gets the input routing.
		/// </summary>
		public InputRouting InputRouting => m_InputRouting;

		/// <summary>
		/// Gets a value indicating whether the DSP has been enabled.
		/// </summary>
		public bool IsDSPEnabled => m_IsDSPEnabled;

		/// <summary>
		/// Gets the maximum mains current.
		/// </summary>
		public byte MaxMainsCurrent => m_MaxMainsCurrent;

		/// <summary>
		/// Gets a value indicating whether the KDSP backup signal is needed.
		/// </summary>
		public bool IsKDSPBackupSignalNeeded => m_IsKDSPBackupSignalNeeded;

		/// <summary>
		/// Gets a value indicating whether the KAESOP backup signal is needed.
		/// </summary>
		public bool IsKAESOPBackupSignalNeeded => m_IsKAESOPBackupSignalNeeded;

		/// <summary>
		/// Gets a value indicating whether the device has been touched.
		/// </summary>
		public bool HasBeenTouched => m_HasBeenTouched;

		/// <summary>
		/// Gets the collection of counters.
		/// </summary>
		public DalroVio.Collections.ObjectModel.ReadOnlyDictionary<byte, ushort> Counters => m_Counters.AsReadOnly();

		/// <summary>
		/// Gets the collection of components.
		/// </summary>
		public ReadOnlyCollection<byte> Components => m_Components.AsReadOnly();

		/// <summary>
		/// Gets the collection of CRCs.
		/// </summary>
		public DalroVio.Collections.ObjectModel.ReadOnlyDictionary<byte, ushort> CRCs => m_CRCs.AsReadOnly();

		/// <summary>
		/// Gets a collection of advanced module statuses.
		/// </summary>
		public new ReadOnlyCollection<AdvancedModuleStatus> Modules => base.Modules.OfType<AdvancedModuleStatus>().AsList().AsReadOnly();

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedAudioDeviceStatus"/> class.
		/// </summary>
		public AdvancedAudioDeviceStatus(bool isHardwareOn, bool isOn, bool mains, InputRouting inputRouting, bool isDSPEnabled,
			byte maxMainsCurrent, bool isKDSPBackupSignalNeeded, bool isKAESOPBackupSignalNeeded, bool hasBeenTouched,
			Dictionary<byte, ushort> counters, List<byte> components, Dictionary<byte, ushort> crcs, params AdvancedModuleStatus[] modules)
			: base(isOn, mains, modules)
		{
			m_IsHardwareOn = isHardwareOn;
			m_InputRouting = inputRouting;
			m_IsDSPEnabled = isDSPEnabled;
			m_MaxMainsCurrent = maxMainsCurrent;
			m_IsKDSPBackupSignalNeeded = isKDSPBackupSignalNeeded;
			m_IsKAESOPBackupSignalNeeded = isKAESOPBackupSignalNeeded;
			m_HasBeenTouched = hasBeenTouched;
			m_Counters = counters;
			m_Components = components;
			m_CRCs = crcs;
		}
	}
}
