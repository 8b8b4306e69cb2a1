/*
 * Holds a module's readiness flag, temperature byte and channel statuses, all set once by the
 * constructor and exposed read-only.
 */
using DalroVio.Extensions;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace DalroVio.Audio.Common
{
    public class ModuleStatus
    {
        #region Private fields

        private readonly ChannelStatus[] m_Channels;
        private readonly byte m_Temperature;
        private readonly bool m_IsReady;



        #endregion

        #region Public properties

        /// <summary>
        /// Callers get a read-only view, so they cannot replace channel entries.
        /// </summary>
        public ReadOnlyCollection<ChannelStatus> Channels => m_Channels.AsReadOnly();
        public byte Temperature => m_Temperature;
        public bool IsReady => m_IsReady;

        #endregion

        #region Constructors

        /// <summary>
        /// Called with no channel arguments, params supplies an empty array, so Channels is empty
        /// rather than null.
        /// </summary>
        public ModuleStatus(bool ready, byte temperature, params ChannelStatus[] channels)
        {
            m_IsReady = ready;
            m_Temperature = temperature;
            m_Channels = channels;
        }

        #endregion
    }
}
