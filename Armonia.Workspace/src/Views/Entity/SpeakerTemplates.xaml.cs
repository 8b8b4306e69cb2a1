/*
 * Loads its XAML once through a lazily created shared instance, reached only through Istance.
 */
namespace Armonia.Workspace.Views.Entity
{
    using DalroVio.Windows.Extensions;

    public partial class SpeakerTemplates
    {
        private static SpeakerTemplates m_istance;

        /// <summary>
        /// Creates the instance on the first read and returns that same instance afterwards.
        /// </summary>
        public static SpeakerTemplates Istance => m_istance ?? (m_istance = new SpeakerTemplates());

        private SpeakerTemplates()
        {
            InitializeComponent();
        }
    }
}
