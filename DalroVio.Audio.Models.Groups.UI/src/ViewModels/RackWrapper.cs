/*
 * Wraps a rack for binding by copying the rack's name into a notifying property and updating it
 * whenever the rack reports a name change. Index is -1 for a NullRack and 0 for any other rack.
 * The wrapper subscribes to the rack's events in the constructor and unsubscribes only on
 * disposal, so it must be disposed to detach from the rack.
 */
using Caliburn.Micro;
using DalroVio.Entities.Interfaces;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    public class RackWrapper : DisposablePropertyChangedBase
    {
        #region Fields

        private readonly IRack m_rack;
        private string m_name;

        #endregion //Fields

        #region Properties

        public BindableCollection<AmplifierWrapper> Amplifiers { get; }

        public int Index => m_rack is NullRack ? -1 : 0;

        public string Name
        {
            get => m_name;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_name);
        }

        #endregion //Properties

        #region Construction

        public RackWrapper(IRack rack)
        {
            Amplifiers = new BindableCollection<AmplifierWrapper>();

            m_rack = rack;
            m_rack.PropertyChanged += rack_PropertyChanged;

            // The field is set directly, so no change notification is raised during construction;
            // later updates go through the handler.
            m_name = rack.Name;
        }
        #endregion //Construction

        #region Methods

        private void rack_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // nameof(m_rack.Name) evaluates to "Name", so only changes to the name refresh the
            // wrapper.
            if (e.PropertyName == nameof(m_rack.Name))
            {
                Name = m_rack.Name;
            }
        }

        protected override void DisposeManagedResources()
        {
            m_rack.PropertyChanged -= rack_PropertyChanged;
            
            base.DisposeManagedResources();
        }

        #endregion //Methods
    }
}
