/*
 * Holds one user's entry in a project's properties: name, email, role and flags for editing,
 * creating and deleting. Each setter raises PropertyChanged only when the value actually changes.
 * CheckUser looks up Email through the identity token manager and copies the answer into the two
 * read-only flags, InvitationInPending and Registered. Because Registered starts true, a user
 * counts as registered until a lookup says otherwise.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalroVio;
using DalroVio.WebSDK.OAuth;

namespace Armonia.UI.ViewModels.ProjectProperties
{
    public class UserProjectPropertiesWrapper : INotifyPropertyChanged
    {
        private string m_email;
        private bool m_invitationInPending;
        private bool m_isCreating;
        private bool m_isDeleting;
        private bool m_isEditing;
        private string m_name;
        private UserRole? m_role;
        /// <summary>
        /// Starts true, so a user whose email was never checked, or was empty, is treated as
        /// registered.
        /// </summary>
        private bool m_registered = true;

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // Equality guard: assigning the current value raises no event, so a binding that
                // writes back an unchanged value does not trigger another refresh.
                if (m_name == value) return;

                m_name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public UserRole? Role
        {
            get
            {
                return m_role;
            }
            set
            {
                // Nullable comparison treats two nulls as equal, so clearing an already empty role
                // raises nothing.
                if (m_role == value) return;

                m_role = value;
                OnPropertyChanged(nameof(Role));
            }
        }

        public bool IsEditing
        {
            get
            {
                return m_isEditing;
            }
            set
            {
                if (m_isEditing == value) return;

                m_isEditing = value;
                OnPropertyChanged(nameof(IsEditing));
            }
        }

        public bool IsCreating
        {
            get
            {
                return m_isCreating;
            }
            set
            {
                if (m_isCreating == value) return;

                m_isCreating = value;
                OnPropertyChanged(nameof(IsCreating));
            }
        }

        public bool IsDeleting
        {
            get
            {
                return m_isDeleting;
            }
            set
            {
                if (m_isDeleting == value) return;

                m_isDeleting = value;
                OnPropertyChanged(nameof(IsDeleting));
            }
        }

        public string Email
        {
            get
            {
                return m_email;
            }
            set
            {
                if (m_email == value) return;

                m_email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public bool InvitationInPending
        {
            get
            {
                return m_invitationInPending;
            }
            // Private setter: only CheckUser can change this flag.
            private set
            {
                if (m_invitationInPending == value) return;

                m_invitationInPending = value;
                OnPropertyChanged(nameof(InvitationInPending));
            }
        }

        public bool Registered
        {
            get
            {
                return m_registered;
            }
            // Private setter: only CheckUser can change this flag.
            private set
            {
                if (m_registered == value) return;

                m_registered = value;
                OnPropertyChanged(nameof(Registered));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying to a local means a handler removed after the null check is still invoked
            // safely, not called through null.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// async void: callers cannot await this or catch its exceptions, and the flags update only
        /// after the lookup completes.
        /// </summary>
        public async void CheckUser()
        {
            // No email means no lookup, so both flags keep their current values.
            if (string.IsNullOrEmpty(Email))
                return;

            var result = await GarsalinIdentityTokenManager.Istance.CheckRegisteredEmail(Email);
            // A failed lookup (null) also keeps both flags as they were.
            if (result == null)
                return;

            // Each flag goes through its own setter, so a change event is raised only for a flag
            // whose value differs.
            InvitationInPending = result.InvitationInPending;
            Registered = result.Found;
        }
    }
}
