using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Extensions.HealthPlus.Resources
{
    /// <summary>
    /// Interaction logic for Resources.xaml: the health pages' brushes, read by key.
    /// </summary>
    public partial class Resources : ResourceDictionary
    {
        private static readonly Dictionary<string, object> m_cachedResources;

        public static Brush DiagnosisBg => (Brush)m_cachedResources["DiagnosisBg"];

        public static Brush EventHistoryBg => (Brush)m_cachedResources["EventHistoryBg"];

        public static Brush MeasurementsBg => (Brush)m_cachedResources["MeasurementsBg"];

        public static Brush AmplifiersBg => (Brush)m_cachedResources["AmplifiersBg"];

        public static Brush InputsBg => (Brush)m_cachedResources["InputsBg"];

        public static Brush SpeakersBg => (Brush)m_cachedResources["SpeakersBg"];

        public static Brush MainsBg => (Brush)m_cachedResources["MainsBg"];

        public static Brush PillReadyBg => (Brush)m_cachedResources["PillReadyBg"];

        public static Brush PillReadyFg => (Brush)m_cachedResources["PillReadyFg"];

        public static Brush PillPassBg => (Brush)m_cachedResources["PillPassBg"];

        public static Brush PillPassFg => (Brush)m_cachedResources["PillPassFg"];

        public static Brush PillWarningBg => (Brush)m_cachedResources["PillWarningBg"];

        public static Brush PillWarningFg => (Brush)m_cachedResources["PillWarningFg"];

        public static Brush PillFailBg => (Brush)m_cachedResources["PillFailBg"];

        public static Brush PillFailFg => (Brush)m_cachedResources["PillFailFg"];

        public static Brush PillInvalidBg => (Brush)m_cachedResources["PillInvalidBg"];

        public static Brush PillInvalidFg => (Brush)m_cachedResources["PillInvalidFg"];

        static Resources()
        {
            m_cachedResources = (new Resources()).ToDictionary(true);
        }

        private Resources()
        {
            InitializeComponent();
        }
    }
}
