using System.Windows.Controls;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls
{
    /// <summary>
    ///     Defines the <see cref="BaseAppearanceControl" /> class.
    /// </summary>
    /// <seealso cref="BaseUIControl" />
    public abstract class BaseAppearanceControl : BaseUIControl
    {
        /// <summary>
        ///     Gets or sets the <see cref="Background" />.
        /// </summary>
        public Color Background
        {
            get { return m_background; }
            set
            {
                // Every actual change flags the project as modified; setting an equal value
                // neither notifies nor marks it.
                if (m_background == value)
                {
                    return;
                }

                m_background = value;
                OnPropertyChanged(nameof(Background));

                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        /// <summary>
        ///     Gets or sets the <see cref="Orientation" />.
        /// </summary>
        public Orientation Orientation
        {
            get { return m_orientation; }
            set
            {
                if (m_orientation == value)
                {
                    return;
                }

                m_orientation = value;
                OnPropertyChanged(nameof(Orientation));

                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        /// <summary>
        /// Protected, so derived controls can set these fields directly without raising a
        /// notification or marking the project modified.
        /// </summary>
        protected Color m_background;
        protected Orientation m_orientation;

        #region constructor(s)

        /// <summary>
        ///     Initializes a new instance of the <see cref="BaseAppearanceControl" /> class.
        /// </summary>
        /// <param name="name">The name of the UI control.</param>
        /// <param name="size">The size of the UI control.</param>
        protected BaseAppearanceControl(string name, UIControlSize size) : base(name, size)
        { }

        /// <summary>
        ///     Initializes a new instance of the <see cref="BaseAppearanceControl" /> class.
        /// </summary>
        /// <param name="id">The id of the UI control.</param>
        /// <param name="name">The name of the UI control.</param>
        /// <param name="size">The size of the UI control.</param>
        protected BaseAppearanceControl(uint id, string name, UIControlSize size) : base(id, name, size)
        { }

        #endregion constructor(s)
    }
}
