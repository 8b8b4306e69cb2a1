/*
 * A Caliburn.Micro conductor that walks the user through an ordered list of PluginStep pages,
 * showing one at a time. An index into the page list picks the active step. Start resets it to the
 * first page, and the next and back methods move it by one and activate the page at the new index.
 * Going back from the first page asks the BasicShell resolved through IoC to load its home view
 * instead. Bindable flags and the description raise change notifications for the view.
 */
using Caliburn.Micro;
using System.Collections.Generic;

namespace DalroVio.ArmoniaProMan.Common.MVVM.ViewModel
{   
    public class Plugin : Conductor<object>
    {
        #region Members
        protected List<PluginStep> m_pages;        
        private string m_description;
        private string m_name;
        /// <summary>
        /// Position of the active page in m_pages. The move methods keep it between 0 and Count -
        /// 1.
        /// </summary>
        protected int m_currentIndex;
        #endregion

        public Plugin(string name, string description)
            : base()
        {
            m_currentIndex = 0;
            m_description = description;
            m_pages = new List<PluginStep>();
            m_name = name;
        }
        

        #region Properties
        public bool CanMoveToNextStep
        {
            get { return m_canMoveToNextStep; }
            set
            {             
                m_canMoveToNextStep = value;
                NotifyOfPropertyChange(() => CanMoveToNextStep);

            }
        }

        private bool m_canMoveToNextStep = true;


        public bool IsMoveToNextStepVisible
        {
            get { return m_IsMoveToNextStepVisible; }
            set
            {
                m_IsMoveToNextStepVisible = value;
                NotifyOfPropertyChange(() => IsMoveToNextStepVisible);
            }
        }
        private bool m_IsMoveToNextStepVisible = true;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Gets or sets the step group description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return m_description; }
            set
            {   
                    if (value != m_description)
                {
                    m_description = value;
                    NotifyOfPropertyChange(() => Description);
                }
            }
        }
        
        #endregion

        #region public
        public void ActivateCurrentPage()
        {
            // Throws if m_pages is empty, since index 0 does not exist, so pages must be added
            // before Start or any move.
            ActivateItem(m_pages[m_currentIndex]);
        }

        public void Start()
        {
            m_currentIndex = 0;
            ActivateCurrentPage();
        }

        public virtual void MoveToNextStep()
        {
            // Stops at the last page: with 3 pages the index goes 0, 1, 2, and further calls do
            // nothing.
            if (m_currentIndex < m_pages.Count - 1)
            {
                m_currentIndex++;
                ActivateCurrentPage();
            }
        }

        public virtual void MoveToBackStep()
        {
            if (m_currentIndex > 0)
            {
                m_currentIndex--;
                ActivateCurrentPage();
            }
            else
            {
                Caliburn.Micro.IoC.Get<BasicShell>().LoadHome();
            }
        }
        #endregion
    }
}
