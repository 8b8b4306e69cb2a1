using Caliburn.Micro;
using DalroVio.BaseImplementations;
using System.Collections.Generic;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub
{
    /// <summary>
    /// Base class for cabinet preset controllers.
    /// </summary>
    /// <typeparam name="T">Interface type</typeparam>
    public abstract class BasePresetController<T> : DalroVio.BaseImplementations.PropertyChangedBase
    {
        #region Private Members

        /// <summary>
        /// Name of the chosen application preset; setting it to a new value runs
        /// OnApplicationChanged.
        /// </summary>
        string m_application;
        bool m_isApplicationMismatch;
        bool m_isGlobalMismatch;
        bool m_isManufacturerMismatch;
        bool m_isSelectedItem;
        string m_presetDescription;

        #endregion

        #region Protected Members

        /// <summary>
        /// The selected items
        /// </summary>
        protected List<T> m_selectedItems;

        #endregion

        #region Protected Abstract Methods

        /// <summary>
        /// Loads the details.
        /// </summary>
        protected abstract void LoadDetails();

        /// <summary>
        /// Called when [application changed].
        /// </summary>
        protected abstract void OnApplicationChanged();


        /// <summary>
        /// Applies this instance.
        /// </summary>
        public abstract void Apply();

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the preset description.
        /// </summary>
        /// <value>
        /// The preset description.
        /// </value>
        public string PresetDescription
        {
            get { return m_presetDescription; }
            set
            {
                if (m_presetDescription == value)
                    return;

                m_presetDescription = value;
                OnPropertyChanged(nameof(PresetDescription));
            }
        }

        /// <summary>
        /// Gets or sets the application.
        /// </summary>
        /// <value>
        /// The application.
        /// </value>
        public string Application
        {
            get { return m_application; }
            set
            {
                if (m_application == value)
                    return;

                m_application = value;
                OnPropertyChanged(nameof(Application));
                // Called after the change is raised, so the view already shows the new name when
                // the subclass reacts, which may load a preset.
                OnApplicationChanged();
            }
        }

        /// <summary>
        /// Gets the Applications.
        /// </summary>
        public BindableCollection<PresetApplicationWrapper> AvailableApplications { get; }

        /// <summary>
        /// Gets or sets a value indicating whether any item is selected.
        /// </summary>
        public bool IsSelectedItem
        {
            get { return m_isSelectedItem; }
            set
            {
                if (value == m_isSelectedItem)
                    return;

                m_isSelectedItem = value;
                OnPropertyChanged(nameof(IsSelectedItem));
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public Preset Parent { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [global mismatch].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [global mismatch]; otherwise, <c>false</c>.
        /// </value>
        public bool IsGlobalMismatch
        {
            get { return m_isGlobalMismatch; }
            set
            {
                if (m_isGlobalMismatch == value)
                    return;

                m_isGlobalMismatch = value;
                OnPropertyChanged(nameof(IsGlobalMismatch));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating wether the cabinets are from the same manufacturer.
        /// </summary>
        public bool IsManufacturerMismatch
        {
            get { return m_isManufacturerMismatch; }
            set
            {
                if (m_isManufacturerMismatch == value)
                    return;

                m_isManufacturerMismatch = value;
                OnPropertyChanged(nameof(IsManufacturerMismatch));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [application mismatch].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [application mismatch]; otherwise, <c>false</c>.
        /// </value>
        public bool IsApplicationMismatch
        {
            get { return m_isApplicationMismatch; }
            set
            {
                if (m_isApplicationMismatch == value)
                    return;

                m_isApplicationMismatch = value;
                OnPropertyChanged(nameof(IsApplicationMismatch));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BasePresetController{T}"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        protected BasePresetController(Preset parent)
        {
            Parent = parent;
            AvailableApplications = new BindableCollection<PresetApplicationWrapper>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the selected items.
        /// </summary>
        /// <param name="items">The items.</param>
        public void SetSelectedItems(IEnumerable<T> items)
        {
            if (items != null)
            {
                // Takes a copy, so later changes to the caller's sequence do not affect the
                // controller until this is called again.
                m_selectedItems = items.ToList();
                IsSelectedItem = (m_selectedItems.Count > 0);
            }
            else
            {
                // A null sequence is treated like an empty one: nothing selected, and LoadDetails
                // still runs to clear the shown details.
                m_selectedItems = null;
                IsSelectedItem = false;
            }

            LoadDetails();
        }

        #endregion
    }
}
