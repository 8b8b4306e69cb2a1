namespace DalroVio.AutoUpdate.Interfaces
{
	/// <summary>
	/// One version offered by the update feed.
	/// </summary>
	public interface IVersionDetails
	{
		/// <summary>
		/// MD5 of the installer file, compared with the downloaded file.
		/// </summary>
		string CheckSum { get; }

		/// <summary>
		/// Release notes of the version.
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Where the installer is downloaded from.
		/// </summary>
		string FileUri { get; }

		/// <summary>
		/// A version withdrawn after its release.
		/// </summary>
		bool IsBad { get; }

		DateTime? ReleaseDate { get; }

		/// <summary>
		/// The version as text, e.g. "2.4.1".
		/// </summary>
		string Version { get; }

		/// <summary>
		/// The version as <see cref="System.Version"/>; null when the text does not parse.
		/// </summary>
		Version? ToVersion();
	}
}
