/*
 * Describes a user a project is shared with, built from the web SDK's ShareInfo or created empty,
 * for example when read back from JSON. It stores identity, role and invitation data and derives
 * display initials from the name. IsDeleting and InvitationSent are local flags that raise
 * PropertyChanged, and equality compares only UserId.
 */
using System;
using System.Globalization;
using System.Linq;

using DalroVio.BaseImplementations;
using DalroVio.Extensions;
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.CloudProjects.Models;

namespace DalroVio.Audio.Projects.Cloud.Models
{
    public class Collaborator : PropertyChangedBase, IEquatable<Collaborator>
    {
        #region [Private fields]

        private bool m_deleting;
        private bool m_invitationSent;

        #endregion

        #region [Constructor]

        public Collaborator(ShareInfo shareInfo)
        {
            UserId = shareInfo.UserId;
            Accepted = shareInfo.Accepted;
            LastSentInvitation = shareInfo.LastSentInvitation;
            Creation = shareInfo.Creation;
            Role = shareInfo.Role;
            Name = shareInfo.Name;
            Surname = shareInfo.Surname;
            Email = shareInfo.Email;

            // When both name parts are blank, Name falls back to the part of Email before the
            // first '@', or to "-" if Email is blank too. An email with no '@' is used whole.
            if (string.IsNullOrWhiteSpace(Name) && string.IsNullOrWhiteSpace(Surname))
            {
                Name = string.IsNullOrWhiteSpace(shareInfo.Email) ? "-" : shareInfo.Email.Split('@').First();
            }
        }

        public Collaborator()
        {
        }

        #endregion

        #region [Public Properties]

        public Guid UserId { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public SharedRole Role { get; set; }

        public DateTime LastSentInvitation { get; set; }

        public DateTime Creation { get; set; }

        public bool Accepted { get; set; }

        /// <summary>
        /// Each part gets a space appended, so a null or empty part yields a space rather than an
        /// index error. The result is then trimmed and upper-cased. Name "alpha" and Surname "beta"
        /// give "AB", a blank Surname gives "A", and both blank give "".
        /// </summary>
        public string UserChars =>
            string.Concat(
                (Name + " ")[0].ToString(CultureInfo.InvariantCulture),
                (Surname + " ")[0].ToString(CultureInfo.InvariantCulture))
            .Trim()
            .ToUpperInvariant();

        public bool IsDeleting
        {
            get => m_deleting;
            set
            {
                // Notifies only when the value changes; InvitationSent below follows the same
                // rule.
                if (value == m_deleting)
                {
                    return;
                }

                m_deleting = value;
                OnPropertyChanged();
            }
        }

        public bool InvitationSent
        {
            get => m_invitationSent;
            set
            {
                if (value == m_invitationSent)
                {
                    return;
                }

                m_invitationSent = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region [Public Methods]

        /// <summary>
        /// Two collaborators are equal when their UserId values match, whatever their other fields;
        /// null is never equal.
        /// </summary>
        public bool Equals(Collaborator other) => other != null && UserId == other.UserId;

        #endregion
    }
}
