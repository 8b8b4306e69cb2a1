using System;
using System.Data;
using System.Linq;
using Caliburn.Micro;
using Armonia.UI.ViewModels.Options.AccessManagerModels;
using DalroVio.Security;

namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// The users of the program's access manager with their roles (its "users", "users_groups" and "groups"
    /// tables); users added or edited here reach the access manager, which saves them, when the options are applied.
    /// </summary>
    public class AccessManagerItem : OptionItem
    {
        private const string USERS_TABLE = "users";
        private const string USERS_GROUPS_TABLE = "users_groups";
        private const string GROUPS_TABLE = "groups";

        public AccessManagerItem(Guid? guid = null)
            : base(guid)
        {
            UsersList = new BindableCollection<User>();
            ReadOption();
        }

        public BindableCollection<User> UsersList { get; private set; }

        /// <summary>
        /// Adds a user with no name yet and the first role, to be filled in before the options are applied.
        /// </summary>
        public void Add()
        {
            var role = ReadRoles().FirstOrDefault();
            UsersList.Add(new User(null, role) { CanEditRole = true, CanBeRemoved = true, IsModified = true });
        }

        public override void ReadOption()
        {
            UsersList.Clear();

            var data = AccessManager.Instance.Data;
            if (data == null || !data.Tables.Contains(USERS_TABLE))
                return;

            var roles = ReadRoles();
            foreach (DataRow row in data.Tables[USERS_TABLE].Rows)
            {
                var id = row["id"].ToString();
                var roleId = data.Tables.Contains(USERS_GROUPS_TABLE)
                    ? data.Tables[USERS_GROUPS_TABLE].Rows.Cast<DataRow>().Where(x => x["iduser"].ToString() == id).Select(x => x["idGroup"].ToString()).FirstOrDefault()
                    : null;

                UsersList.Add(new User(id, roles.FirstOrDefault(x => x.Id == roleId) ?? (roleId != null ? new Role(roleId) { Name = roleId } : null))
                {
                    Name = row["name"].ToString(),
                    Password = row["password"].ToString(),
                    CanEditRole = AccessManager.Instance.UserRoleCanBeEdited(id),
                    CanBeRemoved = AccessManager.Instance.UserCanBeRemoved(id)
                });
            }
        }

        /// <summary>
        /// New users (no id yet) are added, edited ones changed; the access manager then saves its data.
        /// </summary>
        public override void ApplyOption()
        {
            var changed = false;
            foreach (var user in UsersList.Where(x => x.IsModified && !string.IsNullOrEmpty(x.Name)))
            {
                var roleId = user.Role != null ? user.Role.Id : null;
                changed |= user.Id == null
                    ? AccessManager.Instance.AddUser(user.Name, user.Password, roleId)
                    : AccessManager.Instance.EditUser(user.Id, user.Name, user.Password, roleId);
                user.IsModified = false;
            }

            if (changed)
                AccessManager.Instance.Save();

            ReadOption();
        }

        private static Role[] ReadRoles()
        {
            var data = AccessManager.Instance.Data;
            if (data == null || !data.Tables.Contains(GROUPS_TABLE))
                return new Role[0];

            return data.Tables[GROUPS_TABLE].Rows.Cast<DataRow>().Select(x => new Role(x["id"].ToString()) { Name = x["name"].ToString() }).ToArray();
        }
    }
}
