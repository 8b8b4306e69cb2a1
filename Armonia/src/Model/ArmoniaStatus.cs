/*
 * Holds one snapshot of an audio system's status. SystemInfo is fixed at construction, and three
 * string properties carry loose data. Four dictionaries group entity, remote entity, feature and
 * plugin status by string key. They are created with the object and can't be replaced, so callers
 * fill them in place.
 */
using System;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Status;
using DalroVio.Audio.Projects.Status;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DalroVio.Entities;

namespace Armonia.Model
{
	public class ArmoniaStatus
	{
		public string DanteManagerData { get; set; }
		public Dictionary<string, AudioSystemStatusEntity> Entities { get; } = new Dictionary<string, AudioSystemStatusEntity>();
		public Dictionary<string, BaseStatus> Features { get; } = new Dictionary<string, BaseStatus>();
		public string InstSysDataPath { get; set; }
		[Obsolete("This will be removed in .paw4 after the beta phase")]
		public string LayoutData { get; set; }
		public Dictionary<string, BaseStatus> Plugins { get; } = new Dictionary<string, BaseStatus>();
		public Dictionary<string, AudioSystemStatusRemoteEntity> RemoteEntities { get; } = new Dictionary<string, AudioSystemStatusRemoteEntity>();
		public AudioSystemInfoStatus SystemInfo { get; }
		/// <summary>
		/// The argument is stored without a check, so a null passed here stays null in SystemInfo.
		/// </summary>
		public ArmoniaStatus(AudioSystemInfoStatus systemInfo)
		{
			SystemInfo = systemInfo;
		}
	}
}
