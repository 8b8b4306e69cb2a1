using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using DalroVio.PrivateSecurity;

namespace DalroVio.AutoUpdate
{
	public class AutoUpdater
	{
		#region Events

		public event CheckCompletedHandler CheckCompleted;
		public delegate void CheckCompletedHandler( AutoUpdater obj, CheckCompletedEventArgs e );

		public event DownloadCompletedHandler DownloadCompleted;
		public delegate void DownloadCompletedHandler( AutoUpdater obj, DownloadCompletedEventArgs e );

		public event DownloadProgressHandler DownloadProgress;
		public delegate void DownloadProgressHandler( AutoUpdater obj, DownloadProgressEventArgs e );

		#endregion

		#region Public Properities

		// The current update file available.
		private string m_availableVersion;
		// The current description of the update avaliable.
		private string m_newVersionDescription;
		// The path to the last downloaded file.
		private string m_lastDownloadedFile;

		// The path to the last downloaded file.
		public string LastDownloadedFile
		{
			get { return m_lastDownloadedFile; }
			private set { m_lastDownloadedFile = value; }
		}

		// The path to the last downloaded version feed.
		private string m_lastDownloadedFeed;
		// The current Version info for the currently downloading version.
		private VersionDetails m_DownloadingVersion;

		#endregion

		#region Constructor and helper

		public AutoUpdater()
		{

		}

		/// <summary>
		/// Check if the connection is available (does not lock up if the server is not available).
		/// </summary>
		/// <param name="url">The url to check the connection for, only the domain is checked.</param>
		/// <returns>True if the connection is available, false if it cannot be reached.</returns>
		private bool CheckConnection( string url )
		{
			Uri baseUri = new Uri( url );

			try
			{
				Dns.GetHostEntry( baseUri.Host );
				return true;
			}
			catch
			{ }
			return false;
		}

		#endregion

		#region Check for available updates

		/// <summary>
		/// Checks for update files from the update feed (xml file) asynchronously.
		/// </summary>
		/// <param name="updateFeedUrl">The update feed to use.</param>
		public void CheckUpdateFileAsync( string updateFeedUrl )
		{
			//Check for a connection before trying the update.
			if ( CheckConnection( updateFeedUrl ) )
			{
				WebClient webClient = new WebClient();
				webClient.DownloadFileCompleted += webClient_FeedDownloadCompleted;
				m_lastDownloadedFeed = Path.Combine( DalroVio.IO.Directory.CreateTemporaryDirectory(), Path.GetFileName( updateFeedUrl ) );
				webClient.DownloadFileAsync( new Uri( updateFeedUrl ), m_lastDownloadedFeed );
			}
			else
			{
				if ( CheckCompleted != null )
				{
					CheckCompleted( this, new CheckCompletedEventArgs { Success = false,
                        UpdateAvailable = false, VersionsAvailable = null } );
				}
			}
		}

		/// <summary>
		/// Handles the completion of the check for update files.
		/// </summary>
		private void webClient_FeedDownloadCompleted( object sender,
            AsyncCompletedEventArgs e )
		{
			try
			{
				if ( e.Error == null && !e.Cancelled )
				{
					Stream strmOut = new MemoryStream();
					FileStream update = new FileStream( m_lastDownloadedFeed,
                        FileMode.Open );
					Cypher.Decrypt( update, ref strmOut );

					var newVersions = VersionDetails.GetFromStream( strmOut );

					update.Close();
					strmOut.Close();

					if ( CheckCompleted != null )
					{
						CheckCompleted( this, new CheckCompletedEventArgs { Success = true,
                            UpdateAvailable = true, VersionsAvailable = newVersions } );
					}
				}
				else if ( CheckCompleted != null )
				{
					CheckCompleted( this, new CheckCompletedEventArgs { Success = false,
                        UpdateAvailable = false, VersionsAvailable = null } );
				}
			}
			catch
			{
				if ( CheckCompleted != null )
				{
					CheckCompleted( this, new CheckCompletedEventArgs { Success = false,
                        UpdateAvailable = false, VersionsAvailable = null } );
				}
			}
		}

		#endregion

		#region Download the file updates

		/// <summary>
		/// Download the update for the currently selected check asynchronously.
		/// </summary>
		/// <param name="version">The update details to download.</param>
		public void DoDownloadAsync( VersionDetails version )
		{
			//Check for a connection before trying the update.
			if ( CheckConnection( version.FileUri ) )
			{
				m_DownloadingVersion = version;

				string downloadLocation = Path.Combine(
                    DalroVio.IO.Directory.CreateTemporaryDirectory(),
					Path.GetFileName( version.FileUri ) );
				WebClient webClient = new WebClient();
				webClient.DownloadProgressChanged +=
                    webClient_DownloadProgressChanged;
				webClient.DownloadFileCompleted +=
                    webClient_DownloadFileCompleted;
				webClient.DownloadFileAsync( new Uri( version.FileUri ),
                    downloadLocation );
				m_lastDownloadedFile = downloadLocation;
			}
			else
			{
				if ( DownloadCompleted != null )
				{
					DownloadCompleted( this,
						new DownloadCompletedEventArgs
						{ FilePath = "", Success = false } );
				}
			}
		}

		/// <summary>
		/// Handles when the file has completed downloading.
		/// </summary>
		private void webClient_DownloadFileCompleted( object sender,
            AsyncCompletedEventArgs e )
		{
			//If there is no error (and its not cancelled)
			//and the downloaded file has a valid MD5,
			//continue with the updating.
			bool success = false;
			string outFile = "";
			if ( e.Error == null && !e.Cancelled &&
				String.Equals( Cypher.CalculateMD5( m_lastDownloadedFile ),
                m_DownloadingVersion.CheckSum ) )
			{
				outFile = m_lastDownloadedFile;

				if ( Path.GetExtension( m_lastDownloadedFile ) == ".zip" )
				{
					//Extract the file
					outFile = ExtractZipFile( m_lastDownloadedFile,
                        Path.GetDirectoryName( m_lastDownloadedFile ) );
				}
				success = true;
			}

			if ( DownloadCompleted != null )
				DownloadCompleted( this, new DownloadCompletedEventArgs
				{ 
					FilePath = outFile, Success = success
				} );
		}

		/// <summary>
		/// Extracts the specified zip file to the <value>outFolder</value>.
		/// </summary>
		/// <returns>Returns the application path of the zip if any.</returns>
		private string ExtractZipFile( string fileName, string outFolder )
		{
			string appPath = string.Empty;

			ZipFile zipFile = null;
			string path = string.Empty;
			try
			{
				FileStream fs = File.OpenRead( fileName );
				zipFile = new ZipFile( fs );

				foreach ( ZipEntry zipEntry in zipFile )
				{
					if ( zipEntry.IsFile )
					{
						// Decompress the file.
						string fileEntryName = zipEntry.Name;

						path = Path.Combine( outFolder, fileEntryName );
						// Entries that would land outside the output folder are skipped.
						if ( !IsInsideFolder( path, outFolder ) )
							continue;

						byte[] buffer = new byte[4096];
						Stream zipStream = zipFile.GetInputStream( zipEntry );

						if ( Path.GetExtension( path ) == ".exe" && appPath == "" )
							appPath = path;

						string dirPath = Path.GetDirectoryName( path );
						if ( dirPath.Length > 0 )
						{
							System.IO.Directory.CreateDirectory( dirPath );
						}
						using ( FileStream streamWriter = File.Create( path ) )
						{
							StreamUtils.Copy( zipStream, streamWriter, buffer );
						}
					}
				}
			}
			finally
			{
				if ( zipFile != null )
				{
					zipFile.IsStreamOwner = true; // Makes close also shut the underlying stream
					zipFile.Close(); // Ensure we release resources
				}
			}
			return appPath;
		}

		/// <summary>
		/// Checks whether the given path lies within the given folder.
		/// </summary>
		private static bool IsInsideFolder( string path, string folder )
		{
			string root = Path.GetFullPath( string.IsNullOrEmpty( folder ) ? "." : folder );
			if ( !root.EndsWith( Path.DirectorySeparatorChar.ToString() ) )
				root += Path.DirectorySeparatorChar;
			return Path.GetFullPath( path ).StartsWith( root, StringComparison.OrdinalIgnoreCase );
		}

		/// <summary>
		/// Handles the progress to be updated for the file download.
		/// </summary>
		private void webClient_DownloadProgressChanged( object sender,
            DownloadProgressChangedEventArgs e )
		{
			if ( DownloadProgress != null )
				DownloadProgress( this, new DownloadProgressEventArgs
				{ Percentage = e.ProgressPercentage } );
		}

		/// <summary>
		/// Install the update
		/// </summary>
		public void DoUpdate()
		{
		}

		#endregion
	}
}
