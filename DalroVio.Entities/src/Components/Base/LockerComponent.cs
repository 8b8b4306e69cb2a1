/*
 * Keeps a code of type T as its state together with a locked flag. Lock stores the code only while
 * unlocked, Unlock needs the matching code and resets the code to default, and ReLock swaps codes
 * when the old one is valid. GetLastLockCode returns the code from the last Lock, which Unlock
 * does not clear.
 */
using System.Collections.Generic;
using DalroVio.Entities.Components.Generic;
using DalroVio.Protection;
using DalroVio.Protection.Generic;

namespace DalroVio.Entities.Components.Base
{
    public class LockerComponent<T> :
        Component<T>,
        ILockerComponent<T>
    {
        public LockerComponent(IComponentContainer container, IStateDetails<T> stateDetails)
            : base(container, stateDetails)
        {
            m_IsLocked = false;
        }

        #region ILocker<T> Members

        /// <summary>
        /// The object-typed members cast their arguments to T, so a value of another type throws at
        /// the cast.
        /// </summary>
        bool ILocker.CanUnlock(object code)
        {
            return CanUnlock((T)code);
        }

        bool ILocker.Unlock(object code)
        {
            return Unlock((T)code);
        }

        bool ILocker.Lock(object code)
        {
            return Lock((T)code);
        }

        bool ILocker.ReLock(object oldCode, object newCode)
        {
            return ReLock((T)oldCode, (T)newCode);
        }

        public bool CanUnlock(T code)
        {
            return IsCodeValid(code);
        }

        /// <summary>
        /// While unlocked, no code is checked and true is returned. While locked, after Lock("abc")
        /// a call to Unlock("abd") returns false and Unlock("abc") returns true.
        /// </summary>
        public bool Unlock(T code)
        {
            if (m_IsLocked)
            {
                if (IsCodeValid(code))
                {
                    SetCode(default);
                    m_IsLocked = false;

                    OnPropertyChanged(nameof(IsLocked), true, false);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        public bool Lock(T code)
        {
            if (!m_IsLocked)
            {
                SetCode(code);
                m_LastLockCode = code;
                m_IsLocked = true;

                OnPropertyChanged(nameof(IsLocked), false, true);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Does not require the locked state. While unlocked the code is default, so
        /// ReLock(default, x) locks with x. The last lock code is not updated.
        /// </summary>
        public bool ReLock(T oldCode, T newCode)
        {
            if (CanUnlock(oldCode))
            {
                SetCode(newCode);
                m_IsLocked = true;

                OnPropertyChanged(nameof(IsLocked), false, true);

                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        protected void SetCode(T code)
        {
            m_Code = code;
        }

        public T GetCode()
        {
            return m_Code;
        }

        public T GetLastLockCode()
        {
            return m_LastLockCode;
        }

        /// <summary>
        /// The component's State is the current code, which is default while unlocked.
        /// </summary>
        protected override T GetState()
        {
            return GetCode();
        }

        public virtual bool IsCodeValid(T code)
        {
            T value = GetCode();
            return EqualityComparer<T>.Default.Equals(value, code);
        }

        private bool m_IsLocked;
        private T m_Code;
        private T m_LastLockCode;

        public bool IsLocked { get { return m_IsLocked; } }
    }
}
