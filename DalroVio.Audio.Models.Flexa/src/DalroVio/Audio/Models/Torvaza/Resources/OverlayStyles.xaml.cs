using System;
using System.Collections.Generic;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Torvaza.Resources
{
    /// <summary>
    /// The overlay styles of the Torvaza internal-routing view, read once from this dictionary.
    /// </summary>
    public partial class OverlayStyles
    {
        private static readonly Dictionary<String, object> m_cachedResources;

        public static object STYLE_SpeakerPresetManagerOverlay
        {
            get { return m_cachedResources[nameof(STYLE_SpeakerPresetManagerOverlay)]; }
        }

        static OverlayStyles()
        {
            m_cachedResources = new OverlayStyles().ToDictionary(true);
        }

        private OverlayStyles()
        {
            InitializeComponent();
        }
    }
}
