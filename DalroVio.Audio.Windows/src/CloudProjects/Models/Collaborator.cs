/*
 * Member of a shared cloud project, built from the web service's share data. It holds the member's
 * role, invitation state and a short pair of initials for display. Two collaborators are equal
 * when their UserId matches.
 */
using DalroVio.BaseImplementations;
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.CloudProjects.Models;
using System;
using System.Linq;

namespace DalroVio.Audio.Windows.CloudProjects.Models
{
    public class Collaborator : PropertyChangedBase, IEquatable<Collaborator>
    {
        private bool m_deleting;

        public Guid UserId { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public SharedRole Role { get; set; }

        public DateTime LastSentInvitation { get; set; }

        public DateTime Creation { get; set; }

        public bool Accepted { get; set; }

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

            // With neither a name nor a surname, Name becomes the part of the email before the
            // first '@'. With no email it becomes "-", so UserChars always has something to show.
            if (String.IsNullOrWhiteSpace(Name) && string.IsNullOrWhiteSpace(Surname))
            {
                Name = String.IsNullOrWhiteSpace(shareInfo.Email)
                    ? "-"
                    : shareInfo.Email.Split('@').First();
            }
        }
        /// <summary>
        /// Takes the first character of Name and of Surname, upper-cased. The appended space stands
        /// in when either one is empty or null, and Trim removes it. For example, Name "anna" with
        /// no surname gives "a" and " ", trimmed and upper-cased to "A".
        /// </summary>
        public string UserChars
        {
            get
            {
                return ((Name + " ").First() + "" + (Surname + " ").First()).Trim().ToUpperInvariant();
            }
        }
        public Collaborator()
        {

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

        private bool m_invitationSent;
        public bool InvitationSent
        {
            get
            {
                return m_invitationSent;
            }
            set
            {
                if (value == m_invitationSent)
                    return;

                m_invitationSent = value;
                OnPropertyChanged("InvitationSent");
            }
        }


        /// <summary>
        /// List lookups such as Contains use this comparison through IEquatable, so two instances
        /// with the same UserId count as the same collaborator.
        /// </summary>
        public bool Equals(Collaborator other)
        {
            return other != null && this.UserId == other.UserId;
        }
    }
}
