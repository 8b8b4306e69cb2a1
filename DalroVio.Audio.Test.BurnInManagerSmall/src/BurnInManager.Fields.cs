/*
 * Holds the burn-in manager's shared state: the PTE communication manager, the active session, a
 * protected stop flag and a separate public StopRequested property.
 */
using System;
using DalroVio.Audio.Test.UtilityBoards;
using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.PBus;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        #region Vars
        protected AmpPTECommunicationManager m_AmpPTECommunicationManager;
        protected BurnInSession m_ActiveSession;
        protected Boolean m_StopRequested;

        public Boolean StopRequested { get; set; }
        #endregion
    }
}
