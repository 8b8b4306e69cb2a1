using System.Collections.ObjectModel;
using DalroVio.Extensions;
using System.Collections.Generic;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents the status of an audio device.
	/// </summary>
	public class AudioDeviceStatus
	{
		private readonly bool m_IsMainsPresent;
		private readonly bool m_IsOn;
		private readonly ModuleStatus[] m_Modules;

		/// <summary>
		/// Gets a collection of module statuses.
		/// </summary>
		public ReadOnlyCollection<ModuleStatus> Modules => m_Modules.AsReadOnly();

		/// <summary>
		/// Gets a value indicating whether the mains power is present.
		/// </summary>
		public bool IsMainsPresent => m_IsMainsPresent;

		/// <summary>
		/// Gets a value indicating whether the device is powered on.
		/// </summary>
		public bool IsOn => m_IsOn;

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioDeviceStatus" /> class.
		/// </summary>
		public AudioDeviceStatus(bool isOn, bool mains, params ModuleStatus[] modules)
		{
			// The modules array is stored without copying, and Modules wraps it read-only. A
			// caller that still holds the array can still change the entries.
			m_IsOn = isOn;
			m_IsMainsPresent = mains;
			m_Modules = modules;
		}
	}
}
