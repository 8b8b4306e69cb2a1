using System;
using System.Data;

namespace DalroVio.Security
{
	/// <summary>
	/// Login and access control to application functionality.
	/// </summary>
	public interface IAccessManager
	{
		event EventHandler OnAccessControlChanged;
		event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnAccessControlUserRemoved;
		event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnAccessControlUserEdited;
		event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnAccessControlUserAdded;
		event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnUserLoggedIn;
		event EventHandler<DalroVio.Events.EventArgsWrapper<string>> OnUserLoggedOut;

		string Username { get; }
		bool IsLoggedIn { get; }
		DataSet Data { get; }
		bool IsAccessControlEnabled { get; }
		string SecurityDataPath { get; }

		void Save();
		void Initialize();
		void Login(string username, string password);
		void Logout();
		enAuthorizationResult CheckAuthorization(string userName, string password, string objectId, int requestedAccess, out string userId);
		bool Check(string objectId, int requestedAccess, string objectDescription = "");
		void OnAuthenticationSucceeded(string deviceId, string username, string password);
		void OnAuthenticationFailed(string deviceId, string username, string password);
		void OnLogout(string deviceId);
		string GenerateUserId(string username);
		bool AddUser(string username, string password, string role);
		bool RemoveUser(string userId);
		bool EditUser(string id, string newUsername, string newPassword, string newRole);
		bool ConfirmLoggedUserPassword(string password);
		bool UserRoleCanBeEdited(string userId);
		bool UserCanBeRemoved(string userId);
	}
}
