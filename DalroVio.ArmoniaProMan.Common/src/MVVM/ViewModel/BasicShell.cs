namespace DalroVio.ArmoniaProMan.Common.MVVM.ViewModel
{
    using Caliburn.Micro;
    using DalroVio.ArmoniaProMan.Common.MVVM.View;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Application main container
    /// </summary>
    [Export(typeof(BasicShell))]
    public class BasicShell : Conductor<object>
    {
        /// <summary>
        /// Plugin container
        /// </summary>
        private PluginContainer m_pluginContainer;

        /// <summary>
        /// Interface text
        /// </summary>
        private string m_description;

        /// <summary>
        /// Available plugins container
        /// </summary>
        public PluginContainer AvailablePlugins => m_pluginContainer;

        /// <summary>
        /// Constructor
        /// </summary>
        [ImportingConstructor]
        public BasicShell()
        {
            // The container (exported through MEF) is resolved from IoC and activated as a conductor
            // item; its view is found by convention.
            m_pluginContainer = IoC.Get<PluginContainer>();
            // The shell starts on the plugin container.
            LoadHome();
        }

        /// <summary>
        /// Handle conductor change event
        /// </summary>
        /// <param name="description">description</param>
        public void SelectedItemChanged(string description)
        {
            Description = description;
        }

        /// <summary>
        /// Set current value mode
        /// </summary>
        /// <param name="mode"></param>
        public void SetMode(object mode)
        {
            // Conductor<object> holds one item at a time; activating another replaces the current
            // one and deactivates it.
            ActivateItem(mode);
        }

        /// <summary>
        /// Item description
        /// </summary>
        public string Description
        {
            get { return m_description; }
            set
            {
                // Notifies only on a real change, avoiding redundant UI updates.
                if (value != m_description)
                {
                    m_description = value;
                    NotifyOfPropertyChange(() => Description);
                }
            }
        }

        /// <summary>
        /// Select a plugin for use
        /// </summary>
        /// <param name="data"></param>
        public void SelectPlugin(object data)
        {
            // Same single-item rule as SetMode.
            ActivateItem(data);
        }

        /// <summary>
        /// Load Home button
        /// </summary>
        public void LoadHome()
        {
            ActivateItem(m_pluginContainer);
        }
    }
}
