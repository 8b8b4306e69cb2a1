/*
 * Loads its XAML once through a lazily created shared instance, reached only through Istance.
 */
namespace Armonia.Workspace.Views.Entity
{
    using DalroVio.Windows.Extensions;

    public partial class EntityViewStates
    {
        private static EntityViewStates m_istance;

        /// <summary>
        /// Creates the instance on the first read and returns that same instance afterwards.
        /// </summary>
        public static EntityViewStates Istance => m_istance ?? (m_istance = new EntityViewStates());

        private EntityViewStates()
        {
            InitializeComponent();
        }
    }
}
