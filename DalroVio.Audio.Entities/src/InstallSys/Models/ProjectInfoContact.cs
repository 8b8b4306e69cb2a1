namespace DalroVio.Audio.Entities.InstallSys.Models
{
	/// <summary>
	/// A contact person of the project, as the installation system's web clients read it.
	/// </summary>
	public class ProjectInfoContact
	{
		public string Company { get; set; }

		public string Email { get; set; }

		public string Name { get; set; }

		public string Phone { get; set; }
	}
}
