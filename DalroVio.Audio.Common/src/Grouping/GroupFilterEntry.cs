namespace DalroVio.Audio.Common.Grouping
{
    /// <summary>
    /// A filtering entry for the output engine node components
    /// </summary>
    public class GroupFilterEntry
    {
        readonly uint m_FilterId;
        readonly ushort m_LayerId;

        //Properties
        /// <summary>
        /// The filter ID
        /// </summary>
        public uint FilterId
        {
            get
            {
                return m_FilterId;
            }
        }

        /// <summary>
        /// the layer ID
        /// </summary>
        public ushort LayerId
        {
            get
            {
                return m_LayerId;
            }
        }

        /// <summary>
        /// Both ids are stored unchanged and never change afterwards.
        /// </summary>
        public GroupFilterEntry(uint filterId, ushort layerId)
        {
            m_FilterId = filterId;
            m_LayerId = layerId;
        }

        public override string ToString()
        {
            // The layer comes first, for example "(2, 17)".
            return "(" + LayerId.ToString() +", "+ FilterId.ToString() + ")";
        }
    }
}
