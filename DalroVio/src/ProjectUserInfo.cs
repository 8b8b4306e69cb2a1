/*
 * Carries one user's name, email and role; roles are three enum values.
 */
namespace DalroVio
{
    public class ProjectUserInfo
    {
        public UserRole Role
        { get; set; }
        public string Name
        { get; set; }
        public string Email
        { get; set; }
    }
    public enum UserRole
    {
        /// <summary>
        /// Values 1, 2 and 4 each set a distinct bit.
        /// </summary>
        ADMIN = 1,
        DESIGN_EDITOR = 2,
        CONTROL_MANAGER = 4,
    }
}
