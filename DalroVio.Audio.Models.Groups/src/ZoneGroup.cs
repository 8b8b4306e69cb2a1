/*
 * A zone group that tracks one selected source entity and saves that source's id in its status
 * registry. When status is loaded, the id is resolved against the audio system's entities. If no
 * matching entity exists yet, the group waits for an EntityAdded event with that id, selects the
 * source, then unsubscribes. Removing the selected source from the audio system clears the
 * selection.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Windows;
using DalroVio.Entities.Components;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Windows.Grouping;
using System;
using DalroVio.Interfaces;
using System.Linq;

namespace DalroVio.Audio.Models.Groups
{
    public class ZoneGroup : AdvancedGroup, IZoneGroup
    {
        private ISourceEntity m_selectedSource;
        /// <summary>
        /// Keeps the restored id so the deferred EntityAdded handler can match the source when it
        /// appears.
        /// </summary>
        private Guid m_selectedSourceId;

        public ISourceEntity SelectedSource
        {
            get => m_selectedSource;
            set
            {
                // Skips PropertyChanged when the same source is assigned again.
                if (m_selectedSource == value)
                {
                    return;
                }

                m_selectedSource = value;
                OnPropertyChanged(nameof(SelectedSource));
            }
        }

        public ZoneGroup(IEntityModel model, Guid? id) : base(model, id)
        {
            // This subscription lasts for the group's lifetime and is removed in DisposeComponent.
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += audioSystemOnEntityRemoved;
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.All)
        {
            BaseStatus baseStatus = base.GetStatus(operation);

            if (SelectedSource != null)
            {
                // Only the source's Id is stored, under the property name, and SetStatus reads it
                // back as a Guid.
                baseStatus.Registry.Add(nameof(SelectedSource), SelectedSource.Id);
            }

            return baseStatus;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.All)
        {
            base.SetStatus(status,  operation);

            if (status.Registry.ContainsKey(nameof(SelectedSource)))
            {
                m_selectedSourceId = (Guid)status.Registry[nameof(SelectedSource)];
                var source = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.FirstOrDefault(e => e.Id == m_selectedSourceId) as ISourceEntity;
                if (source == null)
                {
                    // The handler stays attached until an added entity is a source with the stored
                    // id.
                    IoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded += audioSystemOnEntityAdded;
                }
                else
                {
                    SelectedSource = source;
                }
            }
        }

        private void audioSystemOnEntityAdded(object sender, EntityAddedEventArgs e)
        {
            var source = e.Entity as ISourceEntity;
            if (source == null || source.Id != m_selectedSourceId)
                return;

            SelectedSource = source;
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioSystemOnEntityAdded;
        }

        private void audioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs e)

        {
            var source = e.Entity as ISourceEntity;
            // Returns unless the removed entity is a source matching the current selection. With
            // nothing selected, assigning null again raises no event because of the setter's
            // guard.
            if (source == null || ( SelectedSource != null && source.Id != SelectedSource.Id))
                return;

            SelectedSource = null;
        }

        protected override void DisposeComponent(IComponent component)
        {
            // Detaches the removal handler before base disposal so a disposed group is no longer
            // updated.
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= audioSystemOnEntityRemoved;
            base.DisposeComponent(component);
        }
    }
}
