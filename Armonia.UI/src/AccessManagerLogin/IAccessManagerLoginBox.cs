namespace Armonia.UI.AccessManagerLogin
{
    /// <summary>
    /// Bindable credentials for the access manager login box.
    /// </summary>
    public interface IAccessManagerLoginBox
    {
        /// <summary>
        /// Gets or Sets the username of Access Manager Login
        /// </summary>
        string Username { get; set; }

        /// <summary>
        /// Gets or Sets the password of Access Manager Login
        /// </summary>
        string Password { get; set; }
    }
}
