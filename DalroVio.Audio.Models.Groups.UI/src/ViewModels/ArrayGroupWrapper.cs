/*
 * Wraps an array group for the UI. It caches the group's name and re-raises name changes that the
 * group reports. It also holds a bindable speaker-wrapper collection, which starts empty here and
 * is left to callers to fill. Disposal removes the subscription to the group's PropertyChanged.
 */
using Caliburn.Micro;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    public class ArrayGroupWrapper : DisposablePropertyChangedBase
    {
        #region Private Readonly Fields

        private readonly IGroup m_arrayGroup;

        #endregion Private Readonly Fields

        #region Private Fields

        private string m_name;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gives -1 for a NullArrayGroup and 0 for any other group; no other value is produced.
        /// </summary>
        public int Index => m_arrayGroup is NullArrayGroup ? -1 : 0;

        public string Name
        {
            get => m_name;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_name);
        }

        public BindableCollection<SpeakerWrapper> Speakers { get; }

        #endregion Public Properties

        #region Public Constructors

        public ArrayGroupWrapper(IGroup arrayGroup)
        {
            Speakers = new BindableCollection<SpeakerWrapper>();

            m_arrayGroup = arrayGroup;
            m_name = arrayGroup.Name;

            arrayGroup.PropertyChanged += arrayGroup_PropertyChanged;
        }

        #endregion Public Constructors

        #region Private Methods

        private void arrayGroup_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // nameof yields just "Name", so this case matches the group's own Name property
                // change.
                case nameof(m_arrayGroup.Name):
                    Name = m_arrayGroup.Name;
                    break;
            }
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Removing the handler stops the group from keeping this wrapper reachable through its
        /// event.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            m_arrayGroup.PropertyChanged -= arrayGroup_PropertyChanged;
            base.DisposeManagedResources();
        }

        #endregion Protected Methods
    }
}
