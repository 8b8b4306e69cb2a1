/*
 * A serializable status record, marked version-agnostic, that adds a plain UniqueId string to the
 * base status without any checks.
 */
namespace DalroVio.Audio.Common
{
    using System;

    using DalroVio.Entities;
    using DalroVio.Serialization;

    [Serializable]
    [VersionAgnosticSerializable]
    public class BlockStatus : BaseStatus
    {
        private string m_UniqueId;

        #region Properties

        public string UniqueId
        {
            get { return m_UniqueId; }
            set { m_UniqueId = value; }
        }

        #endregion
    }
}
