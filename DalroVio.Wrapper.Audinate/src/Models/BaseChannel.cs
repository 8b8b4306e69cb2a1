using DalroVio.Wrapper.Audinate.Models.Internal;

namespace DalroVio.Wrapper.Audinate.Models
{
    /// <summary>
    /// Provides common properties shared by Dante receive and transmit channel models.
    /// </summary>
    public abstract class BaseChannel : ObservableObject
    {
        private short m_dbu;
        private bool m_muted;
        /// <summary>
        /// Set to empty in the constructor so Name is not null before a derived type assigns it.
        /// </summary>
        private string m_name;
        private uint m_sampleRate;

        /// <summary>
        /// Gets the channel level in dBu. Zero-like values typically indicate offline or unavailable state.
        /// </summary>
        public short DBu
        {
            get => this.m_dbu;
            protected set => SetField(ref this.m_dbu, value);
        }

        /// <summary>
        /// Gets the native channel identifier used by the SDK.
        /// </summary>
        public int Id { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether the channel is muted.
        /// </summary>
        public bool Muted
        {
            get => this.m_muted;
            protected set => SetField(ref this.m_muted, value);
        }

        /// <summary>
        /// Gets the channel name as currently reported by the SDK.
        /// </summary>
        public string Name
        {
            get => this.m_name;
            protected set => SetField(ref this.m_name, value);
        }

        /// <summary>
        /// Gets the Dante device that owns this channel.
        /// </summary>
        public DanteDevice Parent { get; private set; }

        /// <summary>
        /// Gets the channel sample rate used for audio subscriptions.
        /// </summary>
        public uint SampleRate
        {
            get => this.m_sampleRate;
            protected set => SetField(ref this.m_sampleRate, value);
        }

        /// <summary>
        /// Initializes the shared channel state.
        /// </summary>
        /// <param name="parent">The Dante device that owns this channel.</param>
        /// <param name="id">The native channel identifier. Offline created channels use a negative identifier.</param>
        protected BaseChannel(DanteDevice parent, int id)
        {
            // Assigned through the field so construction raises no PropertyChanged.
            this.m_name = string.Empty;

            // A negative Id marks an offline or retained channel; DanteDevice sets -1 when a
            // handler keeps a removed channel. Changing Id later does not re-sort lists already
            // ordered by it.
            Id = id;
            Parent = parent;
        }
    }
}
