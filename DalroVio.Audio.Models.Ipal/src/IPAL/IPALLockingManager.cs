using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using DalroVio.Entities.Components.Generic;
using LicenseServer;

namespace DalroVio.Audio.Models.Ipal.IPAL
{
    /// <summary>
    /// Locks and unlocks IPAL units with the password kept in the unit's spare area. The locking is a
    /// licensed feature: without the IPAL licence (granted by the licence server) no unit is unlocked
    /// and no access level is granted.
    /// </summary>
    public class IPALLockingManager
    {
        /// <summary>
        /// Access levels, lowest first: None is a locked unit.
        /// </summary>
        public enum AccessLevel
        {
            None,
            AL1,
            Owner
        }

        private const string LICENCE_PRODUCT = "IPAL";

        private static readonly IPALLockingManager m_istance = new IPALLockingManager();

        /// <summary>
        /// The level each unit was locked to or unlocked at, by its lock password component.
        /// </summary>
        private readonly Dictionary<IRemoteableComponent<string>, AccessLevel> m_accessLevels = new Dictionary<IRemoteableComponent<string>, AccessLevel>();

        public static IPALLockingManager Istance => m_istance;

        /// <summary>
        /// Whether the licence server grants the IPAL licence to this installation.
        /// </summary>
        public bool HasValidIpalLicence => LicenseServerClient.HasLicence(LICENCE_PRODUCT);

        private IPALLockingManager()
        {
        }

        /// <summary>
        /// The form in which a password is stored on the unit: the SHA-1 of its text as 40 hex
        /// digits, which is the size of the unit's password area. An empty password stays empty
        /// (no lock).
        /// </summary>
        public static string CryptLockPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
                return string.Empty;

            using (var sha = SHA1.Create())
            {
                return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
            }
        }

        /// <summary>
        /// Locks the unit: its access level falls to None until it is unlocked with its password.
        /// </summary>
        public void Lock(IPAL ipal)
        {
            lock (m_accessLevels)
            {
                m_accessLevels[ipal.LockPassword] = AccessLevel.None;
            }
        }

        public bool TryUnlock(IPAL ipal, string password)
        {
            return TryUnlock(ipal.LockPassword, password);
        }

        /// <summary>
        /// Unlocks the unit whose stored password the given one matches (a unit without a password
        /// opens to any); refused without the IPAL licence.
        /// </summary>
        public bool TryUnlock(IRemoteableComponent<string> lockPassword, string password)
        {
            if (!HasValidIpalLicence)
                return false;

            var stored = lockPassword.EditableState;
            if (!string.IsNullOrEmpty(stored) && !string.Equals(stored, CryptLockPassword(password), StringComparison.Ordinal))
                return false;

            lock (m_accessLevels)
            {
                m_accessLevels[lockPassword] = AccessLevel.Owner;
            }
            return true;
        }

        /// <summary>
        /// Whether the unit is open at the given level: a unit neither locked nor unlocked here is
        /// open when it has no password; refused without the IPAL licence.
        /// </summary>
        public bool CheckAccessLevel(IPAL ipal, AccessLevel level)
        {
            if (!HasValidIpalLicence)
                return false;

            AccessLevel current;
            lock (m_accessLevels)
            {
                if (!m_accessLevels.TryGetValue(ipal.LockPassword, out current))
                    current = string.IsNullOrEmpty(ipal.LockPassword.EditableState) ? AccessLevel.Owner : AccessLevel.None;
            }
            return current >= level;
        }
    }
}
