/*
 * Shareable link to a cloud project, holding its role, its URL and flags for copying and deleting.
 * Each setter raises a change notification only when the value actually changes.
 */
using DalroVio.BaseImplementations;
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.CloudProjects.Models;

namespace DalroVio.Audio.Windows.CloudProjects.Models
{
    public class SharedLink : PropertyChangedBase
    {
        /// <summary>
        /// Backing flags for Copied and IsDeleting. Both start false and change only through their
        /// setters.
        /// </summary>
        private bool m_copied;
        private bool m_deleting;
        private SharedRole? m_role;

        private string m_url;

        /// <summary>
        /// The role may be null. Unlike the other properties, its notification carries both the old
        /// and the new value.
        /// </summary>
        public SharedRole? Role
        {
            get
            {
                return m_role;
            }
            set
            {
                if (value == m_role)
                    return;
                var oldValue = m_role;
                m_role = value;
                OnPropertyChanged("Role", oldValue, m_role);
            }
        }

        public string Url
        {
            get
            {
                return m_url;
            }
            set
            {
                if (value == m_url)
                    return;

                m_url = value;
                OnPropertyChanged("Url");
            }
        }

        public bool IsDeleting
        {
            get
            {
                return m_deleting;
            }
            set
            {
                if (value == m_deleting)
                    return;

                m_deleting = value;
                OnPropertyChanged("IsDeleting");
            }
        }

        public bool Copied
        {
            get
            {
                return m_copied;
            }
            set
            {
                if (value == m_copied)
                    return;

                m_copied = value;
                OnPropertyChanged("Copied");
            }
        }

        public SharedLink()
        {

        }
        /// <summary>
        /// Takes the link text and the role from the web service's share link.
        /// </summary>
        public SharedLink(ShareLink link)
        {
            Url = link.Link;
            Role = link.Role;
        }
    }
}
