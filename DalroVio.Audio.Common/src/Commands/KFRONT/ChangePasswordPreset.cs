using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to change the current password
    /// </summary>
    public class ChangePasswordPreset : Command
    {
        private readonly int m_NewPassword;
        private readonly int m_OldPassword;


        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePasswordPreset" /> class.
        /// </summary>
        /// <param name="oldpwd">The oldpwd.</param>
        /// <param name="newpwd">The newpwd.</param>
        public ChangePasswordPreset(int oldpwd, int newpwd)
        {
            // Both passwords are plain ints with no range check. Neither is part of CommandId, so
            // all password changes share the base id.
            m_OldPassword = oldpwd;
            m_NewPassword = newpwd;
        }

        /// <summary>
        /// Get the old password
        /// </summary>
        public int OldPassword
        {
            get { return m_OldPassword; }
        }

        /// <summary>
        /// Get the new password
        /// </summary>
        public int NewPassword
        {
            get { return m_NewPassword; }
        }
    }
}
