/*
 * Holds one shared switch telling whether subzones may be added or removed, raising change
 * notification so bound views follow it.
 */
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Controls
{
    public class SubZonesWorkaround : PropertyChangedBase
    {
        #region Singleton

        private static SubZonesWorkaround m_instance;

        /// <summary>
        /// Created on first access and reused for every later access.
        /// </summary>
        public static SubZonesWorkaround Instance => m_instance ?? (m_instance = new SubZonesWorkaround());

        #endregion


        

        #region Properties

        private bool m_canAddRemoveSubzones;
        public bool CanAddRemoveSubzones
        {
            get
            {
                return m_canAddRemoveSubzones;
            }
            set
            {
                // Unchanged values return early, so the notification fires only on a real change.
                if (m_canAddRemoveSubzones == value)
                {
                    return;
                }

                m_canAddRemoveSubzones = value;
                OnPropertyChanged("CanAddRemoveSubzones");
            }
        }

        #endregion

    }
}
