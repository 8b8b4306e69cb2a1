using DalroVio.MVVM.Enums;
using System;
using DalroVio.MVVM;
using DalroVio.Entities;

namespace Armonia.UI.ViewModels.Shell
{
    /// <summary>
    /// Base <see cref="DockableShellPane">shell pane</see> that implements <see cref="IViewModel"/>
    /// interface in order to represent a domain model using composition.
    /// </summary>
    public abstract class BaseModelViewModel<T> : DockableShellPane, IViewModel
        where T : class
    {
        #region Private fields

        /// <summary>
        /// Held as object so the generic and non-generic Model properties share one field.
        /// </summary>
        private object m_Model;

        #endregion

        #region Overridables

        /// <summary>
        /// Method that is called when the <see cref="Model"/> is assigned.
        /// It it used in order to perform complementary registrations to the
        /// Entity instance.
        /// </summary>
        protected abstract void OnModelAssigned();

        #endregion

        #region Public properties

        /// <summary>
        /// The model can be assigned only once; later sets are ignored while a model is held.
        /// </summary>
        public T Model
        {
            get { return (T)m_Model; }
            set
            {
                // A null assignment still calls OnModelAssigned, and a later set can still replace
                // the null.
                if (m_Model == null)
                {
                    m_Model = value;
                    OnModelAssigned();
                }
            }
        }

        /// <summary>
        /// Same set-once rule as Model; the value is not checked against T here, so the cast in the
        /// getter of Model can fail.
        /// </summary>
        IViewModelable IViewModel.Model
        {
            get { return (IViewModelable)m_Model; }
            set
            {
                if (m_Model == null)
                {
                    m_Model = value;
                    OnModelAssigned();
                }
            }
        }

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// The pane starts with no title and docks to the document side; the caller chooses the
        /// mode. Rules allow every behaviour: the held DockingRules has no Top/Middle/Bottom positions.
        /// </summary>
        protected BaseModelViewModel(DockingMode dockingMode)
            : base(null, DockingRules.All, DockSide.Document, false)
        {
            Mode = dockingMode;
            ImageUri = new Uri("pack://application:,,,/Resources/Images/16/Details.png");
        }

        #endregion

        public virtual Type ModelType
        {
            get { return typeof(T); }
        }
    }
}
