/*
 * A notifying view model for one page of a Plugin, carrying a read-only description fixed at
 * construction.
 */
using Caliburn.Micro;

namespace DalroVio.ArmoniaProMan.Common.MVVM.ViewModel
{
    public class PluginStep : PropertyChangedBase
    {
        private string m_Description;

        public PluginStep(string phase, string description)
        {
            m_Description = description;
        }

        #region Properties
        public string Description
        {
            get { return m_Description; }
        }
        #endregion
    }
}
