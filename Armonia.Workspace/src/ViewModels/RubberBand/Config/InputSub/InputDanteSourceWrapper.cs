/*
 * Presents a digital source as a selectable input and can append a suffix to its description. The
 * three base tapping-update hooks are overridden with empty bodies. Tapped device, channel and
 * error state change only when UpdatePatching pushes them in. Patch requests go to the owning
 * ChannelSettings rather than being handled here. The PTP domain provider is always the shared
 * SourceChannelEntity instance.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Common.Windows.ViewModels.Sources;
using DalroVio.Entities.Interfaces;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Models;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    public class InputDanteSourceWrapper : DanteSourceWrapper, IProvidePtpDomainProvider
    {
        private readonly string m_suffix;
        /// <summary>
        /// Holds the error text last pushed by UpdatePatching. GetErrorStatus returns it only while
        /// the stored severity is not NoError.
        /// </summary>
        private string m_errorDescription;
        private StatusSeverity m_errorStatus;

        /// <inheritdoc />
        public IProvidePtpDomain PtpDomainProvider => SourceChannelEntity.Instance;

        /// <inheritdoc />
        public override string Description
            => m_suffix != null ? $"{base.Description} {m_suffix}" : base.Description;

	
        /// <summary>
        /// The channel settings that carry out patching for this wrapper and supply the updated
        /// tapping state.
        /// </summary>
        public ChannelSettings Parent { get; }

        public InputDanteSourceWrapper(DigitalSignalSource source, ChannelSettings parent)
            : base(source)
        {
            Parent = parent;
        }
        /// <summary>
        /// Unlike the two-argument constructor, which leaves the suffix null so that Description
        /// shows no trailing space, this one sets a suffix.
        /// </summary>
        public InputDanteSourceWrapper(DigitalSignalSource source, ChannelSettings parent, string suffix)
            : this(source, parent)
        {
            m_suffix = suffix;
        }

        /// <inheritdoc />
        protected override void UpdateTappedChannel()
        {
        }

        /// <inheritdoc />
        protected override void UpdateTappedDevice()
        {
        }

        /// <inheritdoc />
        protected override void UpdateTappingStatus()
        {
        }

        /// <inheritdoc />
        public override StatusSeverity GetErrorStatus(out string description)
        {
            // When there is no error, the description is forced to null even if stale error text
            // is still stored.
            description = m_errorStatus != StatusSeverity.NoError ? m_errorDescription : null;
            return m_errorStatus;
        }

        /// <inheritdoc />
        public override void Patch(PatchingData patching)
        {
            // Sends the wrapped source, not this wrapper, so the parent can patch the source it
            // actually owns.
            Parent.PatchDante(Source, patching);
        }

        public void UpdatePatching(string device, string channel, StatusSeverity errorStatus,
            string errorDescription)
        {
            // These replace the values the empty Update overrides would otherwise compute. The
            // tapped device, channel and error state change together in one call.
            TappedDevice = device;
            TappedChannel = channel;

            m_errorStatus = errorStatus;
            m_errorDescription = errorDescription;
        }
    }
}
