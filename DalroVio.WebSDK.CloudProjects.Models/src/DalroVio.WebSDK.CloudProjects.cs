/*
 * Two clients wrap a REST gateway: one adds devices to sites and removes them, and the other
 * manages projects, project versions, folders and sharing. Each client holds a CurrentApi whose
 * Api object builds its endpoint templates once from a base URL. Every method fills a template
 * with string.Format and passes the URL, plus any body, to an inherited Try* helper. Setting
 * CurrentApi to Production or Staging changes the target of all later calls on that instance. The
 * model classes below are the response shapes, and FolderTree adds recursive walks that gather
 * projects, find share entries and prune versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalroVio.Extensions;
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.CloudProjects.Models;
using DalroVio.WebSDK.CloudProjects.Models.Requests;
using DalroVio.WebSDK.CloudProjects.Models.Responses;
using DalroVio.WebSDK.OAuth;

namespace DalroVio.WebSDK.CloudProjects
{
	public class CloudPlatformClient : BaseOAuthClient
	{
		/// <summary>
		/// Endpoint templates for the site and device calls; the private constructor means
		/// Production and Staging are the only instances, and each {0} slot expects a site Guid.
		/// </summary>
		public class Api
		{
			public static readonly Api Production = new Api("https://api-gateway.example/api/cloudplatform/");
			public static readonly Api Staging = new Api("https://dev-api-gateway.example/api/cloudplatform/");

			internal string GetDevicesEndpoint { get; }
			internal string SiteAddDevicesEndpoint { get; }
			internal string SiteRemoveDevicesEndpoint { get; }

			/// <summary>
			/// Each template is the base URL plus a fixed suffix, so the remove template ends in
			/// "sites/{0}/deletedevices" and the add template ends in "sites/{0}".
			/// </summary>
			private Api(string baseUrl)
			{
				string devices = baseUrl + "devices/";
				GetDevicesEndpoint = devices;

				string sites = baseUrl + "sites/";
				SiteAddDevicesEndpoint = sites + "{0}";
				SiteRemoveDevicesEndpoint = sites + "{0}/deletedevices";
			}
		}

		private static CloudPlatformClient m_instance;
		/// <summary>
		/// Creates a shared client on first access and returns the same one afterwards; because the
		/// constructor is public, other instances, each with its own CurrentApi, can also exist.
		/// </summary>
		public static CloudPlatformClient Instance => m_instance ?? (m_instance = new CloudPlatformClient());

		/// <summary>
		/// Production unless reassigned; assigning Api.Staging sends every later call on this
		/// instance to the other base URL.
		/// </summary>
		public Api CurrentApi { get; set; } = Api.Production;

		public CloudPlatformClient() { }

		/// <summary>
		/// The params overload forwards to the IEnumerable overload, so passing devices one by one
		/// or as a list builds the same request.
		/// </summary>
		public async Task<ManageDevicesResponse> AddDevicesToSite(Guid siteId, params AddDevicesToSiteRequest.Device[] devices) => await AddDevicesToSite(siteId, devices.AsEnumerable());
		public async Task<ManageDevicesResponse> AddDevicesToSite(Guid siteId, IEnumerable<AddDevicesToSiteRequest.Device> devices)
		{
			var request = new AddDevicesToSiteRequest();
			// Devices are appended in input order; an empty sequence still posts a request with an
			// empty list.
			request.Devices.AddRange(devices);

			// The Guid fills {0} in its default hyphenated text form.
			return await TryPost<ManageDevicesResponse>(string.Format(CurrentApi.SiteAddDevicesEndpoint, siteId), request);
		}

		public async Task<List<GetDeviceResponse>> GetDevices() => await TryGet<List<GetDeviceResponse>>(CurrentApi.GetDevicesEndpoint);

		public async Task<ManageDevicesResponse> RemoveDevicesFromSite(Guid siteId, params (string model, string serial)[] devices) => await RemoveDevicesFromSite(siteId, devices.AsEnumerable());
		/// <summary>
		/// Each (model, serial) tuple becomes one request Device, with Serial and Model copied
		/// across; order is kept.
		/// </summary>
		public async Task<ManageDevicesResponse> RemoveDevicesFromSite(Guid siteId, IEnumerable<(string model, string serial)> devices)
		{
			var request = new RemoveDevicesFromSiteRequest();
			request.Devices.AddRange(devices.Select(x => new RemoveDevicesFromSiteRequest.Device
			{
				Serial = x.serial,
				Model = x.model
			}));

			return await TryPost<ManageDevicesResponse>(string.Format(CurrentApi.SiteRemoveDevicesEndpoint, siteId), request);
		}
	}

	public class CloudProjectsClient : BaseOAuthClient
	{
		/// <summary>
		/// Endpoint templates for the project calls in four groups, projects, project versions,
		/// folders and share, each under its own path segment of the base URL; the trailing
		/// comments name what fills each placeholder.
		/// </summary>
		public class Api
		{
			public static readonly Api Production = new Api("https://api-gateway.example/api/cloudprojects/");
			public static readonly Api Staging = new Api("https://dev-api-gateway.example/api/cloudprojects/");

			internal string DeleteProjectEndpoint { get; }
			internal string GetMyProjectsEndpoint { get; }
			internal string GetMyProjectEndpoint { get; }
			internal string GetVerticalsEndpoint { get; }
			internal string RestoreProjectEndpoint { get; }

			internal string DeleteProjectVersionEndpoint { get; }
			internal string DownloadProjectVersionEndpoint { get; }
			internal string GetProjectVersionEndpoint { get; }
			internal string GetProjectVersionsEndpoint { get; }
			internal string UploadProjectVersionsEndpoint { get; }
			internal string EditProjectVersionEndpoint { get; }

			internal string DeleteEditFolderEndpoint { get; }
			internal string RestoreFolderEndpoint { get; }
			internal string GetFolderTreeEndpoint { get; }
			internal string NewFolderEndpoint { get; }
			internal string GetMyFoldersEndpoint { get; }

			internal string ProjectsSetProjectParentFolderEndpoint { get; }

			internal string ProjectsGetProjectShareInfosEndpoint { get; }
			internal string ProjectsGetProjectMyShareInfoEndpoint { get; }
			internal string ProjectsUserShare { get; }
			internal string ProjectsResendShareInvite { get; }
			internal string ProjectsUpdateShareRole { get; }
			internal string ProjectsShareLinks { get; }
			internal string ProjectsShareLinksRole { get; }

			/// <summary>
			/// Some templates are shared: project get and delete use one path, version get, delete
			/// and edit use one path, and folder delete and edit use one path, so only the HTTP
			/// verb tells those calls apart.
			/// </summary>
			private Api(string baseUrl)
			{
				string projects = baseUrl + "projects/";
				DeleteProjectEndpoint = projects + "project/{0}";           // guid
				GetMyProjectsEndpoint = projects + "projects/myProjects";
				GetMyProjectEndpoint = projects + "project/{0}";            // guid
				GetVerticalsEndpoint = projects + "verticals";
				RestoreProjectEndpoint = projects + "project/{0}/restore";  // guid

				string projectsVersion = baseUrl + "projectversions/";
				DeleteProjectVersionEndpoint = projectsVersion + "version/{0}";               // guid
				DownloadProjectVersionEndpoint = projectsVersion + "version/{0}/download";    // guid
				GetProjectVersionEndpoint = projectsVersion + "version/{0}";                  // guid
				GetProjectVersionsEndpoint = projectsVersion + "versions?projectId={0}";      // guid
				UploadProjectVersionsEndpoint = projectsVersion + "version";
				EditProjectVersionEndpoint = projectsVersion + "version/{0}";                 // guid

				string folders = baseUrl + "folders/";
				DeleteEditFolderEndpoint = folders + "folder/{0}";     // guid
				RestoreFolderEndpoint = folders + "folder/{0}/restore";     // guid
				GetFolderTreeEndpoint = folders + "folders/tree";
				NewFolderEndpoint = folders + "folders";
				GetMyFoldersEndpoint = folders + "myFolders";

				string share = baseUrl + "share/";
				ProjectsSetProjectParentFolderEndpoint = share + "project/{0}/folder/{1}";   // guid, guid

				ProjectsGetProjectShareInfosEndpoint = share + "project/{0}/";    // guid
				// The share-info template already ends in "/", so appending "mine" gives
				// "share/project/{0}/mine", and the user template gives
				// "share/project/{0}/user/{1}".
				ProjectsGetProjectMyShareInfoEndpoint = ProjectsGetProjectShareInfosEndpoint + "mine"; // guid
				ProjectsUserShare = ProjectsGetProjectShareInfosEndpoint + "user/{1}";   // guid, guid
				ProjectsResendShareInvite = ProjectsUserShare + "/resend";   // guid, guid
				// Formats as "{0}" project, "{1}" user, "{2}" role, with the role passed as its
				// integer value, like the link endpoints below.
				ProjectsUpdateShareRole = ProjectsUserShare + "/role/{2}";   // guid, guid, int
				ProjectsShareLinks = ProjectsGetProjectShareInfosEndpoint + "links/";
				// Here {1} is the role's integer value, not a user Guid, so this template is
				// formatted with a project Guid and then (int)role.
				ProjectsShareLinksRole = ProjectsShareLinks + "role/{1}"; // guid, int
			}
		}

		private static CloudProjectsClient m_istance;
		/// <summary>
		/// Lazily created shared instance; the constructor is private, so Istance is the only way
		/// to obtain a client of this type.
		/// </summary>
		public static CloudProjectsClient Istance => m_istance ?? (m_istance = new CloudProjectsClient());

		public Api CurrentApi { get; set; } = Api.Production;

		private CloudProjectsClient() { }

		/// <summary>
		/// Without the flag the plain project URL is deleted; with it, "?permanent=true" is
		/// appended, the key built from the lowered parameter name, so renaming the parameter
		/// changes the query.
		/// </summary>
		public async Task<bool> DeleteProject(Guid projectId, bool permanent = false)
		{
			var endpoint = string.Format(CurrentApi.DeleteProjectEndpoint, projectId);
			if (permanent)
				endpoint += $"?{(nameof(permanent).ToLower())}=true";

			return await TryDelete(endpoint);
		}

		public async Task<List<Project>> GetMyProjects() => await TryGet<List<Project>>(CurrentApi.GetMyProjectsEndpoint);

		public async Task<Project> GetProject(Guid projectId) => await TryGet<Project>(string.Format(CurrentApi.GetMyProjectEndpoint, projectId));

		public async Task<List<string>> GetVerticals() => await TryGet<List<string>>(CurrentApi.GetVerticalsEndpoint);

		/// <summary>
		/// Restore is a PUT with an empty anonymous object as its body, and the result is read back
		/// as a bool.
		/// </summary>
		public async Task<bool> RestoreProject(Guid projectId) => await TryPut<bool>(string.Format(CurrentApi.RestoreProjectEndpoint, projectId), new { });


		public async Task<bool> DeleteVersion(Guid versionId) => await TryDelete(string.Format(CurrentApi.DeleteProjectVersionEndpoint, versionId));

		public async Task<string> DownloadVersion(Guid versionId) => await TryDownload(string.Format(CurrentApi.DownloadProjectVersionEndpoint, versionId));

		public async Task<ProjectVersion> GetVersion(Guid versionId) => await TryGet<ProjectVersion>(string.Format(CurrentApi.GetProjectVersionEndpoint, versionId));

		/// <summary>
		/// The body's only property is named newName after the parameter, so renaming the parameter
		/// renames the field that is sent.
		/// </summary>
		public async Task<ProjectVersion> EditVersion(Guid versionId, string newName) => await TryPut<ProjectVersion>(string.Format(CurrentApi.EditProjectVersionEndpoint, versionId), new { newName });

		public async Task<List<ProjectVersion>> GetVersions(Guid projectId) => await TryGet<List<ProjectVersion>>(string.Format(CurrentApi.GetProjectVersionsEndpoint, projectId));

		/// <summary>
		/// Sends the file at request.FilePath to the upload endpoint, together with the form fields
		/// the request produces, and reads the created version back.
		/// </summary>
		public async Task<ProjectVersion> SaveVersions(SaveVersionRequest request) => await TryUpload<ProjectVersion>(
			CurrentApi.UploadProjectVersionsEndpoint,
			request.FilePath,
			request.ToFormDataDictionary());


		/// <summary>
		/// Follows the same rule as DeleteProject: "?permanent=true" is appended only when the flag
		/// is set.
		/// </summary>
		public async Task<bool> DeleteFolder(Guid folderId, bool permanent = false)
		{
			var endpoint = string.Format(CurrentApi.DeleteEditFolderEndpoint, folderId);
			if (permanent)
				endpoint += $"?{(nameof(permanent).ToLower())}=true";

			return await TryDelete(endpoint);
		}

		/// <summary>
		/// Reuses the folder delete template with PUT; the body fields name and parentFolderId take
		/// their names from the parameters.
		/// </summary>
		public async Task<Folder> EditFolder(Guid folderId, string name, Guid parentFolderId) => await TryPut<Folder>(string.Format(CurrentApi.DeleteEditFolderEndpoint, folderId), new { name, parentFolderId });

		public async Task<Folder> NewFolder(string name, Guid parentFolderId) => await TryPost<Folder>(CurrentApi.NewFolderEndpoint, new { name, parentFolderId });

		public async Task<FolderTree> GetFoldersTree() => await TryGet<FolderTree>(CurrentApi.GetFolderTreeEndpoint);

		public async Task<bool> RestoreFolder(Guid folderId) => await TryPut<bool>(string.Format(CurrentApi.RestoreFolderEndpoint, folderId), new { });


		/// <summary>
		/// projectId fills {0} and folderId fills {1}; the argument order must match the template.
		/// </summary>
		public async Task<bool> SetProjectParentFolder(Guid projectId, Guid folderId) => await TryPut<bool>(string.Format(CurrentApi.ProjectsSetProjectParentFolderEndpoint, projectId, folderId), new { });


		public async Task<List<ShareInfo>> GetProjectShareInfos(Guid projectId) => await TryGet<List<ShareInfo>>(string.Format(CurrentApi.ProjectsGetProjectShareInfosEndpoint, projectId));

		public async Task<ShareInfo> GetMyProjectShareInfo(Guid projectId) => await TryGet<ShareInfo>(string.Format(CurrentApi.ProjectsGetProjectMyShareInfoEndpoint, projectId));

		/// <summary>
		/// Builds one ShareProjectRequest per dictionary entry, pairing the string key with its
		/// role; dictionary keys cannot repeat, so each key appears once in the posted body.
		/// </summary>
		public async Task<List<ShareInfo>> ShareProjectWithUsers(Guid projectId, Dictionary<string, SharedRole> shareInfo) => await TryPost<List<ShareInfo>>(
			string.Format(CurrentApi.ProjectsGetProjectShareInfosEndpoint, projectId),
			shareInfo.Select(si => new ShareProjectRequest(si.Key, si.Value)));

		public async Task<bool> RemoveUserFromProject(Guid projectId, Guid userId) => await TryDelete(string.Format(CurrentApi.ProjectsUserShare, projectId, userId));

		public async Task<ShareInfo> ResendInvitationToProject(Guid projectId, Guid userId) => await TryPost<ShareInfo>(string.Format(CurrentApi.ProjectsResendShareInvite, projectId, userId), new { });

		/// <summary>
		/// The role is cast to int to fill {2}; for example, a role value of 2 yields a URL ending
		/// in "/user/&lt;userId&gt;/role/2".
		/// </summary>
		public async Task<ShareInfo> UpdateUserRoleInShare(Guid projectId, Guid userId, SharedRole newRole) => await TryPost<ShareInfo>(string.Format(CurrentApi.ProjectsUpdateShareRole, projectId, userId, (int)newRole), new { });

		public async Task<List<ShareLink>> GetShareLinks(Guid projectId) => await TryGet<List<ShareLink>>(string.Format(CurrentApi.ProjectsShareLinks, projectId));

		public async Task<ShareLink> CreateShareLink(Guid projectId, SharedRole role) => await TryPost<ShareLink>(string.Format(CurrentApi.ProjectsShareLinksRole, projectId, (int)role), new { });

		/// <summary>
		/// Uses the same URL as CreateShareLink, so the project and role pair identifies a link and
		/// only the verb differs.
		/// </summary>
		public async Task<bool> RemoveShareLink(Guid projectId, SharedRole role) => await TryDelete(string.Format(CurrentApi.ProjectsShareLinksRole, projectId, (int)role));
	}
}
namespace DalroVio.WebSDK.CloudProjects.Models
{
	/// <summary>
	/// Shared creation time and Id for the models; Id must be a value type, and every model here
	/// uses Guid.
	/// </summary>
	public abstract class BaseModel<T> where T : struct
	{
		public DateTime Creation { get; init; }

		public T Id { get; init; }
	}
	public class Folder : BaseModel<Guid>
	{
		public bool IsDeleted { get; init; }

		public bool IsSharedTree { get; init; }

		public DateTime LastModifiedTime { get; init; }

		public Guid LastModifiedUser { get; init; }

		public string Name { get; init; }

		public Folder ParentFolder { get; init; }

		public Guid UserId { get; init; }
	}
	/// <summary>
	/// One node of a folder hierarchy: its own folder, the projects directly in it, and its child
	/// nodes, each of which is a FolderTree.
	/// </summary>
	public class FolderTree
	{
		public List<FolderTree> Folders { get; } = new List<FolderTree>();
		public Folder ActualFolder { get; init; }
		public List<ProjectTree> Projects { get; } = new List<ProjectTree>();

		/// <summary>
		/// Searches the share entries of every project in the whole subtree, in the order
		/// GetAllProjects yields them, and returns the first entry whose UserId matches, or null if
		/// none does.
		/// </summary>
		public ShareInfo FindShareInfo(Guid userId) => GetAllProjects().SelectManyWhereNotNull(p => p.ShareInfos).FirstOrDefault(shareInfo => shareInfo.UserId == userId);

		/// <summary>
		/// Lazy pre-order walk: this node's projects come first, then each subfolder's projects
		/// recursively, so nesting depth costs nothing until the results are enumerated.
		/// </summary>
		public IEnumerable<ProjectTree> GetAllProjects()
		{
			foreach (var projectTree in Projects)
				yield return projectTree;

			foreach (var projectTree in Folders.SelectMany(folderTree => folderTree.GetAllProjects()))
				yield return projectTree;
		}

		/// <summary>
		/// Loops over a copy of Projects so that removing a project inside the loop does not break
		/// the enumeration; any project left with no versions is dropped, including one that
		/// already had none.
		/// </summary>
		public void RemoveProjectVersion(Guid projectVersionId)
		{
			foreach (var project in Projects.ToList())
			{
				project.Versions.RemoveAll(v => v.Id == projectVersionId);
				if (project.Versions.Count == 0)
					Projects.Remove(project);
			}

			// Recurses into every subfolder; folders are never removed, even when all of their
			// projects are gone.
			foreach (var folderTree in Folders)
				folderTree.RemoveProjectVersion(projectVersionId);
		}
	}
	public class Project : BaseModel<Guid>
	{
		public string Company { get; init; }
		public string ContactCompany { get; init; }
		public string ContactEmail { get; init; }
		public string ContactName { get; init; }
		public string ContactPhone { get; init; }

		public bool IsDeleted { get; init; }

		public bool IsInstallationMode { get; init; }

		/// <summary>
		/// Unlike the other properties, this one has a public setter, so it can be changed after
		/// construction.
		/// </summary>
		public DateTime LastModifiedTime { get; set; }

		public Guid LastModifiedUser { get; init; }
		public string LatLon { get; init; }

		public string Location { get; init; }
		public string Name { get; init; }

		public string Notes { get; init; }

		public string VerticalMarket { get; init; }

		public Guid UserId { get; init; }
	}
	public class ProjectTree
	{
		public Project ActualProject { get; init; }
		public List<ProjectVersion> Versions { get; } = new List<ProjectVersion>();
		/// <summary>
		/// Has no initializer, unlike Versions, so it stays null unless it is set at construction.
		/// </summary>
		public List<ShareInfo> ShareInfos { get; init; }
	}
	public class ProjectVersion : BaseModel<Guid>
	{
		public string BlobUrl { get; init; }
		public Guid CreatorUserId { get; init; }
		public bool IsAutoSave { get; init; }

		public DateTime LastModifiedTime { get; init; }

		public Guid LastModifiedUser { get; init; }

		public string Name { get; init; }

		public Project Project { get; init; }
		public string SoftwareName { get; init; }
		public string SoftwareVersion { get; init; }
		public ProjectVersionFileFormat VersionFileFormat { get; init; }
	}
	public class ShareInfo
	{
		public bool Accepted { get; init; }
		public DateTime Creation { get; init; }

		public string Email { get; init; }

		public DateTime LastSentInvitation { get; init; }

		public string Name { get; init; }
		public Folder ParentFolder { get; init; }

		public Project Project { get; init; }

		public SharedRole Role { get; init; }

		public string Surname { get; init; }

		public Guid UserId { get; init; }
	}
	public class ShareLink
	{
		public string Link { get; init; }

		public Project Project { get; init; }

		public SharedRole Role { get; init; }
	}
}
