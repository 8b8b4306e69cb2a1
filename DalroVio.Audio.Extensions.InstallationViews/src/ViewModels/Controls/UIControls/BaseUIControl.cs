using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using static DalroVio.Controls.Designer.DesignerCanvas;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls
{
    /// <summary>
    ///     Defines the <see cref="BaseUIControl" /> class.
    /// </summary>
    /// <seealso cref="BaseControl" />
    /// <seealso cref="IPositionAware" />
    public abstract class BaseUIControl : BaseControl, IPositionAware
    {
        #region properties

        /// <summary>
        ///     Gets or sets the <see cref="Top" /> position.
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        ///     Gets or sets the <see cref="Left" /> position.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is position valid.
        /// </summary>
        public bool IsPositionValid { get; set; }

        /// <summary>
        ///     Gets or sets the <see cref="Size" />.
        /// </summary>
        public UIControlSize Size
        {
            // A new size notifies and marks the project modified; the constructors assign the
            // field directly, so building a control does neither.
            get { return m_size; }
            set
            {
                if (m_size == value)
                {
                    return;
                }

                m_size = value;
                OnPropertyChanged(nameof(Size));

                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        protected UIControlSize m_size;

        #endregion

        #region constructor(s)

        /// <summary>
        ///     Initializes a new instance of the <see cref="BaseUIControl" /> class.
        /// </summary>
        /// <param name="name">The name of the UI control.</param>
        /// <param name="size">The size of the UI control.</param>
        protected BaseUIControl(string name, UIControlSize size) : base(name)
        {
            // Assigned to the field rather than the property, so no change notice is raised and no
            // modification is recorded while the control is built.
            m_size = size;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="BaseUIControl" /> class.
        /// </summary>
        /// <param name="id">The id of the UI control.</param>
        /// <param name="name">The name of the UI control.</param>
        /// <param name="size">The size of the UI control.</param>
        protected BaseUIControl(uint id, string name, UIControlSize size) : base(id, name)
        {
            m_size = size;
        }

        #endregion constructor(s)
    }
}
