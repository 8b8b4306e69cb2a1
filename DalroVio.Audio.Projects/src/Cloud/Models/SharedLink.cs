/*
 * Describes a share link for a project: its URL and an optional role, which can be copied from the
 * web SDK's ShareLink. Copied and IsDeleting are local flags that do not come from ShareLink.
 * Every property returns early when the value does not change, so PropertyChanged is raised only
 * on real changes.
 */
using DalroVio.BaseImplementations;
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.CloudProjects.Models;

namespace DalroVio.Audio.Projects.Cloud.Models
{
    public class SharedLink:PropertyChangedBase
    {
        #region [Private fields]

        private string m_url;
        private bool m_deleting;
        /// <summary>
        /// Nullable, so a link can exist with no role.
        /// </summary>
        private SharedRole? m_role;
        private bool m_copied;

        #endregion

        #region [Public members]

        public SharedRole? Role
        {
            get => m_role;
            set
            {
                if (m_role == value)
                {
                    return;
                }

                var oldValue = m_role;
                m_role = value;
                // This overload also passes the old and new role to listeners.
                OnPropertyChanged(nameof(Role), oldValue, m_role);
            }
        }

        public string Url
        {
            get => m_url;
            set
            {
                if (value == m_url)
                {
                    return;
                }

                m_url = value;
                OnPropertyChanged();
            }
        }

        public bool IsDeleting
        {
            get => m_deleting;
            set
            {
                if (value == m_deleting)
                {
                    return;
                }

                m_deleting = value;
                OnPropertyChanged();
            }
        }

        public bool Copied
        {
            get => m_copied;
            set
            {
                if (value == m_copied)
                {
                    return;
                }

                m_copied = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region [Constructor]
        public SharedLink()
        {
        }

        /// <summary>
        /// Values are set through the properties, so each non-null value raises PropertyChanged
        /// during construction.
        /// </summary>
        public SharedLink(ShareLink link)
        {
            Url = link.Link;
            Role = link.Role;
        }
        #endregion
    }
}
