using System.Collections.Generic;

namespace DalroVio.Audio.Entities.InstallSys.Models
{
	/// <summary>
	/// The project's description as the installation system's web clients read it (GET project/info).
	/// </summary>
	public class ProjectInfo
	{
		public string Name { get; set; }

		public string Company { get; set; }

		public string Location { get; set; }

		/// <summary>
		/// The project's place as "latitude,longitude".
		/// </summary>
		public string LatLon { get; set; }

		public string Note { get; set; }

		public List<ProjectInfoContact> Contacts { get; set; }
	}
}
