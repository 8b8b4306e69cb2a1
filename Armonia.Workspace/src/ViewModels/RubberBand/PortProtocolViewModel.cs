/*
 * Describes one port protocol for display with an icon, a description and one feature set merged
 * from every feature entry passed in; the full list of entries stays available as well. Only Icon
 * and Description can change after construction, and they raise change notifications.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Enums;

namespace Armonia.Workspace.ViewModels.RubberBand
{
    public class PortProtocolViewModel : PropertyChangedBase
    {

        #region Properties
        public List<PortProtocolFeatures> AllProtocolFeatures { get; }
        private string m_description;

        public string Description
        {
            get => m_description;
            set
            {
                if (m_description == value)
                    return;

                m_description = value;
                NotifyOfPropertyChange(nameof(Description));
            }
        }

        private Brush m_icon;

        public Brush Icon
        {
            get => m_icon;
            set
            {
                if (m_icon == value)
                    return;

                m_icon = value;
                NotifyOfPropertyChange(nameof(Icon));
            }
        }
        public PortProtocol Protocol { get; }

        public PortProtocolFeatures ProtocolFeatures { get; }

        #endregion Properties

        #region Constructors
        public PortProtocolViewModel(Brush icon, PortProtocol protocol, List<PortProtocolFeatures> protocolFeatures)
        {
            Icon = icon;
            Protocol = protocol;

            // Settings come from the first entry, while DNS and gateway support come from any
            // entry. For example, entries {DNS yes, gateway no} and {DNS no, gateway yes} merge to
            // both supported. An empty list makes First throw InvalidOperationException.
            ProtocolFeatures = new PortProtocolFeatures(protocolFeatures.First().CurrentSettings, protocolFeatures.Any(y => y.IsDnsSupported), protocolFeatures.Any(y => y.IsGatewaySupported));

            // Keeps the caller's list itself, not a copy.
            AllProtocolFeatures = protocolFeatures;
        }

        #endregion Constructors

    }

}
