/*
 * Holds one collaborator being added to a shared project as a bindable model. Its setters ignore
 * equal values and raise change notifications. Name and Surname also notify UserChars, the
 * upper-case initials derived from them.
 */
using DalroVio.BaseImplementations;
using DalroVio.WebSDK.CloudProjects.Enums;

namespace Armonia.UI.ViewModels.ShareProject.Models;

public class NewCollaborator : PropertyChangedBase
{
    private string m_email;
    private bool m_confirmed, m_isDeleting;
    private string m_name;
    /// <summary>
    /// Nullable, so a collaborator can exist without a role.
    /// </summary>
    private SharedRole? m_role;
    private string m_surname;

    public string Email
    {
        get => m_email;
        set
        {
            if (value == m_email)
                return;
            m_email = value;
            OnPropertyChanged();
        }
    }

    public string Name
    {
        get => m_name;
        set
        {
            if (value == m_name)
                return;
            m_name = value;
            OnPropertyChanged();
            UpdateUserChars();
        }
    }

    public string Surname
    {
        get => m_surname;
        set
        {
            if (value == m_surname)
                return;
            m_surname = value;
            OnPropertyChanged();
            UpdateUserChars();
        }
    }

    public SharedRole? Role
    {
        get => m_role;
        set
        {
            if (value == m_role)
                return;
            m_role = value;
            OnPropertyChanged();
        }
    }

    public bool Confirmed
    {
        get => m_confirmed;
        set
        {
            if (value == m_confirmed)
                return;
            m_confirmed = value;
            OnPropertyChanged();
        }
    }

    public bool IsDeleting
    {
        get => m_isDeleting;
        set
        {
            if (value == m_isDeleting)
                return;
            m_isDeleting = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Raises the notification for the computed UserChars, which has no setter of its own; the Name
    /// and Surname setters call it after their own notification.
    /// </summary>
    public void UpdateUserChars()
    {
        OnPropertyChanged(nameof(UserChars));
    }

    /// <summary>
    /// Appending a space means index 0 exists even for null or empty parts. "anna" and "rossi" give
    /// "AR", a null Name with "rossi" gives " r", trimmed to "R", and two empty parts give an empty
    /// string.
    /// </summary>
    public string UserChars => string.Concat((Name + " ")[0].ToString(), (Surname + " ")[0].ToString()).Trim().ToUpperInvariant();
}
