/*
 * Plain data for the access manager options: a role with a fixed id and an editable name, and a
 * user whose Name and Role changes raise property change notifications for bound views.
 */
using Caliburn.Micro;

namespace Armonia.UI.ViewModels.Options.AccessManagerModels
{
    public class Role 
    {
        public string Id { get; private set; } 

        public string Name { get; set; }

        public Role(string id)
        {
            Id = id; 
        }

    }
    public class User : PropertyChangedBase
    {
        private Role m_role;
        private string m_name;
        public string Id { get; private set; }

        public string Name
        {
            get => m_name;
            set
            {
                if (m_name == value)
                    return;

                m_name = value;
                NotifyOfPropertyChange(()=> Name);
            }
        }
        public string Password { get; set; }

        public bool CanEditRole { get; set; }
        public bool CanBeRemoved{get;set;}
        public Role Role 
        { 
            get => m_role;
            set
            {
                // Roles compare by reference, so assigning a different Role instance with the same
                // id still notifies.
                if (m_role == value)
                    return;

                m_role = value;
                NotifyOfPropertyChange(() => Role);
            }
        }

        /// <summary>
        /// No setter here changes this flag, so callers must mark a user as modified themselves.
        /// </summary>
        public bool IsModified { get; set; } = false;

        public User(string id,Role role)
        {
            Id = id;
            // The role is assigned to the field directly, so construction raises no notification.
            m_role = role;
        }
    }
}
