/*
 * Wraps an amplifier entity for the groups UI. It mirrors the entity's name and rack position as
 * change-notifying properties and exposes its source selectors and a status helper. The
 * constructor copies the name, creates the status helper, subscribes to the entity's
 * PropertyChanged and wraps each source selector if the entity supports config input. The handler
 * forwards rack changes and copies name changes. Disposal releases the wrapped objects and the
 * subscription in turn.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.Helpers;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    public class AmplifierWrapper : DisposablePropertyChangedBase
    {
        #region Private Fields

        private string m_name;

        #endregion Private Fields

        #region Public Fields

        public IEntity Entity { get; }

        #endregion Public Fields

        #region Public Properties

        /// <summary>
        /// Falls back to NullRack.Instance both when the entity is not rackable and when its
        /// LinkedRack is null, so bindings get a null-object rack instead of null.
        /// </summary>
        public IRack LinkedRack => (Entity as IRackableEntity)?.LinkedRack ?? NullRack.Instance;

        public IEntityModel Model => Entity.Model;

        public string Name
        {
            get => m_name;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_name);
        }

        /// <summary>
        /// Returns -1 for an entity that is not an IRackableEntity; otherwise it reads the entity's
        /// value live on each get.
        /// </summary>
        public int RackPosition => (Entity as IRackableEntity)?.RackPosition ?? -1;

        /// <summary>
        /// Set once in the constructor to an empty list, never null, when the entity does not
        /// implement ISupportConfigInput.
        /// </summary>
        public IReadOnlyList<SourceSelectorWrapper> SourceSelectors { get; }

        public AmplifierStatusHelper StatusHelper { get; }

        #endregion Public Properties

        #region Public Constructors

        public AmplifierWrapper(IEntity entity)
        {
            Entity = entity;
            m_name = entity.Name;

            StatusHelper = new AmplifierStatusHelper(entity);
            entity.PropertyChanged += entity_PropertyChanged;

            if (entity is ISupportConfigInput configInput)
            {
                SourceSelectors = configInput.GetSourceSelectors()
                                             .Select(x => new SourceSelectorWrapper(x))
                                             .ToList();
            }
            else
            {
                SourceSelectors = new List<SourceSelectorWrapper>();
            }
        }

        #endregion Public Constructors

        #region Private Methods

        private void entity_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // An IsRacked change also raises RackPosition, because that property reads the
                // entity live and its value can change with the rack state.
                case nameof(IRackableEntity.IsRacked):
                case nameof(IRackableEntity.RackPosition):
                    OnPropertyChanged(nameof(RackPosition));
                    break;

                // Name is cached in m_name, so it is copied here and the private setter raises the
                // change events.
                case nameof(IEntity.Name):
                    Name = Entity.Name;
                    break;
            }
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Disposes the wrapped source selectors and the status helper, then unsubscribes so the
        /// entity's event no longer references this wrapper.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            SourceSelectors.DisposeAll();
            StatusHelper.Dispose();
            Entity.PropertyChanged -= entity_PropertyChanged;
            base.DisposeManagedResources();
        }

        #endregion Protected Methods
    }
}
