using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Enums;

namespace DalroVio.Entities
{
    /// <summary>
    /// Describes a dynamic entity, that could be used within an instance of an UnreleasedMapInstance.  This is an entity where you have some base characteristics (such as a domain id, or a list of ARC members, but
    /// where you can add and remove additional components to the domain object)
    /// </summary>
    public class DynamicEntity: DynamicComponentContainer, IEntity, INotifyPropertyChanged
    {
        private string m_Name;

        /// <summary>
        /// Name of the <see cref="DynamicEntity" />.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                SetName(value);
            }
        }

        /// <summary>
        /// Model that describes the core components of the <see cref="DynamicEntity" />.
        /// </summary>
        public IEntityModel Model
        {
            get; private set;
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Event that occurs when the value on a property has changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// ID for this <see cref="IEntity"/>.
        /// </summary>
        public Guid Id
        {
            get; private set;
        }

        #region Constructors
        /// <summary>
        /// Constructs a <see cref="DynamicEntity"/>.
        /// </summary>
        /// <param name="model">Model that describes necessary and default components of the <see cref="DynamicEntity" /></param>
        public DynamicEntity(IEntityModel model, Guid? id) : base (null, "Dynamic Entity", null)
        {
            Model = model;
            // A null id gets a fresh Guid; a supplied id is kept as given.
            this.Id = id ?? Guid.NewGuid();
        }
        #endregion

        #region Set Methods

        /// <summary>
        /// Sets the Name property.
        /// </summary>
        /// <param name="value">New name for this <see cref="DynamicEntity" />.</param>
        /// <returns>Boolean on whether name was changed.</returns>
        protected bool SetName(string value)
        {
            // The static String.Equals accepts null on either side and compares ordinally, so a
            // change of case counts as a change; assigning an equal name raises nothing and
            // returns false.
            if (!String.Equals(m_Name, value))
            {
                // The field is set before the event is raised, so listeners reading Name already
                // see the new value.
                m_Name = value;
                OnPropertyChanged("Name");
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Implementation of event that occurs when a property has been changed.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check keeps a listener that
            // unsubscribes between the check and the call from causing a null reference on invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
