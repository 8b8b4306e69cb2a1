using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Data.Common;

using DalroVio.Diagnostics;
using DalroVio.Security;


namespace DalroVio.Security
{
	/// <summary>
	/// Manages the login and access control to application functionality.
	/// </summary>
	public class AccessManager : IAccessManager
	{
		#region Constants and Enums

		/// <summary>
		/// Name of the file that contains the security data.
		/// </summary>
		private const string SECURITY_DATA_FILE_NAME = "ArmoniaPlus.dat";

		/// <summary>
		/// Key used to encrypt/decrypt the security data file.
		/// </summary>
		private const string ENCRYPTION_KEY = "<security-data-encryption-key>";

		/// <summary>
		/// Version of the security data file.
		/// </summary>
		private const int CURRENT_VERSION = 8;

		/// <summary>
		/// Id of the operator role.
		/// </summary>
		private const string OPERATOR_ROLE_ID = "operatorRoleId";

		/// <summary>
		/// Id of the engineer role.
		/// </summary>
		private const string ENGINEER_ROLE_ID = "engineerRoleId";

		#endregion Constants and Enums

		#region Fields

		/// <summary>
		/// True if access control is enabled.
		/// </summary>
		private bool m_accessControlEnabled;

		/// <summary>
		/// Singleton instance.
		/// </summary>
		private static IAccessManager m_instance;

		/// <summary>
		/// True if a user is logged in.
		/// </summary>
		private bool m_isLoggedIn;

		/// <summary>
		/// The security DataSet
		/// </summary>
		private DataSet m_securityData;

		#endregion Fields

		#region Events

		/// <summary>
		/// Signals that the <seealso cref="IsAccessControlEnabled"/> status has been change.
		/// </summary>
		public event EventHandler OnAccessControlChanged;

		/// <summary>
		/// Signals that a user has been removed.
		/// </summary>
		public event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnAccessControlUserRemoved;


		/// <summary>
		/// Signals that some data about users inside AccessManager has been change.
		/// </summary>
		public event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnAccessControlUserEdited;

		/// <summary>
		/// Signals that a user has been added.
		/// </summary>
		public event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnAccessControlUserAdded;

		/// <summary>
		/// Signals that a user has been logged-in.
		/// </summary>
		public event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnUserLoggedIn;

		/// <summary>
		/// Signals that a user has been logged-out.
		/// </summary>
		public event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnUserLoggedOut;

		#endregion Events

		#region Properties

		/// <summary>
		/// Gets the ACL user token.
		/// </summary>
		private readonly List<string> m_accessControlTokens = new List<string>();

		/// <summary>
		/// Gets the name of the logged user.
		/// </summary>
		public string Username => m_username;

		/// <summary>
		/// Gets a value specifying if there's a user logged into the system.
		/// Always returns true if <seealso cref="IsAccessControlEnabled"/> is set to false.
		/// </summary>
		public bool IsLoggedIn => m_isLoggedIn;


		/// <summary>
		/// Gets the raw data for the security data.
		/// </summary>
		public DataSet Data => m_securityData;

		/// <summary>
		/// Gets a value specifying if the Access Manager should check if the logged user is authorized to access to areas of the software.
		/// </summary>
		public bool IsAccessControlEnabled => m_accessControlEnabled;

		/// <summary>
		/// Gets the Access Manager instance.
		/// </summary>
		public static IAccessManager Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new AccessManager();
					m_instance.Initialize();
				}

				return m_instance;
			}
		}


		/// <summary>
		/// Gets the URI where the security configuration is stored.
		/// </summary>
		private readonly string m_securityDataPath = string.Empty;

		private string m_userId = string.Empty;

		private string m_username = string.Empty;

		public string SecurityDataPath => m_securityDataPath;

		#endregion Properties

		#region Exceptions

		/// <summary>
		/// Defines a access login exception.
		/// </summary>
		public class LoginFailedException : Exception
		{
		}

		#endregion Exceptions

		#region Access Rights

		/// <summary>
		/// Indicates the requested access level for the object in access control checks.
		/// </summary>
		public enum AccessRightsEnum
		{
			/// <summary>
			/// No access rights requested.
			/// </summary>
			None = 0,

			/// <summary>
			/// Read access level.
			/// </summary>
			Read = 1,

			/// <summary>
			/// Write access level.
			/// </summary>
			Write = 2
		}

		#endregion Access Rights

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		private AccessManager()
		{
			m_securityDataPath = getFilePath();
		}

		#endregion Constructors

		#region Private Methods

		private void addAcl(string objectId, string subjectId, string access, string checkOrder = "50")
		{
			if (string.IsNullOrWhiteSpace(objectId) || string.IsNullOrWhiteSpace(subjectId) || string.IsNullOrWhiteSpace(access) || string.IsNullOrWhiteSpace(checkOrder))
			{
				throw new ArgumentException("Empty arguments not accepted");
			}

			DataRow aclRow = Data.Tables["acls"].NewRow();
			aclRow["objectId"] = objectId;
			aclRow["subjectId"] = subjectId;
			aclRow["access"] = access;
			aclRow["checkOrder"] = checkOrder;
			Data.Tables["acls"].Rows.Add(aclRow);
		}

		private void addGroup(string id, string name, string roleId)
		{
			if (string.IsNullOrWhiteSpace(id) || string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(roleId))
			{
				throw new ArgumentException("Empty arguments not accepted");
			}

			DataRow groupRow = Data.Tables["groups"].NewRow();
			groupRow["id"] = id;
			groupRow["name"] = name;
			Data.Tables["groups"].Rows.Add(groupRow);

			DataRow subjectsRolesRow = Data.Tables["subjects_roles"].NewRow();
			subjectsRolesRow["subjectId"] = id;
			subjectsRolesRow["roleId"] = roleId;
			Data.Tables["subjects_roles"].Rows.Add(subjectsRolesRow);
		}

		private void addRole(string id, string name)
		{
			if (string.IsNullOrWhiteSpace(id) || string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException("Empty arguments not accepted");
			}

			DataRow roleRow = Data.Tables["roles"].NewRow();
			roleRow["id"] = id;
			roleRow["name"] = name;
			Data.Tables["roles"].Rows.Add(roleRow);


		}

		private void backupSecurityDataFile(string version)
		{
			string backupFile = m_securityDataPath + string.Format(".v{0}.{1}.bak", version, DateTime.Now.ToString("yyyyMMdd-HHmmss"));
			File.Copy(m_securityDataPath, backupFile);
		}

		private bool check(List<string> accessControlTokens, string objectId, int requestedAccess)
		{
			// subjectId part of the query: build once outside the foreach loops to optimize performance
			string subjectIdQuery = "(1=0 ";
			foreach (string token in accessControlTokens)
			{
				subjectIdQuery += "OR subjectId LIKE '" + token.Replace("'", "''") + "' ";
			}
			subjectIdQuery += ")";

			var parts = objectId.Split('.');

			for (int length = parts.Length; length > 0; length--)
			{
				// reconstruct an objectId from the previous one, removing the last 'part'
				string currentObjectId = string.Join(".", parts, 0, length);

				// objectId part of the query
				string objectIdQuery = "objectId='" + currentObjectId + "'";

				foreach (DataRow dataRow in Data.Tables["acls"].Select(objectIdQuery + " AND " + subjectIdQuery, "checkOrder"))
				{
					var assignedAccess = Convert.ToInt32(dataRow["access"]);

					if ((Math.Abs(assignedAccess) & requestedAccess) == requestedAccess)
					{
						return assignedAccess > 0;
					}
				}
			}

			// By default, the check fails (user cannot access the requested object)
			return false;
		}

		private bool getAccessControlToken(ref string username, string password, out string userId, List<string> tockens)
		{
			DataRow[] rows = Data.Tables["users"].Select("name = '" + username.Replace("'", "''") + "' AND password = '" + password.Replace("'", "''") + "'");
			tockens.Clear();
			userId = "";

			if (rows.Length == 1)
			{
				DataRow user = rows[0];

				// for some stupid reason in sql the password compare is case insensitive. Hence we need to do the password check again specifying bynarycompare explicitly.
				if (!user["password"].ToString().Equals(password, StringComparison.InvariantCulture))
				{
					return false;
				}

				// the first token in the list is the user id. and it is the one with highest priority
				userId = user["id"].ToString();
				tockens.Add(user["id"].ToString());

				foreach (DataRow userGroup in Data.Tables["users_groups"].Select("iduser = '" + user["id"].ToString().Replace("'", "''") + "'"))
				{
					tockens.Add(userGroup["idgroup"].ToString());
					foreach (DataRow groupRole in Data.Tables["subjects_roles"].Select("subjectId = '" + userGroup["idgroup"] + "'"))
						tockens.Add(groupRole["roleid"].ToString());
				}

				foreach (DataRow userRoles in Data.Tables["subjects_roles"].Select("subjectId = '" + userId.Replace("'", "''") + "'"))
				{
					tockens.Add(userRoles["roleid"].ToString());
				}

				username = user["name"].ToString(); //In case the user uses different case for username the returned user name would be the one as stored in the database
				return true;
			}

			return false;
		}

		private string getFilePath()
		{
			return Path.Combine(
				Path.Combine(
					Path.Combine(
						EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Garsalin"
					), "ArmoniaPlus"
				), SECURITY_DATA_FILE_NAME
			);
		}

		/// <summary>
		/// Loads the security data from disk (persistance).
		/// </summary>
		private void loadSecurityDataFromDisk()
		{
			var xxe = new Encryption.XMLEncryptor(ENCRYPTION_KEY);
			m_securityData = xxe.ReadEncryptedXML(m_securityDataPath);

		}

		private void removeGroup(string id, bool removeLinkedUsers)
		{
			foreach (DataRow subjectRole in Data.Tables["subjects_roles"].Select("subjectId = '" + id + "'"))
			{
				subjectRole.Delete();
			}

			if (removeLinkedUsers)
				removeUsersByGroupId(id);
			else
			{
				foreach (DataRow ur in Data.Tables["users_groups"].Select("idGroup = '" + id + "'"))
				{
					ur.Delete();
				}
			}

			foreach (DataRow group in Data.Tables["groups"].Select("id = '" + id + "'"))
			{
				group.Delete();
			}
		}

		private void removeGroupsByRoleId(string id, bool removeLinkedUsers)
		{
			List<string> groupsIdsToRemove = Data.Tables["subjects_roles"].Select("roleId = '" + id + "'").Select(x => x["subjectId"] as string).Where(x => !string.IsNullOrEmpty(x)).ToList();

			foreach (var groupId in groupsIdsToRemove)
			{
				removeGroup(groupId, removeLinkedUsers);
			}
		}

		private void removeRole(string id, bool removeLinkedGroups, bool removeLinkedUsers)
		{
			foreach (DataRow acl in Data.Tables["acls"].Select("subjectId = '" + id + "'"))
			{
				acl.Delete();
			}

			if (removeLinkedGroups)
				removeGroupsByRoleId(id, removeLinkedUsers);
			else
			{
				if (removeLinkedUsers)
					removeUsersByRoleId(id);
				foreach (DataRow subjectRole in Data.Tables["subjects_roles"].Select("roleId = '" + id + "'"))
				{
					subjectRole.Delete();
				}
			}

			foreach (DataRow role in Data.Tables["roles"].Select("id = '" + id + "'"))
			{
				role.Delete();
			}
		}

		private void removeUsersByGroupId(string id)
		{
			List<string> usersIdsToRemove = Data.Tables["users_groups"].Select("idGroup = '" + id + "'").Select(x => x["iduser"] as string).Where(x => !string.IsNullOrEmpty(x)).ToList();

			foreach (var userId in usersIdsToRemove)
			{
				RemoveUser(userId);
			}
		}

		private void removeUsersByRoleId(string id)
		{
			List<string> groupsIdsToRemove = Data.Tables["subjects_roles"].Select("roleId = '" + id + "'").Select(x => x["subjectId"] as string).Where(x => !string.IsNullOrEmpty(x)).ToList();
			foreach (var groupId in groupsIdsToRemove)
			{
				removeUsersByGroupId(groupId);
			}
		}

		/// <summary>
		/// Saves the security data to disk (persistance).
		/// </summary>
		private void saveSecurityDataToDisk()
		{
			var xxe = new Encryption.XMLEncryptor(ENCRYPTION_KEY);
			xxe.WriteEncryptedXML(Data, m_securityDataPath);

		}

		private void versionCheck()
		{
			if (Data != null)
			{
				var startingVersion = Convert.ToInt32(Data.Tables["sys"].Rows[0]["version"]);
				var version = startingVersion;
				var changed = false;

				while (version < CURRENT_VERSION)
				{
					changed = true;
					switch (version)
					{
						case 1:
							// version 2 change - add device credentials bag
							if (!Data.Tables.Contains("deviceCredentialsBag"))
							{
								var deviceCredentialsBag = Data.Tables.Add("deviceCredentialsBag");
								deviceCredentialsBag.Columns.Add("userid", typeof(string));
								deviceCredentialsBag.Columns.Add("deviceid", typeof(string));
								deviceCredentialsBag.Columns.Add("username", typeof(string));
								deviceCredentialsBag.Columns.Add("password", typeof(string));
							}

							version++;
							break;

						case 2:
							// version 3 change - add Engineer role

							if (!Data.Tables["users"].Select("id = 'engineerUserId'").Any())
							{
								// "engineer" role
								addRole(ENGINEER_ROLE_ID, "engineer");

								// "engineer" group
								addGroup("engineersGroupId", "engineers", ENGINEER_ROLE_ID);

								// "engineer" user
								AddUser("engineer", "engineer", "engineersGroupId");

								// ACLs
								addAcl("ARMONIA.DEVICES.XSERIES.WAYS.ROUTING", ENGINEER_ROLE_ID, "-1");
								addAcl("ARMONIA.DEVICES.XSERIES.WIFI", ENGINEER_ROLE_ID, "-1");
								addAcl("ARMONIA.DEVICES.XSERIES.LATENCY", ENGINEER_ROLE_ID, "-1");
								addAcl("ARMONIA.PLUGINS.4f4c2301-12d0-4e4f-a2b4-fea1c305a424", ENGINEER_ROLE_ID, "-1");
								addAcl("ARMONIA", ENGINEER_ROLE_ID, "1", "7");
							}

							version++;
							break;

						case 3:
							// version 4 change - add Operator role

							if (!Data.Tables["users"].Select("id = 'operatorUserId'").Any())
							{
								// "operator" role
								addRole(OPERATOR_ROLE_ID, "operator");

								// "operator" group
								addGroup("operatorsGroupId", "operators", OPERATOR_ROLE_ID);

								// "operator" user
								AddUser("operator", "operator", "operatorsGroupId");

								// ACLs
								addAcl("ARMONIA", OPERATOR_ROLE_ID, "1", "7");
								addAcl("ARMONIA.PLUGINS.f826654e-e517-4fc3-ac4e-17ed9089c290", OPERATOR_ROLE_ID, "255");
								addAcl("ARMONIA.PLUGINS", OPERATOR_ROLE_ID, "-255");
								addAcl("ARMONIA.PLUGINS.F1F6D7A1-CD6D-48c2-84D1-92775DA516D8", OPERATOR_ROLE_ID, "255");
								addAcl("ARMONIA.DEVICES.GROUPS", OPERATOR_ROLE_ID, "255");
								addAcl("ARMONIA.DEVICES", OPERATOR_ROLE_ID, "-255");
							}

							version++;
							break;

						case 4:
							version = 5;
							addAcl("ARMONIA.DEVICES.ALLOW_SYNCH", OPERATOR_ROLE_ID, "255");
							break;

						case 5:
							version = 6;
							addAcl("ARMONIA.PLUGINS.1ddfc04d-9a60-490f-80c9-a41aa8413358", ENGINEER_ROLE_ID, "-1");
							break;

						case 6:
							version = 7;

							//remove guest roles and users
							removeRole("guestRoleId", true, true);

							foreach (DataRow user in Data.Tables["users"].Select())
								RemoveUser(user["id"] as string);

							//disable access control
							Data.Tables["sys"].Rows[0]["accessControlCheckEnabled"] = false;

							//adding firstConfigurationDone column in sys table
							Data.Tables["sys"].Columns.Add("firstConfigurationDone", typeof(bool));
							Data.Tables["sys"].Rows[0]["firstConfigurationDone"] = false;
							break;

						case 7:
							version = 8;

							addAcl("ARMONIA.PLUGINS.f826654e-e517-4fc3-ac4e-17ed9089c290", ENGINEER_ROLE_ID, "255");

							addAcl("ARMONIA.OPERATORVIEW.EDIT", ENGINEER_ROLE_ID, "255");

							addAcl("ARMONIA.PLUGINS.61A5B378-49D3-4188-AB7E-1CE48FA09BBE", ENGINEER_ROLE_ID, "255");

							//view Tsctions Log for operators is not allowed, engineers can view them
							addAcl("ARMONIA.PLUGINS.8640ea91-4c41-4348-9dfd-6b676da8d4bb", ENGINEER_ROLE_ID, "255");
							addAcl("ARMONIA.PLUGINS.8640ea91-4c41-4348-9dfd-6b676da8d4bb.LINK", ENGINEER_ROLE_ID, "-255");
							addAcl("ARMONIA.PLUGINS.8640ea91-4c41-4348-9dfd-6b676da8d4bb.ADD", ENGINEER_ROLE_ID, "-255");
							addAcl("ARMONIA.PLUGINS.8640ea91-4c41-4348-9dfd-6b676da8d4bb", OPERATOR_ROLE_ID, "-255");

							DataRow aclResetAllOperatorRow = Data.Tables["acls"].Select("subjectId = 'operatorRoleId' AND objectId = 'ARMONIA.PLUGINS.F1F6D7A1-CD6D-48c2-84D1-92775DA516D8'").FirstOrDefault();
							if (aclResetAllOperatorRow != null)
								aclResetAllOperatorRow["access"] = "1";

							break;
					}

					Data.Tables["sys"].Rows[0]["version"] = version;
				}

				// only if data file has changed back it up first then it will be saved
				if (changed)
				{
					// backup the current data file with the old version number (the current saved value)
					backupSecurityDataFile(startingVersion.ToString());
					Save();
				}
			}
		}

		#endregion Private Methods

		#region Public Methods

		/// <summary>
		/// Saves the current configuration on disk.
		/// </summary>
		public void Save()
		{
			saveSecurityDataToDisk();

			bool oldAccessControlChecked = m_accessControlEnabled;
			m_accessControlEnabled = Convert.ToBoolean(Data.Tables["sys"].Rows[0]["accessControlCheckEnabled"]);

			if (m_accessControlEnabled != oldAccessControlChecked)
			{
				if (m_accessControlEnabled)
				{
					//Relogin
					try
					{
						Login(Data.Tables["Users"].Rows[0]["name"].ToString(), Data.Tables["Users"].Rows[0]["password"].ToString());
					}
					catch (Exception)
					{
					}
				}

				OnAccessControlChanged?.Invoke(this, new EventArgs());
			}
		}

		/// <summary>
		/// Initializes the security subsystem.
		/// </summary>
		public void Initialize()
		{
			loadSecurityDataFromDisk();

			if (m_securityData == null)
			{
				m_accessControlEnabled = false;
				return;
			}

			versionCheck();

			m_accessControlEnabled = Convert.ToBoolean(Data.Tables["sys"].Rows[0]["accessControlCheckEnabled"]);
		}

		/// <summary>
		/// Logs a user into the system.
		/// </summary>
		/// <param name="username">User's username.</param>
		/// <param name="password">User's password.</param>
		public void Login(string username, string password)
		{
			if (Data != null)
			{
				if (!getAccessControlToken(ref username, password, out m_userId, m_accessControlTokens))
				{
					throw new LoginFailedException();
				}

				m_isLoggedIn = true;
				m_username = username;

				//Signal the event OnUserLoggedIn
				OnUserLoggedIn?.Invoke(this, new DalroVio.Events.EventArgsWrapper<string>(username));
			}
		}

		/// <summary>
		/// Logs out a user from the system.
		/// </summary>
		public void Logout()
		{
			m_accessControlTokens.Clear();
			m_isLoggedIn = false;

			//Signal the event OnUserLoggedOut
			OnUserLoggedOut?.Invoke(this, new DalroVio.Events.EventArgsWrapper<string>(m_username));
		}

		/// <summary>
		/// Checks the user login status and the user authorization for an object.
		/// </summary>
		/// <param name="userName">User's username.</param>
		/// <param name="password">User's password.</param>
		/// <param name="objectId">Object identifier.</param>
		/// <param name="requestedAccess"><seealso cref="AccessRightsEnum"/> Requested access level.</param>
		/// <param name="userId">User identifier.</param>
		/// <returns><seealso cref="enAuthorizationResult"/></returns>
		public enAuthorizationResult CheckAuthorization(string userName, string password, string objectId, int requestedAccess, out string userId)
		{
			List<string> accessControlTokens = new List<string>();
			if (!getAccessControlToken(ref userName, password, out userId, accessControlTokens))
			{
				return enAuthorizationResult.InvalidLogin;
			}

			if (check(accessControlTokens, objectId, requestedAccess))
			{
				return enAuthorizationResult.Authorized;
			}

			return enAuthorizationResult.NotAuthorized;
		}

		/// <summary>
		/// Checks if current user is authorized to performe an action on an object.
		/// </summary>
		/// <param name="objectId">Object identifier.</param>
		/// <param name="requestedAccess"><seealso cref="AccessRightsEnum"/> Requested access level.</param>
		/// <returns>True if user is authorized, false otherwise.</returns>
		public bool Check(string objectId, int requestedAccess, string objectDescription = "")
		{
			if (!IsAccessControlEnabled)
			{
				return true;
			}

			return check(m_accessControlTokens, objectId, requestedAccess);
		}

		/// <summary>
		/// Signals that an authentication request successfully completed.
		/// </summary>
		/// <param name="username">User's username</param>
		/// <param name="password">User's password</param>
		public void OnAuthenticationSucceeded(string deviceId, string username, string password)
		{
		}

		/// <summary>
		/// Signals that an authentication request failed completed.
		/// </summary>
		/// <param name="username">User's username</param>
		/// <param name="password">User's password</param>
		public void OnAuthenticationFailed(string deviceId, string username, string password)
		{
		}

		/// <summary>
		/// Signals that a device logged out.
		/// </summary>
		public void OnLogout(string deviceId)
		{
		}

		public string GenerateUserId(string username)
		{
			string userId = username + "UserId";
			var Users = Data.Tables["users"].Select("id = '" + userId.Replace("'", "''") + "'");

			if (Users.Length != 0)
			{
				userId = username + Users.Length.ToString() + "UserId";
			}

			return userId;
		}

		public bool AddUser(string username, string password, string role)
		{
			var Users = Data.Tables["users"].Select("name = '" + username.Replace("'", "''") + "'");

			if (Users.Length != 0)
			{
				return false;
			}

			string userId = GenerateUserId(username);

			DataRow userRow = Data.Tables["users"].NewRow();
			userRow["id"] = userId;
			userRow["name"] = username;
			userRow["password"] = password;
			Data.Tables["users"].Rows.Add(userRow);

			DataRow userGroupRow = Data.Tables["users_groups"].NewRow();
			userGroupRow["iduser"] = userId;
			userGroupRow["idGroup"] = role;
			Data.Tables["users_groups"].Rows.Add(userGroupRow);

			OnAccessControlUserAdded?.Invoke(this, new DalroVio.Events.EventArgsWrapper<string>(username));

			return true;
		}

		public bool RemoveUser(string userId)
		{
			bool result = false;

			if (!UserCanBeRemoved(userId))
				return false;

			string username = string.Empty;
			var selectedRow = Data.Tables["users"].Select("id = '" + userId?.Replace("'", "''") + "'").FirstOrDefault();
			if (selectedRow != null)
			{
				username = selectedRow["name"].ToString();
				// delete user groups
				foreach (DataRow userGroupRow in Data.Tables["users_groups"].Select("iduser = '" + userId?.Replace("'", "''") + "'"))
				{
					userGroupRow.Delete();
				}

				selectedRow.Delete();
				result = true;
			}

			if (result)
			{
				OnAccessControlUserRemoved?.Invoke(this, new DalroVio.Events.EventArgsWrapper<string>(username));
			}

			return result;
		}

		public bool EditUser(string id, string newUsername, string newPassword, string newRole)
		{
			bool result = false;

			var selectedUserRow = Data.Tables["users"].Select("id = '" + id.Replace("'", "''") + "'");
			if (selectedUserRow.Length != 0)
			{
				var row = selectedUserRow.FirstOrDefault();
				if (Data.Tables["users"].Select("name = '" + newUsername.Replace("'", "''") + "'").Length != 0 && row["name"].ToString() != newUsername)
					return false;
				if (row["name"].ToString() != newUsername)
					row["name"] = newUsername;
				if (row["password"].ToString() != newPassword)
				{
					row["password"] = newPassword;
				}

				var selectedUserGroup = Data.Tables["users_groups"].Select("iduser = '" + row["id"].ToString().Replace("'", "''") + "'");

				if (selectedUserGroup.Length != 0)
				{
					var userGroup = selectedUserGroup.FirstOrDefault();
					if (userGroup["idGroup"].ToString() != newRole && UserRoleCanBeEdited(id))
						userGroup["idGroup"] = newRole;
				}
				result = true;
			}

			if (result)
				OnAccessControlUserEdited?.Invoke(this, new DalroVio.Events.EventArgsWrapper<string>(newUsername));

			return result;
		}

		public bool ConfirmLoggedUserPassword(string password)
		{
			if (string.IsNullOrEmpty(m_userId))
			{
				throw new Exception("No user logged in");
			}

			var selectedUserRow = Data.Tables["users"].Select("id = '" + m_userId.Replace("'", "''") + "'").FirstOrDefault();
			if (selectedUserRow == null)
				throw new Exception("Logged user doesn't exist");

			return (string)selectedUserRow["password"] == password;
		}

		public bool UserRoleCanBeEdited(string userId)
		{
			return userId != "adminUserId" && userId != m_userId;
		}

		public bool UserCanBeRemoved(string userId)
		{
			return userId != "adminUserId" && userId != m_userId;
		}

		#endregion Public Methods
	}
}
